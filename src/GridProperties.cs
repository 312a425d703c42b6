/*
 * Asset that stores a fixed world size and node radius, plus the pathfinding nodes as a list of
 * columns, each holding its nodes.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GridProperties", menuName = "Properties/GridProperties", order = 1)]
public class GridProperties : ScriptableObject
{
    /// <summary>
    /// Readonly fields are not serialized by Unity, so these two values always come from the code.
    /// </summary>
    public readonly Vector2 gridWorldSize = new Vector2(40000, 20000);
    public readonly float nodeRadius = (100 * 2);
    public List<GridColumnList> nodeList;
}

/// <summary>
/// Wrapper class, since Unity does not serialize nested lists directly.
/// </summary>
[System.Serializable]
public class GridColumnList
{
    public List<Node> columnList;
}

[System.Serializable]
public class Node
{
    public bool walkable;
    public Vector3 worldPosition;

    public Node(bool _walkable, Vector3 _worldPos)
    {
        walkable = _walkable;
        worldPosition = _worldPos;
    }
}
