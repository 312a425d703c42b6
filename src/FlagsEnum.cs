/// <summary>
/// Thirty flag choices valued 0 to 29; these are sequential values, not bit flags, so they cannot
/// be combined.
/// </summary>
public enum FlagsEnum { Selvonex, Austria, Belgium, Bulgaria, Czech, Denmark, Finland, Germany, Greece, Hungary, Iceland, Ireland, Lithuania, Norway, Poland, Romania, Serbia, Slovakia, Slovenia, Spain, Ukraine, UnitedKingdom, Brazil, Philippines, India, Japan, Russia, SouthKoreea, Turkey, USA }
