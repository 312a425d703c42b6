/// <summary>
/// Callback reporting which Operation ran and its ResultOperation: Waiting, Success or Fail.
/// </summary>
public delegate void CloudOperation(Operation operation, ResultOperation result);
