/// <summary>
/// Three unit systems; Knots is 0, the default for unset fields.
/// </summary>
public enum Metrics { Knots, Metric, Imperial }
