/// <summary>
/// Save or load outcome; Success is 0, so an unset value reads as Success.
/// </summary>
public enum SaveResult { Success, Error, EmptyData }
