/// <summary>
/// Names twenty-nine ports, valued 0 for Alexandria through 28 for Izmir in declaration order, so
/// reordering changes each member's integer value.
/// </summary>
public enum AllPorts { Alexandria, Venice, Palermo, Palma, Rome, Europa, Callisto, Malaga, Barcelona, Valencia, Carrack, Beirut, Alicante, Victoria, Tripoli, Larnaca, Nice, Crete, Athens, LittleDotty, Algiers, Hyperion, Tunis, Istanbul, TelAviv, Split, Bari, Benghazi, Izmir, }
