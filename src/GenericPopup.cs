using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of every popup. The loader makes it off-screen, not interactable and with its Animator off;
/// Start shows it and it is enabled once Start has returned. Clicks on its own buttons reach
/// PerformClickActionsPopup while it is enabled, and the back key closes it.
/// </summary>
public class GenericPopup : MonoBehaviour
{
    public GenericInterfaceController parent;
    private bool popupIsEnabled;

    private GameStatusTracker gameStatus;
    protected GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            }
            return gameStatus;
        }
    }

    private AssetsLoaderManager assetsLoader;
    protected AssetsLoaderManager AssetsLoader
    {
        get
        {
            if (assetsLoader == null)
            {
                assetsLoader = Singleton<GameManager>.Instance.AssetsLoader;
            }
            return assetsLoader;
        }
    }

    private SoundLoaderManager soundLoader;
    protected SoundLoaderManager SoundLoader
    {
        get
        {
            if (soundLoader == null)
            {
                soundLoader = Singleton<GameManager>.Instance.SoundLoader;
            }
            return soundLoader;
        }
    }

    private SettingsManager settingsManager;
    protected SettingsManager SettingsManager
    {
        get
        {
            if (settingsManager == null)
            {
                settingsManager = Singleton<GameManager>.Instance.SettingsManager;
            }
            return settingsManager;
        }
    }

    public void SetParent(GenericInterfaceController parent)
    {
        this.parent = parent;
    }

    public virtual void Start()
    {
        UserInputManager.onButtonClick += ButtonClicked;
        UserInputManager.onBackButtonPressed += BackButtonPresssed;

        transform.localPosition = Vector3.zero;
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = true;
        }
        OpenPopupSound();
        // Enabled after Start has returned, so subclasses finish their own Start first.
        Invoke("EnablePopup", 0);
    }

    private void ButtonClicked(GameObject button, int id)
    {
        if (popupIsEnabled && button.transform.IsChildOf(transform))
        {
            PerformClickActionsPopup(button, id);
        }
    }

    public virtual void PerformClickActionsPopup(GameObject button, int id)
    {
        TapButtonSound();
    }

    public virtual void TapButtonSound()
    {
        SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
    }

    public virtual void OpenPopupSound()
    {
        SoundLoader.AddFxSound(SoundNames.PopupOpen);
    }

    public virtual void EnablePopup()
    {
        popupIsEnabled = true;
        GetComponent<CanvasGroup>().interactable = true;
    }

    public virtual void DisablePopup()
    {
        popupIsEnabled = false;
        GetComponent<CanvasGroup>().interactable = false;
    }

    /// <summary>
    /// The popup hides first; then the action runs while the popup still exists. Only a close that
    /// enables the interface reports the close, before the popup is destroyed.
    /// </summary>
    public virtual void ClosePopup(bool _enableInterface = true, UnityAction actionWhenPopupCLoses = null)
    {
        DisablePopup();
        StartCoroutine(HideAndClose(_enableInterface, actionWhenPopupCLoses));
    }

    private bool isHidden;
    private IEnumerator HideAndClose(bool enableInterface, UnityAction actionWhenPopupCLoses)
    {
        // Hiding takes a frame; a close asked for from inside the first one's action goes on at once.
        if (!isHidden)
        {
            yield return null;
            isHidden = true;
        }
        if (actionWhenPopupCLoses != null)
        {
            actionWhenPopupCLoses();
        }
        if (enableInterface)
        {
            AssetsLoaderManager.TriggerPopupWasClosedEvent(gameObject.name);
        }
        DestroyPopup();
    }

    public virtual void DestroyPopup()
    {
        Destroy(gameObject);
    }

    public virtual void BackButtonPresssed()
    {
        if (popupIsEnabled)
        {
            ClosePopup();
        }
    }

    public virtual void OnDestroy()
    {
        UserInputManager.onButtonClick -= ButtonClicked;
        UserInputManager.onBackButtonPressed -= BackButtonPresssed;
    }
}
