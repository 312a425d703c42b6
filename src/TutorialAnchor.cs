/*
 * Anchoring tutorial: Start hides the pointer hand and the anchor button, EnablePopup shows both
 * and makes the anchor usable, and destroying the popup tells LevelManager to drop the anchor.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialAnchor : GenericPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text mainText;
    [SerializeField]
    private Transform hand;
    [SerializeField]
    private GameObject ancora;

    public override void Start()
    {
        base.Start();

        hand.gameObject.SetActive(false);
        ancora.gameObject.SetActive(false);

        mainText.text = TextLoaderManager.GetText(TextIds.TutorialAnchor.ToString());
        titleText.text = TextLoaderManager.GetText(TextIds.Park.ToString());
    }

    public override void EnablePopup()
    {
        base.EnablePopup();
        hand.gameObject.SetActive(true);

        SetAncoraColor(ancora);
    }

    /// <summary>
    /// Makes the anchor clickable, enables its Animator and tints it opaque red (241, 51, 51, 255).
    /// </summary>
    private void SetAncoraColor(GameObject anchor)
    {
        ancora.gameObject.SetActive(true);
        anchor.GetComponent<MyButton>().interactable = true;
        anchor.GetComponent<Animator>().enabled = true;
        anchor.GetComponent<Image>().color = new Color32(241, 51, 51, 255);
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
        // Runs after the base teardown and on any destruction of this popup, not only after a
        // CloseButton click, so the anchor drops either way.
        LevelManager.Instance.DropTheAnchor();
    }
}
