/*
 * Fills one mission entry in the UI from a MissionInfo and keeps that instance for GetMissionInfo.
 * The destination and distance text are formatted through GeneralFunctions. Prize and cargo use
 * N0, which means no decimals and culture group separators. The background and cargo sprites come
 * from the first missionSprite entry whose boatCategory matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionProperties : MonoBehaviour {
  [System.Serializable]
  public struct MissionSprite {
    public BoatCategory boatCategory;
    public Sprite missionBg;
    public Sprite cargoSprite;
  }

  [SerializeField]
  private Text destinationText;
  [SerializeField]
  private Text distanceText;
  [SerializeField]
  private Text prizeText;
  [SerializeField]
  private Text cargoText;
  [SerializeField]
  private Text selectText;
  [SerializeField]
  private List<MissionSprite> missionSprite;
  [SerializeField]
  private Image missionBgImage;
  [SerializeField]
  private Image cargoImage;
  [SerializeField]
  private Image distanceImage;
  [SerializeField]
  private Sprite portSprite;
  [SerializeField]
  private Sprite rigOilSprite;
  private MissionInfo missionInfo;

  public void Initialize(MissionInfo missionInfo) {
    this.missionInfo = missionInfo;
    destinationText.text =
        GeneralFunctions.AddSpaceInString(missionInfo.portName.ToString());
    distanceText.text =
        GeneralFunctions.GetDistance(missionInfo.distance).ToString("N0") +
        GeneralFunctions.GetDistanceUnit();
    prizeText.text = missionInfo.prize.ToString("N0");
    cargoText.text = missionInfo.cargo.ToString("N0");

    // First throws InvalidOperationException when no entry has this category, so every category in
    // use needs an entry in missionSprite.
    MissionSprite ms = missionSprite.First(
        cond => cond.boatCategory == missionInfo.category);
    missionBgImage.sprite = ms.missionBg;
    cargoImage.sprite = ms.cargoSprite;
    selectText.text = TextLoaderManager.GetText(TextIds.Select.ToString());

    this.gameObject.name = "PortButton";
    // The distance icon shows rigOilSprite for an oil rig and portSprite otherwise.
    if (missionInfo.isOilRig) {
      distanceImage.sprite = rigOilSprite;
    } else {
      distanceImage.sprite = portSprite;
    }
  }

  internal MissionInfo GetMissionInfo() {
    return missionInfo;
  }
}
