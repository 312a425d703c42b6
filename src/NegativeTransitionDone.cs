/// <summary>
/// Parameterless callback signature, counterpart to PositiveTransitionDone, carrying no data.
/// </summary>
public delegate void NegativeTransitionDone();
