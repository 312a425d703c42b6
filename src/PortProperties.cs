using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that contains the list of settings for every port
/// </summary>
[CreateAssetMenuAttribute(fileName = "PortProperties", menuName = "Properties/PortProperties", order = 1)]
public class PortProperties : ScriptableObject
{
    /// <summary>
    /// One entry per port, in the same format as the serialised transforms.
    /// </summary>
    public List<PortSettings> portList;
}

/// <summary>
/// Class used to prepare a list with port and their transforms ready to be saved in a json file format
/// </summary>
[System.Serializable]
public class PortSettings
{
    public string portName;
    public SerializableTransform portPosition;
    public SerializableTransform portParking;
    public SerializableTransform portFuel;
    public SerializableTransform portRepair;
    public SerializableTransform portSelectMission;
    public SerializableTransform portSos;
    public SerializableTransform portStart;
    public bool oilRig;
    public CountryName country;

    /// <summary>
    /// Each transform is copied into a SerializableTransform, and the port name comes from the
    /// parent object's name. That name has to parse as an AllPorts value when a ReferencePoint is
    /// built from it.
    /// </summary>
    public PortSettings(Transform portParent, Transform portParking, Transform portFuel, Transform portRepair, Transform portSelectMission, Transform portSos, Transform portStart, bool oilRig, CountryName country)
    {
        this.portName = portParent.name;
        this.portPosition = new SerializableTransform(portParent);
        this.portParking = new SerializableTransform(portParking);
        this.portFuel = new SerializableTransform(portFuel);
        this.portRepair = new SerializableTransform(portRepair);
        this.portSelectMission = new SerializableTransform(portSelectMission);
        this.portSos = new SerializableTransform(portSos);
        this.portStart = new SerializableTransform(portStart);
        this.oilRig = oilRig;
        this.country = country;
    }
}
