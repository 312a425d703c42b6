/*
 * Keeps a pool of nine bot objects around the player's boat on a grid loaded from the
 * GridProperties resource. Initialize reads the grid dimensions and spawns every bot hidden.
 * UpdateBots then maps the boat to its grid cell and ties each pool slot to one cell of the 3×3
 * block around it. Walkable cells other than the boat's own get their slot's bot shown;
 * out-of-grid, unwalkable and centre cells hide it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotManager : MonoBehaviour {

    /// <summary>
    /// The number of prefab variants, Bots/Bot_0 to Bot_2: Random.Range with int arguments excludes
    /// the upper bound.
    /// </summary>
    private int botsNumber = 3;
    /// <summary>
    /// botsList[xx][yy] is the slot for the cell offset (xx − 1, yy − 1) from the boat's cell.
    /// </summary>
    private List<List<BotPosition>> botsList;

    private List<GridColumnList> nodeList;
    private GridProperties gridProperties;
    internal float nodeDiameter;
    internal float gridSizeX, gridSizeY;

    public void Initialize() {
        botsList = new List<List<BotPosition>>();

        gridProperties = Resources.Load<GridProperties>("GridProperties");
        nodeList = gridProperties.nodeList;
        nodeDiameter = gridProperties.nodeRadius * 2f;
        // For example, a gridWorldSize.x of 100 with nodeRadius 5 gives a diameter of 10 and 10
        // columns. The whole number is kept in a float.
        gridSizeX = Mathf.RoundToInt(gridProperties.gridWorldSize.x / nodeDiameter);
        gridSizeY = Mathf.RoundToInt(gridProperties.gridWorldSize.y / nodeDiameter);

        InstantiateBots();
    }

    public void UpdateBots(Transform boatTransform) {
        // Subtracting this manager's x and z makes the point relative to the manager.
        // GridPositionFromWorldPoint reads only x and z, so y doesn't matter.
        Vector2 _gridPosition = GridPositionFromWorldPoint(boatTransform.position - new Vector3(this.transform.position.x, 0f, this.transform.position.z));

        int xx = 0;
        // Cells just outside the grid (the player on an edge cell) hide their bot.
        for(int x = (int)_gridPosition.x - 1; x <= (int)_gridPosition.x + 1; x++) {
            int yy = 0;
            for(int y = (int)_gridPosition.y - 1; y <= (int)_gridPosition.y + 1; y++) {
                // The bounds check comes before indexing, because GetNodePosition does no checking
                // of its own.
                Node _node = (x >= 0 && x < gridSizeX && y >= 0 && y < gridSizeY) ? GetNodePosition(new Vector2(x, y)) : null;
                if(_node != null && _node.walkable) {
                    // The boat's own cell never shows a bot.
                    if(x != _gridPosition.x || y != _gridPosition.y) {
                        // A bot is only moved when its slot's cell changes or it was hidden, so
                        // bots stay put instead of jumping every update.
                        if(botsList[xx][yy].positionGrid != new Vector2(x, y) || !botsList[xx][yy].bot.activeSelf) {
                            botsList[xx][yy].positionGrid = new Vector2(x, y);
                            // The bot sits at the node's x and z plus nodeRadius/2 on each axis,
                            // at y 0, with a random yaw of 0, 90, 180 or 270 degrees.
                            botsList[xx][yy].bot.transform.localPosition = new Vector3(_node.worldPosition.x, 0f, _node.worldPosition.z) +
                                                                           new Vector3(gridProperties.nodeRadius / 2f, 0f, gridProperties.nodeRadius / 2f);
                            botsList[xx][yy].bot.transform.localEulerAngles = new Vector3(botsList[xx][yy].bot.transform.localEulerAngles.x, Random.Range(0, 4) * 90f, botsList[xx][yy].bot.transform.localEulerAngles.z);
                            botsList[xx][yy].bot.SetActive(true);
                            botsList[xx][yy].bot.GetComponent<BotController>().SetBotForPort(Random.Range(150, 250));
                        }
                    } else { botsList[xx][yy].bot.SetActive(false); }
                } else { botsList[xx][yy].bot.SetActive(false); }
                yy++;
            }
            xx++;
        }
    }

    private void InstantiateBots() {
        // The 3×3 size is fixed here and matches the neighbourhood walked in UpdateBots. It is
        // independent of botsNumber.
        for(int i = 0; i < 3; i++ ) {
            List<BotPosition> _positionList = new List<BotPosition>();
            for(int j = 0; j < 3; j++) {
                BotPosition _botPosition = new BotPosition();
                _botPosition.bot = Instantiate(Resources.Load("Bots/Bot_" + Random.Range(0, botsNumber))) as GameObject;
                _botPosition.bot.transform.SetParent(this.transform);
                _botPosition.bot.SetActive(false);
                _botPosition.positionGrid = Vector2.zero;

                _positionList.Add(_botPosition);
            }

            botsList.Add(_positionList);
        }
    }

    public Vector2 GridPositionFromWorldPoint(Vector3 worldPosition) {
        // Maps −size/2..size/2 to 0..1, and the clamp snaps outside points to the edge. For
        // example, with a size of 100 and x = 25 the percent is 0.75; with 10 columns, round(9 ×
        // 0.75) = round(6.75) = 7.
        float percentX = (worldPosition.x + gridProperties.gridWorldSize.x / 2f) / gridProperties.gridWorldSize.x;
        float percentY = (worldPosition.z + gridProperties.gridWorldSize.y / 2f) / gridProperties.gridWorldSize.y;

        percentX = Mathf.Clamp01(percentX);
        percentY = Mathf.Clamp01(percentY);

        int positionX = Mathf.RoundToInt((gridSizeX - 1f) * percentX);
        int positionY = Mathf.RoundToInt((gridSizeY - 1) * percentY);
        return new Vector2(positionX, positionY);
    }

    /// <summary>
    /// nodeList is indexed by x first, then columnList by y.
    /// </summary>
    private Node GetNodePosition(Vector2 gridPos) {
        return nodeList[(int)gridPos.x].columnList[(int)gridPos.y];
    }
}

/// <summary>
/// Pairs a pooled bot with the cell it was last placed on. positionGrid starts at (0, 0).
/// </summary>
[System.Serializable]
public class BotPosition {
    public Vector2 positionGrid;
    public GameObject bot;
}
