/// <summary>
/// Operation state; Waiting is 0, so a new field starts as Waiting.
/// </summary>
public enum ResultOperation { Waiting, Success, Fail }
