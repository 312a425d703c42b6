/*
 * Presents cloud save options. Save and Load record the chosen Operation in GameStatus, clear
 * closePopup and close the popup, which makes OnDestroy open SaveLoadCloudPopup on the current
 * interface. Close loads the parent popup instead, and Login starts a Facebook login whose
 * callbacks are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudPopup : GenericPopup {

    [SerializeField] Text titleText, saveGameText, loadGameText,loginText;
    /// <summary>
    /// True means destroying this popup needs no follow-up, and only the Save and Load branches
    /// clear it.
    /// </summary>
    bool closePopup = true;

    public override void Start()
    {
        base.Start();
        titleText.text = TextLoaderManager.GetText(TextIds.Cloud.ToString()) + " " + TextLoaderManager.GetText(TextIds.Save.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        saveGameText.text = TextLoaderManager.GetText(TextIds.Save.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        loadGameText.text = TextLoaderManager.GetText(TextIds.Load.ToString()) + " " + TextLoaderManager.GetText(TextIds.Game.ToString());
        loginText.text = TextLoaderManager.GetText(TextIds.Login.ToString()) + "/" + TextLoaderManager.GetText(TextIds.Register.ToString());
    }
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        // Reset on every click so that a value cleared earlier cannot carry over to another
        // button.
        closePopup = true;
        if (button.name == "CloseButton")
        {
            AssetsLoader.Load(PopupNames.ParentPopup.ToString());
        }
        if (button.name == "SaveGameButton")
        {
            closePopup = false;
        GameStatus.saveLoadCloudOperation = Operation.Save;
            ClosePopup(true);
        }
        if (button.name == "LoadGameButton")
        {
            closePopup = false;
        GameStatus.saveLoadCloudOperation = Operation.Load;
            ClosePopup(true);
        }
        if (button.name == "LoginButton")
        {
            Singleton<GameManager>.Instance.FbFunctions.CallFBLogin(LoginComplete, LoginFailed);
        }
    }
    void LoginComplete()
    {
    }
    void LoginFailed()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Runs after the base cleanup. When a Save or Load click has cleared the flag, the
        // follow-up popup is attached to whichever interface is current at this point.
        if (!closePopup)
            AssetsLoader.Load(PopupNames.SaveLoadCloudPopup.ToString(), AssetsLoader.GetCurrentInterface().GetComponent<GenericInterfaceController>());
    }
}
