/*
 * Parking tutorial popup that fills its localized title and message in Start and closes when
 * CloseButton is clicked; no other button is handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialParking : GenericPopup
{
    [SerializeField]
    private Text mainText;
    [SerializeField]
    private Text titleText;

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        mainText.text = TextLoaderManager.GetText(TextIds.TutorialParking.ToString());
        titleText.text = TextLoaderManager.GetText(TextIds.Park.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
    }
}
