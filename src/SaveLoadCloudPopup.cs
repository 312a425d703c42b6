/*
 * Runs a cloud save or load, chosen by GameStatus.saveLoadCloudOperation, and shows its progress.
 * Start subscribes to the static PlayFabManager.onCloudOperation event before starting the
 * operation, and OnDestroy unsubscribes. The handler sets the title and status text from each
 * report. Close returns to the parent popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoadCloudPopup : GenericPopup
{
    public Text titlePopup;
    public Text stateText;
    public Button closeButton;

    #region Popup
    public override void Start()
    {
        base.Start();
        // Subscribed before the operation starts so that no report raised after the call begins is
        // missed.
        PlayFabManager.onCloudOperation += PlayFabManager_onCloudOperation;

        if(GameStatus.saveLoadCloudOperation == Operation.Save)
        {
           GameManager.Instance.PlayFabManager.SaveDataOnCloud();
        }else
        {
           GameManager.Instance.PlayFabManager.LoadDataFromCloud();
        }
    }

    /// <summary>
    /// The title follows the operation (Save, Load, or Login for anything else). Any result other
    /// than Success or Fail shows "Waiting..." and disables Close so the popup stays open
    /// mid-operation.
    /// </summary>
    private void PlayFabManager_onCloudOperation(Operation operation, ResultOperation result)
    {
        // Close is enabled first; only the waiting branch below turns it off again.
        closeButton.interactable = true;
        if (operation == Operation.Save)
        {
            titlePopup.text = TextLoaderManager.GetText(TextIds.Save.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        }
        else if (operation == Operation.Load)
        {
            titlePopup.text = TextLoaderManager.GetText(TextIds.Load.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        }
        else
        {
            titlePopup.text = TextLoaderManager.GetText(TextIds.Login.ToString());
        }

        if (result == ResultOperation.Success)
        {
            stateText.text = TextLoaderManager.GetText(TextIds.Successful.ToString());
        }
        else if (result == ResultOperation.Fail)
        {
            stateText.text = TextLoaderManager.GetText(TextIds.Failed.ToString());
        }
        else
        {
            closeButton.interactable = false;
            stateText.text = TextLoaderManager.GetText(TextIds.Waiting.ToString()) + "...";
        }
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "CloseButton")
        {
            // Close loads ParentPopup rather than just closing this popup.
            AssetsLoader.Load(PopupNames.ParentPopup.ToString());
        }
    }

    #region OnDestroy
    public override void OnDestroy()
    {
        base.OnDestroy();
        // The event is static, so without this it would keep calling into a destroyed popup.
        PlayFabManager.onCloudOperation -= PlayFabManager_onCloudOperation;
    }
    #endregion
    #endregion
}
