/*
 * Plain serializable mission data that UI code reads. NewBoats pairs a boat with its category, and
 * seen starts as false.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionInfo {
  public AllPorts portName;
  public BoatCategory category;
  public float distance;
  public int prize;
  public int cargo;
  public bool isOilRig;
  public int sortOrder;
}

public class NewBoats {
  public BoatName name;
  public BoatCategory category;
  public bool seen;

  public NewBoats(BoatName name, BoatCategory category) {
    this.name = name;
    this.category = category;
  }
}
