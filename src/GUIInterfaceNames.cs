/// <summary>
/// Eight interface screen identifiers, valued 0 to 7 by declaration order.
/// </summary>
public enum GUIInterfaceNames { InGameInterface, TitleScreenInterface, HarborInterface, BuyBoatInterface, CustomizeInterface, CustomizeTextInterface, CustomizePaintInterface, CustomizeFlagsInterface, }
