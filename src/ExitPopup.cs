using UnityEngine;
using UnityEngine.UI;

public class ExitPopup : GenericPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text takeALookText;

    //started by base after the prefab was instantiated
    public override void Start()
    {
        base.Start();
        titleText.text = TextLoaderManager.GetText(TextIds.CoolGames.ToString()) + "!";
		// Localized text joined to a fixed name that is not translated.
		takeALookText.text=TextLoaderManager.GetText(TextIds.TakeALookAtMoreGames.ToString()) +" Selvonex";
    }

    /// <summary>
    /// Used to respond to the button clicks.
    /// </summary>
    /// <param name="button">The name of the clicked button.</param>
    /// <param name="id">The order of the clicked button if we have multiple buttons with the same name.</param>
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "NoButton")
        {
            ClosePopup(true);
        }
        if (button.name == "YesButton")
        {
            // Application.Quit is ignored in the Unity Editor.
            Application.Quit();
        }
        if (button.name == "MoreGamesButton")
        {
            // This opens the store page outside the game.
            Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
        }
    }
}
