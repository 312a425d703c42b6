/*
 * Scene data for a port: building and prop transforms grouped into low, medium and high sets,
 * service spot transforms, an oil-rig flag, and a country.
 */
using UnityEngine;

public class PortInfo : MonoBehaviour {
  public Transform[] lowBuildings;
  public Transform[] mediumBuildings;
  public Transform[] highBuildings;
  public Transform[] lowProps;
  public Transform[] mediumProps;
  public Transform[] highProps;
  public Transform parkingSpot;
  public Transform fuelSpot;

  public Transform repairSpot;
  public Transform selectMissionSpot;
  public Transform sosPoint;
  public Transform startPoint;
  public bool oilRig;
  public CountryName country;
}
