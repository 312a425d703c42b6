/*
 * Throttle tutorial: the pointer hand stays hidden from Start until EnablePopup, which moves it to
 * the main engine control of the in-game interface and fires its "Green" animation trigger.
 * CloseButton closes the popup and destroys the hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialAcceleration : GenericPopup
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

        mainText.text = TextLoaderManager.GetText(TextIds.SetAcceleration.ToString());
        titleText.text = TextLoaderManager.GetText(TextIds.Throttle.ToString());
    }

    public override void EnablePopup()
    {
        base.EnablePopup();

        hand.gameObject.SetActive(true);
        // The position is read when the popup is enabled, so the hand lands wherever the interface
        // placed that control at that moment.
        hand.transform.position = LevelManager.Instance.inGameInterface.GetMainEnginePozition();
        hand.GetComponent<Animator>().SetTrigger("Green");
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
        base.OnDestroy();
    }
}
