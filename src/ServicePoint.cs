/*
 * Fires a service (repair, refuel or mission selection) when a boat enters this point. While
 * enabled, a coroutine tests a sphere on the Boat layer every 0.3 seconds. wasActive makes each
 * entry trigger once, and it resets only when the boat leaves. Each frame the point also spins
 * about Y at a random speed.
 */
using System.Collections;
using UnityEngine;
using System;

public class ServicePoint : MonoBehaviour {
  private GameStatusTracker gameStatus;
  [SerializeField]
  private ServicesPointType type;
  private string currentPort;
  private bool wasActive;

  private bool areInPoint;
  private LayerMask playerMask;
  private float sphereRadius = 2.0f;
  private int randomNumber;

  void OnEnable() {
    // A select-mission point checks one and a half times the radius of 2, however often it is
    // enabled.
    if (type == ServicesPointType.SelectMission) {
      sphereRadius = 2.0f * 1.5f;
    }
    // Converts the Boat layer index to a single-bit mask for CheckSphere.
    playerMask = 1 << LayerMask.NameToLayer("Boat");
    // Started by name, so that the StopCoroutine("AreInPoint") in OnDisable can stop it.
    StartCoroutine("AreInPoint");
    // The integer Range excludes its upper bound, so the value is 0 to 359.
    randomNumber = UnityEngine.Random.Range(0, 360);
  }

  private GameStatusTracker GameStatus {
    get {
      if (gameStatus == null) {
        gameStatus = Singleton<GameManager>.Instance.GameStatus;
      }
      return gameStatus;
    }
  }

  void OnDisable() { StopCoroutine("AreInPoint"); }

  private IEnumerator AreInPoint() {
    while (true) {
      //This codes will be executed once every x seconds
      areInPoint = CheckIfBoatAreInPoint();
      if (areInPoint) {
        if (!wasActive) {
          // The port is the text after the first '_' in the object name, so a name such as "A_B"
          // gives "B". A name without '_' makes index 1 throw.
          string portName = this.gameObject.name.Split('_')[1];
          GameStatus.SetCurrentPort(portName);
          switch (type) {
          case ServicesPointType.Repair: {
            wasActive = true;
            LevelManager.Instance.RepairBoat();
          } break;
          case ServicesPointType.Refuel: {
            wasActive = true;
            LevelManager.Instance.RefuelBoat();
          } break;
          case ServicesPointType.SelectMission: {
            wasActive = true;
            LevelManager.Instance.SelectMission();
          } break;
          }
        }
      } else {
        wasActive = false;
      }
      yield return new WaitForSeconds(0.3f);
    }
  }

  void Update() {
    // Spins at (randomNumber + 360)/4 degrees per second, in the negative Y direction. For
    // example, 0 gives 90 and 359 gives 179.75.
    transform.localEulerAngles +=
        new Vector3(0, -(randomNumber + 360) * Time.deltaTime / 4f, 0);
  }

  private bool CheckIfBoatAreInPoint() {
    return Physics.CheckSphere(this.transform.position, sphereRadius,
                               playerMask);
  }
}
