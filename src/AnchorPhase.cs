/// <summary>
/// Two anchor phases; Drop is 0, so an unset value means Drop.
/// </summary>
public enum AnchorPhase { Drop, Lift} 
