/*
 * Records boats as owned with a default livery. BuyBoat copies each body material's _Color into a
 * list, adds one text entry per text component, always white with the same word, and sets the
 * Selvonex flag. It then builds a MyBoat at maximum fuel and life, registers it with
 * GameStatusTracker and saves. Without a BoatVisual, it instantiates the boat's graphics prefab
 * just to read these values, selects the boat and destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyBoatManager : MonoBehaviour {
    private GameStatusTracker gameStatus;

    private GameStatusTracker GameStatus {
        get {
            if(gameStatus == null) {
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            }
            return gameStatus;
        }
    }

    public void BuyAllBoats() {
        // Casting 0..count−1 relies on BoatName values running contiguously from 0. Each unowned
        // boat is bought with a null visual, so each becomes SelectedBoat in turn and the game
        // status is saved once per boat.
        int boatCount = Enum.GetValues(typeof(BoatName)).Length;
        for(int i = 0; i < boatCount; i++) {
            BoatName boatName = (BoatName)i;
            if(!GameStatus.OwnedBoat(boatName)) {
                BuyBoat(boatName, null);
            }
        }
    }

    public void BuyBoat(BoatName boatName, BoatVisual boatVisual = null) {
        GameObject boatObject = null;
        if(boatVisual == null) {
            boatObject = Instantiate(Resources.Load<GameObject>("Boats/Graphics/" + boatName.ToString()));
            boatVisual = boatObject.GetComponent<BoatVisual>();
        }

        List<CustomColor> bodyColors = new List<CustomColor>();
        for(int i = 0; i < boatVisual.bodyColor.materials.Length; i++) {
            Color color = boatVisual.bodyColor.materials[i].GetColor("_Color");
            bodyColors.Add(new CustomColor(color.r, color.g, color.b, color.a));
        }

        List<TextBodyProperties> bodyTexts = new List<TextBodyProperties>();
        for(int i = 0; i < boatVisual.bodyTextComponents.Count; i++) {
            TextBodyProperties textProperties = new TextBodyProperties();
            textProperties.colorWord = new CustomColor(255f, 255f, 255f, 255f);
            textProperties.textPosition = boatVisual.bodyTextComponents[i].textPosition;
            textProperties.word = "SELVONEX";
            bodyTexts.Add(textProperties);
        }

        List<FlagsEnum> flags = new List<FlagsEnum>();
        flags.Add(FlagsEnum.Selvonex);
        UpgradeVisual upgradeVisual = new UpgradeVisual(bodyColors, bodyTexts, FlagsEnum.Selvonex, flags);
        MyBoat myBoat = new MyBoat(boatName, upgradeVisual, GameStatusTracker.maxFuel, GameStatusTracker.maxLife);
        GameStatus.BuyBoat(myBoat);
        if(boatObject != null) {
            GameStatus.SelectedBoat = boatName;
            Destroy(boatObject);
        }
        GameStatus.SaveGameStatus(false);
    }
}
