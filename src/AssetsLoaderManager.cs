/*
 * Drives screen changes and popups under two canvases that it finds by name. A scene or interface
 * Load subscribes a handler to LoadingAnimationManager's positive-transition event and then starts
 * the transition. When that event fires, the handler destroys the current interface and popup,
 * then either loads the scene or builds the new interface, and raises MiddleTransitionReached.
 * Callers then call ContinueInterfaceTransition or ContinueLevelTransition to play the reverse
 * transition, which ends with InterfaceWasLoaded. The open popup and a history of earlier popup
 * names are static, so every instance shares them; the history is what lets a popup return to its
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class AssetsLoaderManager : Singleton<AssetsLoaderManager> {
    private Transform interfaceCanvas;
    private Transform popupCanvas;
    private LoadingAnimationManager loadingAnimation;
    
    /// <summary>
    /// Static and shared. It is cleared by TriggerPopupWasClosedEvent and whenever an interface or
    /// scene load begins.
    /// </summary>
    private static GameObject currentPopup;
    
    private GameObject currentInterface;

    public static event MiddleTransitionReached onMiddleTransitionReached;
    public delegate void MiddleTransitionReached();
    public static void TriggerMiddleTransitionReachedEvent() {
        // if the event has subscribers, fire the event to notify it
        if(onMiddleTransitionReached != null) {
            onMiddleTransitionReached();
        }
    }

    public static event InterfaceWasLoaded onInterfaceWasLoaded;
    public delegate void InterfaceWasLoaded();
    public static void TriggerInterfaceWasLoadedEvent() {
        // if the event has subscribers, fire the event to notify it
        if(onInterfaceWasLoaded != null) {
            onInterfaceWasLoaded();
        }
    }

    public static event PopupWasClosed onPopupWasClosed;
    public delegate void PopupWasClosed(string name);
    public static void TriggerPopupWasClosedEvent(string name) {
        // A closed popup leaves nothing current and wipes the back history, so the next Load
        // without a parent instantiates a fresh popup instead of closing one first.
        currentPopup = null;
        previosPopup = new List<string>();
        // if the event has subscribers, fire the event to notify it
        if(onPopupWasClosed != null) {
            onPopupWasClosed(name);
        }
    }

    public static event PopupWasOpened onPopupWasOpened;
    public delegate void PopupWasOpened(string name);
    public static void TriggerPopupWasOpenedEvent(string name) {
        // if the event has subscribers, fire the event to notify it
        if(onPopupWasOpened != null) {
            onPopupWasOpened(name);
        }
    }

    /// <summary>
    /// The transform is found once and then cached. This needs a GameObject named InterfaceCanvas
    /// in the scene. After a scene change the old object compares equal to null under Unity's
    /// overloaded ==, so the lookup runs again.
    /// </summary>
    private Transform InterfaceCanvas {
        get {
            if(interfaceCanvas == null) {
                interfaceCanvas = GameObject.Find("InterfaceCanvas").transform;
            }
            return interfaceCanvas;
        }
    }

    private Transform PopupCanvas {
        get {
            if(popupCanvas == null) {
                popupCanvas = GameObject.Find("PopupCanvas").transform;
            }
            return popupCanvas;
        }
    }

    /// <summary>
    /// Added to this GameObject on first use and then reused for every later transition.
    /// </summary>
    private LoadingAnimationManager LoadingAnimation {
        get {
            if(loadingAnimation == null) {
                loadingAnimation = this.gameObject.AddComponent<LoadingAnimationManager>();
            }
            return loadingAnimation;
        }
    }

    /// <summary>
    /// Handed from Load to the callbacks that run later, once the transition or the scene load
    /// reports back.
    /// </summary>
    private string sceneToLoad;
    private string interfaceToLoad;
    private bool loadInterfaceInNewScene;
    private bool usePhoton;
    /// <summary>
    /// Scene loads pass null as the outgoing interface, while interface loads pass currentInterface
    /// to the transition. A LoadingType other than these two does nothing except store usePhoton.
    /// </summary>
    public void Load(string whatToLoad, LoadingType type, InterfaceLoadingType interfaceLoadingType = InterfaceLoadingType.UseLoadingScreen, bool usePhoton = false) {
        this.usePhoton = usePhoton;
        switch(type) {
            case LoadingType.Scene: {
                    // The handler is subscribed before the transition starts so the event can't be
                    // missed. Each handler unsubscribes itself, so it runs once per Load.
                    LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingLevelProcess;
                    sceneToLoad = whatToLoad;
                    LoadingAnimation.StartInterfaceTransition(null, interfaceLoadingType);
                }
                break;
            case LoadingType.Interface: {
                    LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingInterfaceProcess;
                    interfaceToLoad = whatToLoad;
                    LoadingAnimation.StartInterfaceTransition(currentInterface, interfaceLoadingType);
                }
                break;
        }
    }
    public void Load(string sceneName, string interfaceName, InterfaceLoadingType interfaceLoadingType = InterfaceLoadingType.UseLoadingScreen, bool usePhoton = false) {
        this.usePhoton = usePhoton;
        sceneToLoad = sceneName;
        interfaceToLoad = interfaceName;
        // This flag makes OnLevelFinishedLoading build interfaceName right after the scene loads,
        // instead of stopping at the middle of the transition.
        loadInterfaceInNewScene = true;
        LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingLevelProcess;
        LoadingAnimation.StartInterfaceTransition(null, interfaceLoadingType);
    }

    /// <summary>
    /// There are three cases. With a parent, a new popup opens on top and the parent is told about
    /// it. With no parent but an open popup, the open one is closed and LoadPopup opens the next.
    /// Otherwise a fresh popup is created.
    /// </summary>
    public void Load(string popupName, GenericInterfaceController parent = null) {
        if(parent) {
            currentPopup = Instantiate(Resources.Load("Popups/" + popupName)) as GameObject;
            currentPopup.name = popupName.ToString();
            currentPopup.transform.SetParent(PopupCanvas, false);
            currentPopup.GetComponent<Animator>().enabled = false;
            // Each new popup starts at local y 5000, with its Animator disabled and its
            // CanvasGroup not interactable. Nothing in this class undoes these settings.
            currentPopup.transform.localPosition = new Vector3(0, 5000, 0);
            currentPopup.transform.localRotation = Quaternion.identity;
            currentPopup.GetComponent<CanvasGroup>().interactable = false;
            currentPopup.GetComponent<GenericPopup>().SetParent(parent);
            parent.PopupIsActive(currentPopup.GetComponent<GenericPopup>());
        } else if (currentPopup != null) {
            // The ParentPopup name acts as a back request: it pops the last recorded name. If the
            // history is empty, popupName stays "ParentPopup" and LoadPopup tries to load a popup
            // by that name.
            if(popupName == PopupNames.ParentPopup.ToString()) {
                if(previosPopup.Count > 0) {
                    popupName = previosPopup[previosPopup.Count - 1];
                    previosPopup.Remove(popupName);                   
                }
              
            } else {
                // Any other name pushes the current popup's name unless it is already recorded, so
                // the history has no duplicates. For example, with A open, Load("B") records [A];
                // then Load(ParentPopup) from B reopens A and leaves [].
                bool found = false;
                for(int i = 0; i < previosPopup.Count; i++) {
                    if(previosPopup[i] == currentPopup.name) {
                        found = true;
                        break;
                    }
                }

                if(!found) {
                    previosPopup.Add(currentPopup.name);
                }
            }

            // The closing popup is kept in a local so the delegate still refers to it after
            // currentPopup is replaced. The return means the opened event is raised by LoadPopup,
            // not here.
            GameObject prevPopup = currentPopup;
            prevPopup.GetComponent<GenericPopup>().ClosePopup(false, delegate { LoadPopup(popupName, prevPopup); });
            return;
        } else {
            currentPopup = Instantiate(Resources.Load("Popups/" + popupName)) as GameObject;
            currentPopup.transform.SetParent(PopupCanvas, false);
            currentPopup.GetComponent<Animator>().enabled = false;
            currentPopup.transform.localPosition = new Vector3(0, 5000, 0);
            currentPopup.transform.localRotation = Quaternion.identity;
            currentPopup.name = popupName.ToString();
            currentPopup.GetComponent<CanvasGroup>().interactable = false;
        }
        // With a close pending, LoadPopup raises the event once the new popup exists.
        TriggerPopupWasOpenedEvent(currentPopup.name);
    }

    public GameObject CurrentPopUp() {
        return currentPopup;
    }

    public GameObject GetCurrentInterface() {
        return currentInterface;
    }

    public void SetCurrentInterface(GameObject newInterface) {
        currentInterface = newInterface;
    }

    private static List<string> previosPopup = new List<string>();
    private void RemoveParentPopup(string name) {
        previosPopup.Remove(name);
    }

    /// <summary>
    /// The new popup inherits the closed popup's parent. If any step throws, for instance
    /// Instantiate on the null that Resources.Load returns for a missing path, the catch closes the
    /// previous popup with true instead.
    /// </summary>
    private void LoadPopup(string popupName, GameObject prevPopup) {
        try {
            currentPopup = Instantiate(Resources.Load("Popups/" + popupName)) as GameObject;
            currentPopup.name = popupName.ToString();
            currentPopup.transform.SetParent(PopupCanvas, false);
            currentPopup.GetComponent<Animator>().enabled = false;
            currentPopup.transform.localPosition = new Vector3(0, 5000, 0);
            currentPopup.transform.localRotation = Quaternion.identity;
            currentPopup.GetComponent<GenericPopup>().SetParent(prevPopup.GetComponent<GenericPopup>().parent);
            currentPopup.GetComponent<CanvasGroup>().interactable = false;
            TriggerPopupWasOpenedEvent(currentPopup.name);
        } catch {
            Debug.Log(popupName + " is not a parent popup -> Close Popup and eneble interface");
            prevPopup.GetComponent<GenericPopup>().ClosePopup(true);
        }
    }

    private void BeginLoadingInterfaceProcess() {
        // The handler unsubscribes itself first, so a later positive transition won't rebuild the
        // interface again.
        LoadingAnimationManager.onPositiveTransitionDone -= BeginLoadingInterfaceProcess;
        Destroy(currentInterface);
        Destroy(currentPopup);
        previosPopup = new List<string>();
        currentPopup = null;
        // Because SetParent is called with worldPositionStays false, the (0, 10000, 0) given here
        // becomes the interface's local position under the canvas. SetSiblingIndex(0) then puts it
        // first among the canvas children.
        currentInterface = Instantiate(Resources.Load("Interfaces/" + interfaceToLoad), new Vector3(0, 10000, 0), Quaternion.identity) as GameObject;
        currentInterface.transform.SetParent(InterfaceCanvas, false);
        currentInterface.name = interfaceToLoad;
        currentInterface.transform.SetSiblingIndex(0);
        currentInterface.GetComponent<CanvasGroup>().interactable = false;
        TriggerMiddleTransitionReachedEvent();
    }

    public void ContinueInterfaceTransition() {
        // LoadingInterfaceComplete is subscribed before the reverse transition starts so its end
        // is caught.
        LoadingAnimationManager.onNegativeTransitionDone += LoadingInterfaceComplete;
        LoadingAnimation.ContinueInterfaceTransition();
    }

    /// <summary>
    /// A one-shot flag: the next completion skips the "Show" trigger and resets the flag. It is
    /// only checked when the interface has an Animator, so without one it stays set.
    /// </summary>
    public static bool stopAnimation = false;
    private void LoadingInterfaceComplete() {
        LoadingAnimationManager.onNegativeTransitionDone -= LoadingInterfaceComplete;
        // This runs after the old interface was destroyed, so its assets can be released.
        Resources.UnloadUnusedAssets();
        Animator anim = currentInterface.GetComponent<Animator>();
        if(anim != null) {
            if(stopAnimation) {
                stopAnimation = false;
                TriggerLoadingComplete();
            } else {
                anim.SetTrigger("Show");
                // The handler ignores other states and unsubscribes only once a state named
                // ShowInterfaceAnimation finishes.
                AnimatorManager.onDoneAnimation += InterfaceAnimationComplete;
            }
        } else {
            TriggerLoadingComplete();
        }
    }
    private void InterfaceAnimationComplete(AnimatorStateInfo stateinfo) {
        if(stateinfo.IsName("ShowInterfaceAnimation")) {
            AnimatorManager.onDoneAnimation -= InterfaceAnimationComplete;
            TriggerLoadingComplete();
        }
    }
    private void TriggerLoadingComplete() {
        TriggerInterfaceWasLoadedEvent();
    }

    private void BeginLoadingLevelProcess() {
        Destroy(currentPopup);
        Destroy(currentInterface);
        previosPopup = new List<string>();
        currentPopup = null;
        // sceneLoaded is subscribed before LoadScene so the callback is registered before the load
        // is requested.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
        SceneManager.LoadScene(sceneToLoad);
        LoadingAnimationManager.onPositiveTransitionDone -= BeginLoadingLevelProcess;
    }

    /// <summary>
    /// The handler unsubscribes itself. It either builds the queued interface at once or raises the
    /// middle event and waits for the caller to continue.
    /// </summary>
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode) {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
        if(loadInterfaceInNewScene) {
            ContinueLevelTransition();
        } else {
            TriggerMiddleTransitionReachedEvent();
        }
    }

    /// <summary>
    /// With an interface queued, this clears the flag and builds it, which raises
    /// MiddleTransitionReached again. Otherwise it plays the reverse transition directly, without
    /// subscribing LoadingInterfaceComplete, so this path raises no InterfaceWasLoaded here.
    /// </summary>
    public void ContinueLevelTransition() {
        if(loadInterfaceInNewScene) {
            loadInterfaceInNewScene = false;
            BeginLoadingInterfaceProcess();
        } else {
            LoadingAnimation.ContinueInterfaceTransition();
        }
    }
}
