/*
 * Tutorial popup whose title and message come from TextIds.Welcome and TextIds.GetLicence;
 * CloseButton closes it and no other button is handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSelectMission : GenericPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text mainText;
    // Use this for initialization
    public override void Start()
    {
        base.Start();

        titleText.text = TextLoaderManager.GetText(TextIds.Welcome.ToString());
        mainText.text = TextLoaderManager.GetText(TextIds.GetLicence.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        //Close Popup
        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
    }
}
