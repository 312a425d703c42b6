/// <summary>
/// Five map legend symbols; Player is 0, followed by port and oil rig symbols.
/// </summary>
public enum LegendSymbol { Player, DestinationPort, OtherPorts, DestinationOilRig, OtherOilRigs }
