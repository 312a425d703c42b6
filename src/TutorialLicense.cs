/*
 * License tutorial: shows a localized title and message, closes on CloseButton, and completes the
 * level when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialLicense : GenericPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text mainText;

    public override void Start()
    {
        base.Start();

        mainText.text = TextLoaderManager.GetText(TextIds.TutorialLicense.ToString());
        titleText.text = TextLoaderManager.GetText(TextIds.LicenseAquired.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
    }

    public override void OnDestroy()
    {
        // LevelComplete runs before the base teardown and on any destruction of this popup, not
        // only after the close click.
        LevelManager.Instance.LevelComplete();
        base.OnDestroy();
    }
}
