/*
 * Builds the list of delivery missions the player can choose from the current port and starts the
 * chosen one. On first open it measures the distance from the boat to every other port, prices
 * each trip and rolls its cargo. It then shifts some missions to other boat categories and trims
 * the list to a size set by XP level. The result is stored in GameStatus.missionInfo and reused on
 * later opens. Choosing a mission whose category matches the current boat saves it; otherwise the
 * change-boat popup opens with that mission attached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SelectMissionPopup : GenericPopup 
{
	[SerializeField] RectTransform      missionHolder;
	[SerializeField] GameObject         missionElement;
	[SerializeField] Text               jobsText;
    [SerializeField] GameObject         closeButton;

    List<ReferencePoint>                portsList;
    string                              currentPort;
    /// <summary>
    /// Overwritten in Start from the XP level: 5 up to level 4, 8 for levels 5 to 10, and 12 above
    /// that.
    /// </summary>
    int                                 maxNumberOfMission = 5;
    /// <summary>
    /// Percent of maxNumberOfMission, rounded down, moved one category up and as many again one
    /// category down: 5 gives 1, 8 gives 1, 12 gives 2.
    /// </summary>
    int                                 percentToChangeMission = 20;
    bool                                isOilRig;

    public override void Start()
    {
        base.Start();

        // The close button is hidden only the first time this popup is shown; later opens keep it.
        if (GameStatus.CanShow(ShowOneTime.CloseButtonSelectmission))
        {
            GameStatus.MarkAsSeen(ShowOneTime.CloseButtonSelectmission);
            closeButton.SetActive(false);
        }

        if (GameStatus.GetUserXPLevel <= 4)
        {
            maxNumberOfMission = 5;
        }
        else if (GameStatus.GetUserXPLevel > 4 && GameStatus.GetUserXPLevel <= 10)
        {
            maxNumberOfMission = 8;
        }
        else
        {
            maxNumberOfMission = 12;
        }

        portsList = LevelManager.Instance.GetPortsList();
        currentPort = GameStatus.GetCurrentPort();

        // First throws when no port's name matches the saved current port.
        ReferencePoint refPoint = portsList.First(cond => cond.name.ToString() == currentPort);
        if (refPoint.isOilRig)
            isOilRig = true;

        jobsText.text = TextLoaderManager.GetText(TextIds.Jobs.ToString());

		// An empty list means no missions exist yet; otherwise the stored list is shown without
		// being rebuilt or resorted.
		if(GameStatus.missionInfo.Count < 1)
        {
			CalcuteDistances();
		}
        else
		{
			PopulateMissionList();
		}
    }

	void PopulateMissionList()
	{
		// ClearMissions destroys only active children, so the template missionElement must stay
		// inactive to survive and be cloned again.
		ClearMissions();
		SetScroolRectDimmension();

		for(int n = 0; n < GameStatus.missionInfo.Count; n++)
		{
			GameObject mission = Instantiate(missionElement);
			// Clones share the template's parent so the layout group arranges them; passing false
			// keeps their local layout values rather than their world position.
			mission.transform.SetParent(missionElement.transform.parent, false);
			mission.SetActive(true);
            mission.GetComponent<MissionProperties>().Initialize(GameStatus.missionInfo[n]);
        }
	}

	void SetScroolRectDimmension()
	{
		// Example: width 200, spacing 10, left padding 20 and 5 missions give 40 + 1000 + 40 =
		// 1080. Right padding is assumed equal to left.
		float width = missionElement.GetComponent<RectTransform>().rect.width;
		float spacing = missionHolder.GetComponent<HorizontalLayoutGroup>().spacing;
		float val = (missionHolder.GetComponent<HorizontalLayoutGroup>().padding.left * 2) + (width * GameStatus.missionInfo.Count) + (spacing * (GameStatus.missionInfo.Count - 1));
		// The computed width is added to the holder's current width rather than replacing it.
		missionHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(missionHolder.GetComponent<RectTransform>().sizeDelta.x + val, missionHolder.GetComponent<RectTransform>().sizeDelta.y);
	}

	void ClearMissions()
	{
		// Destroy takes effect at the end of the frame, so childCount and the indices stay stable
		// during this loop.
		for(int n = 0; n < missionHolder.childCount; n++)
		{
			if(missionHolder.GetChild(n).gameObject.activeSelf)
				Destroy(missionHolder.GetChild(n).gameObject);
		}
	}

    void CalcuteDistances()
	{
		// Every port within this scaled distance becomes a candidate in group 0, carrying the
		// current boat's category.
		float maxDistance = 1000000;
		MissionInfo refMissionInfo;		

        for (int n = 0; n < portsList.Count; n++)
        {
            refMissionInfo = new MissionInfo();
            if (portsList[n].name.ToString() != currentPort)
            {
                refMissionInfo.distance = CalculateDistance(portsList[n].transform.position);
                if (refMissionInfo.distance <= maxDistance)
                {
                    refMissionInfo.portName = portsList[n].name;
                    refMissionInfo.prize = PrizeManager.GetPrize(refMissionInfo.distance);
                    refMissionInfo.category = GameStatus.GetBoatCategory();
                    refMissionInfo.sortOrder = 0;
                    refMissionInfo.isOilRig = portsList[n].isOilRig;

                    SetCargoCapacity(refMissionInfo, refMissionInfo.category);

                    GameStatus.missionInfo.Add(refMissionInfo);
                }
            }
        }

        SortMissionList();
        PopulateMissionList();
	}

    /// <summary>
    /// Every branch does the same thing: an integer Random.Range from the category's minimum
    /// (inclusive) to its maximum (exclusive), rounded down to whole hundreds, e.g. 1,234 becomes
    /// 1,200.
    /// </summary>
    void SetCargoCapacity(MissionInfo missionInfo, BoatCategory category)
    {
        int min = BoatCharacteristicList.GetMinCapacity(category);
        int max = BoatCharacteristicList.GetMaxCapacity(category);

        if (missionInfo.category == BoatCategory.Container)
        {
            missionInfo.cargo = Random.Range(min, max);
            missionInfo.cargo = missionInfo.cargo / 100 * 100;
        }
        else if (missionInfo.category == BoatCategory.Cruise)
        {
            missionInfo.cargo = Random.Range(min, max);
            missionInfo.cargo = missionInfo.cargo / 100 * 100;
        }
        else
        {
            missionInfo.cargo = Random.Range(min, max);
            missionInfo.cargo = missionInfo.cargo / 100 * 100;
        }
    }
	
	float CalculateDistance(Vector3 pos)
	{
		// World distance from the boat to the port, divided by ten, e.g. 2,500 units give 250.
		// This scaled value drives the prize, XP and sorting.
		float distance = Vector3.Distance(LevelManager.Instance.GetBoatPosition(), pos);
		return distance / 10;
	}

    void SortMissionList()
    {
        // In the tutorial only the nearest maxNumberOfMission ports are kept, unchanged.
        // RemoveRange throws if there are fewer candidates than that.
        if (LevelManager.Instance.tutorialIsActive)
        {
            GameStatus.missionInfo = GameStatus.missionInfo.OrderBy(cond => cond.distance).ToList();
            GameStatus.missionInfo.RemoveRange(maxNumberOfMission, GameStatus.missionInfo.Count - maxNumberOfMission);
            return;
        }
        int oilRigSortOrder = 0;
        int numberOfMissionCategoriesToChange = 0;
        // The first non-oil-rig candidates in port-list order, not distance order, are shifted.
        // The first pass moves numberOfMissionCategoriesToChange of them one category up into
        // group 1. The second pass continues from the same index and moves as many one category
        // down into group 2. Both passes wrap at the enum ends, and shifted missions get new cargo
        // and a prize from GetPrize with true.
        if (!isOilRig)
        {
            numberOfMissionCategoriesToChange = maxNumberOfMission * percentToChangeMission / 100;
            int categoryLenght = System.Enum.GetValues(typeof(BoatCategory)).Length;

            int counter = 0;
            int index = 0;

            while (index < GameStatus.missionInfo.Count && counter != numberOfMissionCategoriesToChange)
            {
                int newCatPos = (int)GameStatus.missionInfo[index].category + 1;
                if (!GameStatus.missionInfo[index].isOilRig)
                {
                    if (newCatPos >= categoryLenght)
                        newCatPos = 0;           //first
                    else if (newCatPos < 0)
                        newCatPos = categoryLenght - 1; //last

                    GameStatus.missionInfo[index].sortOrder = 1;
                    GameStatus.missionInfo[index].category = (BoatCategory)newCatPos;
                    GameStatus.missionInfo[index].prize = PrizeManager.GetPrize(GameStatus.missionInfo[index].distance, true);
                    SetCargoCapacity(GameStatus.missionInfo[index], GameStatus.missionInfo[index].category);

                    counter++;
                    index++;
                    // Records which group last produced category value 0, so that oil-rig missions
                    // can join that group.
                    if (newCatPos == 0)
                        oilRigSortOrder = 1;
                }
                else
                {
                    index++;
                }
            }

            counter = 0;

            while (index < GameStatus.missionInfo.Count && counter != numberOfMissionCategoriesToChange)
            {
                int newCatPos = (int)GameStatus.missionInfo[index].category - 1;
                if (!GameStatus.missionInfo[index].isOilRig)
                {
                    if (newCatPos >= categoryLenght)
                        newCatPos = 0;           //first
                    else if (newCatPos < 0)
                        newCatPos = categoryLenght - 1; //last

                    GameStatus.missionInfo[index].sortOrder = 2;
                    GameStatus.missionInfo[index].category = (BoatCategory)newCatPos;
                    SetCargoCapacity(GameStatus.missionInfo[index], GameStatus.missionInfo[index].category);
                    GameStatus.missionInfo[index].prize = PrizeManager.GetPrize(GameStatus.missionInfo[index].distance, true);

                    counter++;
                    index++;
                    if (newCatPos == 0)
                        oilRigSortOrder = 2;
                }
                else
                {
                    index++;
                }
            }
        }
        else
        {
            // At an oil rig, every mission becomes a Tanker mission in group 0 and nothing is
            // shifted, since numberOfMissionCategoriesToChange stays 0.
            oilRigSortOrder = 0;
            for (int i = 0; i < GameStatus.missionInfo.Count; i++)
            {
                GameStatus.missionInfo[i].sortOrder = 0;
                GameStatus.missionInfo[i].category = BoatCategory.Tanker;
                SetCargoCapacity(GameStatus.missionInfo[i], GameStatus.missionInfo[i].category);
                GameStatus.missionInfo[i].prize = PrizeManager.GetPrize(GameStatus.missionInfo[i].distance, true);
            }
        }

        for (int i = 0; i < GameStatus.missionInfo.Count; i++)
        {
            // Oil-rig destinations always carry Tanker cargo and join group oilRigSortOrder.
            if (GameStatus.missionInfo[i].isOilRig)
            {
                GameStatus.missionInfo[i].sortOrder = oilRigSortOrder;
                GameStatus.missionInfo[i].category = BoatCategory.Tanker;
                SetCargoCapacity(GameStatus.missionInfo[i], GameStatus.missionInfo[i].category);
                GameStatus.missionInfo[i].prize = PrizeManager.GetPrize(GameStatus.missionInfo[i].distance, true);
            }
        }

        GameStatus.missionInfo = GameStatus.missionInfo.OrderBy(cond => cond.sortOrder).ToList();

        List<MissionInfo> id0Temp = GameStatus.missionInfo.Where(cond => cond.sortOrder == 0).ToList();
        List<MissionInfo> id1Temp = GameStatus.missionInfo.Where(cond => cond.sortOrder == 1).ToList();
        List<MissionInfo> id2Temp = GameStatus.missionInfo.Where(cond => cond.sortOrder == 2).ToList();

        // OrderBy is stable, so missions at equal distance keep their earlier order.
        id0Temp = id0Temp.OrderBy(cond => cond.distance).ToList();
        id1Temp = id1Temp.OrderBy(cond => cond.distance).ToList();
        id2Temp = id2Temp.OrderBy(cond => cond.distance).ToList();

        GameStatus.missionInfo = new List<MissionInfo>();

        // The two nearest group-0 missions are always kept; if group 0 has fewer than two, this
        // throws.
        GameStatus.missionInfo.Add(id0Temp[0]);
        GameStatus.missionInfo.Add(id0Temp[1]);
        id0Temp.RemoveAt(1);
        id0Temp.RemoveAt(0);

        // Random removals keep the remaining missions in distance order. For 8 missions with 1
        // shift, group 0 keeps 2 + at most 4, and groups 1 and 2 keep at most 1 each, 8 in total.
        // For 12 missions: 2 + 6 + 2 + 2.
        while (id0Temp.Count > (maxNumberOfMission - 2) - (2 * numberOfMissionCategoriesToChange))
        {
            id0Temp.RemoveAt(Random.Range(0, id0Temp.Count));
        }
        // Oil-rig missions that join group 1 or 2 can push it past the shift count, so these
        // groups are trimmed too.
        while (id1Temp.Count > numberOfMissionCategoriesToChange)
        {
            id1Temp.RemoveAt(Random.Range(0, id1Temp.Count));
        }
        while (id2Temp.Count > numberOfMissionCategoriesToChange)
        {
            id2Temp.RemoveAt(Random.Range(0, id2Temp.Count));
        }

        // Final order: the two nearest, then the rest of group 0, then the up-shifted missions,
        // then the down-shifted ones.
        GameStatus.missionInfo.AddRange(id0Temp);
        GameStatus.missionInfo.AddRange(id1Temp);
        GameStatus.missionInfo.AddRange(id2Temp);
    }
	
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
            ClosePopup();
        
        // Mission buttons are matched by a name fragment and carry their mission in
        // MissionProperties.
        if(button.name.Contains("PortButton"))
        {
            MissionInfo missionInfo = button.transform.GetComponent<MissionProperties>().GetMissionInfo();
            if (missionInfo.category == GameStatus.GetBoatCategory())
            {
                GameStatus.SaveMission(true, missionInfo.portName, missionInfo.prize, (int)missionInfo.distance);
                // Both XP values are a tenth of the mission distance, truncated, e.g. 257.9 gives
                // 25.
                Singleton<XPManager>.Instance.BonusXP = (int)(missionInfo.distance / 10);
                Singleton<XPManager>.Instance.MissionXP = (int)(missionInfo.distance / 10);
                LevelManager.Instance.SaveCheckpoint();
                LevelManager.Instance.RefreshSelectMissionSpots();
                LevelManager.Instance.ShowCargo(true);
                GameStatus.SaveGameStatus();                
                ClosePopup();
            }
            else
            {
                // The mismatched mission is stored in GameStatus for the change-boat popup to
                // read, and this popup stays open.
                GameStatus.boatCategoryMissing = missionInfo.category;
                GameStatus.missionCategoryMissing = missionInfo;
                AssetsLoader.Load(PopupNames.ChangeBoatPopup.ToString());
            }
        }
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
    }
}
