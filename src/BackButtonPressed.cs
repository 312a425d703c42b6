/// <summary>
/// Parameterless callback signature for a back-button press, carrying no data.
/// </summary>
public delegate void BackButtonPressed ();
