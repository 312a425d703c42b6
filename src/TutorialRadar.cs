/*
 * Navigation tutorial: Start fills the message, the title and four labels for direction, path,
 * destination and current position with localized text, and CloseButton closes the popup. No other
 * button is handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialRadar : GenericPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text mainText;
    [SerializeField]
    private Text directionText;
    [SerializeField]
    private Text pathText;
    [SerializeField]
    private Text destinationText;
    [SerializeField]
    private Text currentPositionText;
    // Use this for initialization
    public override void Start()
    {
        base.Start();

        // Each label takes its text from TextLoaderManager, keyed by the name of a TextIds member.
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialRadar.ToString());
        directionText.text = TextLoaderManager.GetText(TextIds.Direction.ToString());
        pathText.text = TextLoaderManager.GetText(TextIds.Path.ToString());
        destinationText.text = TextLoaderManager.GetText(TextIds.Destination.ToString());
        currentPositionText.text = TextLoaderManager.GetText(TextIds.CurrentPosition.ToString());
        titleText.text = TextLoaderManager.GetText(TextIds.Navigation.ToString());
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
