using UnityEngine;

/// <summary>
/// Holds reference to various scene objects/variables.
/// </summary>
public class ReferencePoint
{
    public Transform transform;
    /// <summary>
    /// The name of this port
    /// </summary>
    public AllPorts name;
    /// <summary>
    /// Whether the MapButton color is red(false) or green(true)
    /// </summary>
    public bool isActive;
    /// <summary>
    /// Is the port an oilRig
    /// </summary>
    public bool isOilRig;

    /// <summary>
    /// Saves the port information.
    /// </summary>
    public ReferencePoint(Transform transform, string portName, bool _oilRig)
    {
        this.transform = transform;
        // Enum.Parse throws when portName does not match an AllPorts member exactly.
        name = (AllPorts)System.Enum.Parse(typeof(AllPorts), portName);
        this.isOilRig = _oilRig;
    }
}

/// <summary>
/// Holds reference to the port and its distance from the current boat position
/// </summary>
public class PortDistance
{
    /// <summary>
    /// The name of the port
    /// </summary>
    public AllPorts name;
    /// <summary>
    /// The distance of the port
    /// </summary>
    public float distance;
}
