/// <summary>
/// Three service point kinds: Refuel, Repair and SelectMission.
/// </summary>
public enum ServicesPointType { Refuel, Repair, SelectMission }
