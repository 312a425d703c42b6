/*
 * A tutorial popup that points at the two side-engine controls. Start hides both hand markers and
 * fills in the title and body text. When the popup is enabled, each hand is shown, moved to an
 * engine position from the in-game interface and given the "Green" trigger. The close button
 * closes the popup and destroys both hands.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialSideEngines : GenericPopup {
    [SerializeField] private Text titleText;
    [SerializeField] private Text mainText;
    [SerializeField] private Transform handLeft;
    [SerializeField] private Transform handRight;
	public override void Start() {
        base.Start();
        handLeft.gameObject.SetActive(false);
        handRight.gameObject.SetActive(false);
        // Text ids are passed by their enum names.
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialSideEngines.ToString(), true);
        titleText.text = TextLoaderManager.GetText(TextIds.Park.ToString(), true);
    }

    public override void EnablePopup() {
        base.EnablePopup();
        handLeft.gameObject.SetActive(true);
        handLeft.transform.position = LevelManager.Instance.inGameInterface.GetLeftEnginePoz();
        handLeft.GetComponent<Animator>().SetTrigger("Green");
        handRight.gameObject.SetActive(true);
        handRight.transform.position = LevelManager.Instance.inGameInterface.GetRightEnginePoz();
        handRight.GetComponent<Animator>().SetTrigger("Green");
    }

    public override void PerformClickActionsPopup(GameObject button, int id) {
        base.PerformClickActionsPopup(button, id);
        if(button.name == "CloseButton") {
            ClosePopup(true);
            // The hands are destroyed after ClosePopup(true) has been called, and only on the
            // close button.
            Destroy(handLeft.gameObject);
            Destroy(handRight.gameObject);
        }
    }
}
