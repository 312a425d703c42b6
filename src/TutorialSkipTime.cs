/*
 * A tutorial popup that explains skipping time and closes on its close button. Whenever the popup
 * object is destroyed, it makes LevelManager skip to the destination before the base cleanup runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialSkipTime : GenericPopup {
    [SerializeField] private Text mainText;
    [SerializeField] private Text titleText;
    public override void Start() {
        base.Start();
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialSkipTime.ToString(), true);
        titleText.text = TextLoaderManager.GetText(TextIds.FastForward.ToString(), true);
    }

    public override void PerformClickActionsPopup(GameObject button, int id) {
        base.PerformClickActionsPopup(button, id);
        if(button.name == "CloseButton") {
            ClosePopup(true);
        }
    }

    /// <summary>
    /// This runs on any destruction of the popup, not only after the close button, so the skip
    /// always follows this tutorial.
    /// </summary>
    public override void OnDestroy() {
        LevelManager.Instance.SkipToDestination();
        base.OnDestroy();
    }
}
