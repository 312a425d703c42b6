/*
 * Offers a one-time credit reward for opening a store page. Start shows either the prize layout or
 * the plain install layout, depending on whether the InstallGame free-coins category is already
 * recorded. The install tap grants the prize once, records the category, saves, and then opens the
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallGamesPopup : GenericPopup
{
    [SerializeField]
    private GameObject installWithPrizeHolder;

    [SerializeField]
    private GameObject installWithoutPrizeHolder;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text installTitleText;

    [SerializeField]
    private Text installWithPrizeText;

    [SerializeField]
    private Text installWithoutPrizeText;

    [SerializeField]
    private Text prizeText;

    /// <summary>
    /// Added to TotalCredits on the first install tap and shown as "+10".
    /// </summary>
    private int prize = 10;


    public override void Start()
    {
        base.Start();

        titleText.text = TextLoaderManager.GetText(TextIds.Free.ToString()) + " " + TextLoaderManager.GetText(TextIds.Coins.ToString());
        installTitleText.text = TextLoaderManager.GetText(TextIds.Install.ToString());
        installWithPrizeText.text = TextLoaderManager.GetText(TextIds.Install.ToString());
        installWithoutPrizeText.text = TextLoaderManager.GetText(TextIds.Install.ToString());
        prizeText.text = "+" + prize.ToString();

        if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.InstallGame))
        {
            installWithPrizeHolder.SetActive(true);
            installWithoutPrizeHolder.SetActive(false);
        }
        else
        {
            installWithPrizeHolder.SetActive(false);
            installWithoutPrizeHolder.SetActive(true);
        }
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
            ClosePopup();
        }

        if (button.name == "InstallButton")
        {
            // The recorded category guards the award, not the visible layout. Later taps still
            // open the page but pay nothing.
            if (!GameStatus.FreeCoinsWasGived(FreeCoinsCategory.InstallGame))
            {
                GameStatus.TotalCredits += prize;
                GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.InstallGame);
                // The award and its category are saved before the page opens and the popup closes.
                GameStatus.SaveGameStatus();
            }

            Application.OpenURL("https://play.google.com/store/apps/details?id=com.selvonex.farmersim2018");
            ClosePopup();
        }
    }
}
