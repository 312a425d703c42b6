/// <summary>
/// Internal limits its use to this assembly; Water_Low is 0.
/// </summary>
internal enum WaterTiles { Water_Low, Water_Medium, Water_High }
