/// <summary>
/// Three boat categories; the trailing comma adds no member, so Cruise is 2.
/// </summary>
public enum BoatCategory { Tanker, Container, Cruise, }
