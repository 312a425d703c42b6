/// <summary>
/// Correct is 0, so an unset parking result reads as Correct.
/// </summary>
public enum ParkingResult { Correct, OnParking, WrongWay, Outside }
