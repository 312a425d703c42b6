/*
 * A confirmation popup for starting a new game. Yes clears saved progress, grants boats when
 * GameStatus flags ask for it, marks the load option as NewGame and opens the map popup; No
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePopup : GenericPopup
{
    [SerializeField] private Text newGameText;
    [SerializeField] private Text mainText;
    [SerializeField] private Text yesText;
    [SerializeField] private Text noText;

    #region Popup
    public override void Start()
    {
        base.Start();
        newGameText.text = TextLoaderManager.GetText(TextIds.New.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        mainText.text = TextLoaderManager.GetText(TextIds.YourProgressWillBeLost.ToString()); 
        yesText.text = TextLoaderManager.GetText(TextIds.Yes.ToString());
        noText.text = TextLoaderManager.GetText(TextIds.No.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "YesButton")
        {
            // The boat grants below run only after progress has been wiped.
            GameStatus.ClearProgress();
            if (GameStatus.ShareOnFacebook)//viene desde share on facebook
            {
                // When the ShareOnFacebook flag is set, two specific boats are bought through
                // BuyBoatManager.
                GameManager.Instance.BuyBoatManager.BuyBoat(BoatName.Cruise_Ship_2);
                GameManager.Instance.BuyBoatManager.BuyBoat(BoatName.Tanker_Ship_0);
            }

            if(GameStatus.BuyAllBoats)
            {
                // When the BuyAllBoats flag is set, every boat is bought.
                GameManager.Instance.BuyBoatManager.BuyAllBoats();
            }

            // Set before the map popup loads so the later load knows this is a fresh game.
            GameStatus.currentLoadingOption = LoadGameOptions.NewGame;
            AssetsLoader.Load(PopupNames.MapPopup.ToString());
        }

        if (button.name == "NoButton")
        {
            ClosePopup();
        }
    }
    #endregion
}
