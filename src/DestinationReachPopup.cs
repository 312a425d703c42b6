using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only UnloadCargoButton closes this popup; other buttons get only the base handling.
/// </summary>
public class DestinationReachPopup : GenericPopup
{
    //started by base after the prefab was instantiated
    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Used to respond to the button clicks.
    /// </summary>
    /// <param name="button">The name of the clicked button.</param>
    /// <param name="id">The order of the clicked button if we have multiple buttons with the same name.</param>
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "UnloadCargoButton")
        {
            ClosePopup(true);
        }
        if (button.name == "LevelCompleteButton")
        {

        }
    }
}
