using UnityEngine;

public class WaterPlane : MonoBehaviour {
  // Update is called once per frame
  void Update() {
    // Follows the boat on x and z but stays fixed at height 0.
    transform.position =
        new Vector3(LevelManager.Instance.GetBoatPosition().x, 0,
                    LevelManager.Instance.GetBoatPosition().z);
  }
}
