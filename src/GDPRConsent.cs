/// <summary>
/// Consent state; Unset is 0, so an uninitialized field reads as Unset.
/// </summary>
public enum GDPRConsent { Unset, Accept, Deny }
