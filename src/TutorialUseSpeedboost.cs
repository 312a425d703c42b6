/*
 * A tutorial popup for the speed boost. The hand marker stays hidden until the popup is enabled,
 * and is then placed on the speed-boost button. Closing destroys the hand, and destroying the
 * popup tells SpeedBoostManager to modify the boost.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialUseSpeedboost : GenericPopup {
    [SerializeField] private Text titleText;
    [SerializeField] private Text mainText;
    [SerializeField] private Transform hand;
    public override void Start() {
        base.Start();
        hand.gameObject.SetActive(false);
        mainText.text = TextLoaderManager.GetText(TextIds.TutorialUseSpeedboost.ToString(), true);
        titleText.text = TextLoaderManager.GetText(TextIds.SpeedBoost.ToString(), true);
    }

    public override void EnablePopup() {
        base.EnablePopup();
        hand.gameObject.SetActive(true);
        // The position is read when the popup is enabled, not in Start, so it matches the button's
        // position at that point.
        hand.transform.position = LevelManager.Instance.inGameInterface.GetSpeedBoostButtonPosition();
    }

    public override void PerformClickActionsPopup(GameObject button, int id) {
        base.PerformClickActionsPopup(button, id);
        if(button.name == "CloseButton") {
            ClosePopup(true);
            Destroy(hand.gameObject);
        }
    }

    /// <summary>
    /// This runs however the popup is destroyed, before the base class's cleanup.
    /// </summary>
    public override void OnDestroy() {
        Singleton<SpeedBoostManager>.Instance.ModifySpeedBoost();
        base.OnDestroy();
    }
}
