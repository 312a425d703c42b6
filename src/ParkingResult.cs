/// <summary>
/// PerfectParking is 0, so an unset parking result reads as PerfectParking.
/// </summary>
public enum ParkingResult { PerfectParking, OnParking, WrongWay, Outside }
