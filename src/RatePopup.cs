/*
 * Asks the player to rate the game. Each answer logs its own analytics design event and closes the
 * popup, but only "Great" marks the prompt as seen, saves and opens the store page.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class RatePopup : GenericPopup
{
    [SerializeField] private Text rateText;
    [SerializeField] private Text awesomeText;
    [SerializeField] private Text needsWorkText;

    #region Popup
    public override void Start()
    {
        base.Start();
        rateText.text = TextLoaderManager.GetText(TextIds.RateOurGame.ToString()) + " !";
        awesomeText.text = TextLoaderManager.GetText(TextIds.ItsGreat.ToString());
        needsWorkText.text = TextLoaderManager.GetText(TextIds.NeedsWork.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if(button.name == "Great")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            GameManager.Instance.Analytics.NewDesignEvent("Rate:Great");
            // RateSeen is set and saved only on this path; "SoAndSo" leaves the flag as it was.
            GameStatus.RateSeen = true;
            GameStatus.SaveGameStatus(false);
            // Opening a market: URL hands off to the device's store app.
            Application.OpenURL("market://details?id=YOUR_APP_ID");
            ClosePopup();
        }

        // This path logs the NeedsWork event and closes the popup without saving anything.
        if (button.name == "SoAndSo")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            GameManager.Instance.Analytics.NewDesignEvent("Rate:NeedsWork");
            ClosePopup();
        }
    }
    #endregion
}
