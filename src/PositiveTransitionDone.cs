/// <summary>
/// Parameterless callback signature, counterpart to NegativeTransitionDone, carrying no data.
/// </summary>
public delegate void PositiveTransitionDone();
