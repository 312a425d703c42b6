/*
 * Once at Start, sizes each cell so that col columns and row rows fill the rect. For example,
 * width 400, col 4 and spacing 10 give (400-40)/4 = 90.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoResizeGrid : MonoBehaviour {
  public int row;
  public int col;

  // Start is called before the first frame update
  void Start() {
    RectTransform main = this.gameObject.GetComponent<RectTransform>();
    GridLayoutGroup grid = this.gameObject.GetComponent<GridLayoutGroup>();

    grid.cellSize = new Vector2(
        (main.rect.width - col * grid.spacing.x) / col,
        (main.rect.height - row * grid.spacing.y) / row);
  }
}
