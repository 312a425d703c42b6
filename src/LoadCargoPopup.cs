/*
 * Shows a cargo prompt; after the base click handling, both of its buttons simply close it, and
 * Start adds nothing to the base setup.
 */
using UnityEngine;

public class LoadCargoPopup : GenericPopup
{
    public override void Start()
    {
        base.Start();
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "LoadCargoButton")
        {
            ClosePopup();
        }

        if (button.name == "ContinueButton")
        {
            ClosePopup();
        }
    }
}
