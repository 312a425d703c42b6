using UnityEngine;

/// <summary>
/// Base of every interface. It is made off-screen and not interactable; Start brings it on screen
/// and finishes the loader's transition, and the loaded event enables it. Clicks on its own buttons
/// reach PerformClickActions while it is enabled; a popup opened over it disables it until the
/// popup closes.
/// </summary>
public class GenericInterfaceController : MonoBehaviour
{
    protected bool popUpIsActive;
    protected bool buttonsAreEnabled;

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

    /// <summary>
    /// Runs inside Instantiate, so the loaded event cannot be missed.
    /// </summary>
    public virtual void Awake()
    {
        AssetsLoaderManager.onInterfaceWasLoaded += AllWasLoaded;
        UserInputManager.onButtonClick += ButtonClicked;
        UserInputManager.onBackButtonPressed += BackButtonPresssed;
    }

    public virtual void Start()
    {
        transform.localPosition = Vector3.zero;
        AssetsLoader.ContinueInterfaceTransition();
    }

    private void ButtonClicked(GameObject button, int id)
    {
        if (buttonsAreEnabled && button.transform.IsChildOf(transform))
        {
            PerformClickActions(button, id);
        }
    }

    public virtual void PerformClickActions(GameObject button, int id)
    {
        TapButtonSound();
    }

    public virtual void TapButtonSound()
    {
        SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
    }

    /// <summary>
    /// Subscribed exactly once however many popups open over the interface.
    /// </summary>
    public void PopupIsActive(GenericPopup popup)
    {
        popUpIsActive = true;
        DisableButtons();
        AssetsLoaderManager.onPopupWasClosed -= PopupWasClosed;
        AssetsLoaderManager.onPopupWasClosed += PopupWasClosed;
    }

    public virtual void PopupWasClosed(string name)
    {
        AssetsLoaderManager.onPopupWasClosed -= PopupWasClosed;
        popUpIsActive = false;
        EnableButtons();
    }

    public virtual void AllWasLoaded()
    {
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
        if (!popUpIsActive)
        {
            EnableButtons();
        }
    }

    public virtual void EnableButtons()
    {
        buttonsAreEnabled = true;
        SetInteractable(true);
    }

    public virtual void DisableButtons()
    {
        buttonsAreEnabled = false;
        SetInteractable(false);
    }

    private void SetInteractable(bool interactable)
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.interactable = interactable;
        }
    }

    public virtual void BackButtonPresssed()
    {
    }

    public virtual void OnDestroy()
    {
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
        AssetsLoaderManager.onPopupWasClosed -= PopupWasClosed;
        UserInputManager.onButtonClick -= ButtonClicked;
        UserInputManager.onBackButtonPressed -= BackButtonPresssed;
    }
}
