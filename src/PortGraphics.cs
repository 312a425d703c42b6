/*
 * Serializable snapshot of a port's layout: its name, its local transform, and its buildings and
 * props split into low, medium and high lists. Each entry pairs a prefab name with a copied
 * transform. SerializableTransform stores local position, Euler rotation and scale as plain
 * vectors so they can be saved and restored. When rotation or scale isn't given, its constructors
 * set rotation to zero and scale to one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]public class PortGraphics
{
    public string name;
    public SerializableTransform portPosition;
    public List<Building> lowBuildings;
    public List<Building> mediumBuildings;
    public List<Building> highBuildings;
    public List<Building> lowProps;
    public List<Building> mediumProps;
    public List<Building> highProps;

    public PortGraphics(Transform portHolder)
    {
        name = portHolder.name;
        this.portPosition = new SerializableTransform(portHolder);
        this.lowBuildings = new List<Building>();
        this.mediumBuildings = new List<Building>();
        this.highBuildings = new List<Building>();
        this.lowProps = new List<Building>();
        this.mediumProps = new List<Building>();
        this.highProps = new List<Building>();
    }
    /// <summary>
    /// The parameterless constructor leaves all six lists null; only the Transform constructor
    /// creates them.
    /// </summary>
    public PortGraphics()
    {
        
    }
    
}
[Serializable]public class SerializableTransform {

    public Vector3 position, rotation, scale;

    public SerializableTransform(Vector3 position, Vector3 rotation, Vector3 scale)
    {
        this.position = position;
        this.rotation = rotation;
        this.scale = scale;
    }

    public SerializableTransform(Vector3 position)
    {
        this.position = position;
        rotation = Vector3.zero;
        scale = Vector3.one;
    }

    /// <summary>
    /// Copies local values, not world values, so the result is relative to the transform's parent.
    /// </summary>
    public SerializableTransform(Transform transform)
    {
        this.position = transform.localPosition;
        this.rotation = transform.localEulerAngles;
        this.scale = transform.localScale;
    }

    public SerializableTransform()
    {
        this.position = Vector3.zero;
        this.rotation = Vector3.zero;
        this.scale = Vector3.one;
    }
    /// <summary>
    /// Vector3 is a struct, so later changes to the source's fields don't reach this copy.
    /// </summary>
    public SerializableTransform(SerializableTransform serializableTransform)
    {
        this.position = serializableTransform.position;
        this.rotation = serializableTransform.rotation;
        this.scale = serializableTransform.scale;
    }

}
[Serializable]public class Building
{
    public SerializableTransform transform;
    public string prefabName;
    public Building(Transform transform, string prefabName)
    {
        this.transform = new SerializableTransform(transform);
        this.prefabName = prefabName;
    }
}
