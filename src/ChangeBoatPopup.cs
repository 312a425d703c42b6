/*
 * Offers to switch to a missing boat category by showing localized prompts and the sprite mapped
 * to GameStatus.boatCategoryMissing. No returns to the parent popup, while Yes pauses the game,
 * flags the purchase and opens the harbor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

/// <summary>
/// Serializable so that the inspector can fill the category-to-sprite list.
/// </summary>
[System.Serializable]
public class CategorySprite
{
    public BoatCategory category;
    public Sprite sprite;
}

public class ChangeBoatPopup : GenericPopup
{

    [SerializeField] Text changeBoatText,infoText,secondInfoText,yesText,noText;
    [SerializeField] Image categoryImage;
    [SerializeField] List<CategorySprite> categorySprite;


    public override void Start()
    {
        base.Start();
        UpdateTexts();
    }
    void UpdateTexts()
    {
        changeBoatText.text = TextLoaderManager.GetText(TextIds.ChangeBoat.ToString());
        infoText.text = TextLoaderManager.GetText(TextIds.InfoChangeBoat.ToString());
        secondInfoText.text = TextLoaderManager.GetText(TextIds.SecondInfoChangeBoat.ToString());
        yesText.text = TextLoaderManager.GetText(TextIds.Yes.ToString());
        noText.text = TextLoaderManager.GetText(TextIds.No.ToString());
        // First() throws InvalidOperationException if no entry matches the missing category, so
        // every category that can be missing needs an entry in categorySprite. When categories are
        // duplicated, the earliest entry wins.
        categoryImage.sprite = categorySprite.Where(cond => cond.category == GameStatus.boatCategoryMissing).First().sprite;
    }
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "NoButton")
        {
            AssetsLoader.Load(PopupNames.ParentPopup.ToString());
        }
        if (button.name == "YesButton")
        {
            LevelManager.Instance.GamePause();
            GameStatus.buyBoatCategoryMissing = true;
            AssetsLoader.Load(GUIInterfaceNames.HarborInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
            LevelManager.Instance.OpenHarbor();
        }
    }
}
