/*
 * Speed boost tutorial: the hand stays hidden until EnablePopup places it on the in-game speed
 * boost button. When this popup is destroyed, it loads SpeedBoostPopup under the same parent and
 * pauses the game, leading straight into the purchase popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBuySpeedboost : GenericPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text mainText;
    [SerializeField]
    private Transform hand;

    public override void Start()
    {        
        base.Start();
        hand.gameObject.SetActive(false);

        mainText.text = TextLoaderManager.GetText(TextIds.TutorialBuySpeedboost.ToString());
        titleText.text = TextLoaderManager.GetText(TextIds.SpeedBoost.ToString());
    }

    public override void EnablePopup()
    {
        base.EnablePopup();
        hand.gameObject.SetActive(true);
        hand.transform.position = LevelManager.Instance.inGameInterface.GetSpeedBoostButtonPosition();
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
            ClosePopup();
            Destroy(hand.gameObject);
        }
    }

    public override void OnDestroy()
    {
        // The purchase popup goes under the same parent, and the game is paused so it opens over a
        // stopped level.
        AssetsLoader.Load(PopupNames.SpeedBoostPopup.ToString(), parent);
        LevelManager.Instance.GamePause();
        base.OnDestroy();
    }
}
