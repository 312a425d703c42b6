/// <summary>
/// Fifteen boat identifiers valued by declaration order, not by suffix, so Container_Ship_4 is 11
/// and Container_Ship_1 is 14.
/// </summary>
public enum BoatName { Container_Ship_0, Container_Ship_2, Container_Ship_3, Container_Ship_5, Cruise_Ship_2, Cruise_Ship_3, Cruise_Ship_4, Tanker_Ship_0, Tanker_Ship_2, Tanker_Ship_3, Tanker_Ship_4, Container_Ship_4, Tanker_Ship_1, Cruise_Ship_5, Container_Ship_1, }
