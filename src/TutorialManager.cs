/*
 * Shows hand-pointer tutorials over named UI objects. A fixed table maps each TutorialTypes value
 * to a target object name, a hand direction and whether it may currently be shown.
 * LoadInterfaceTutorial finds the named object and builds an overlay on PopupCanvas holding the
 * tutorial's instructions prefab, optionally a copy of the object, and a hand. It also sets the
 * time scale. Raising the static onInterfaceTutorialDone event through
 * TriggerInterfaceTutorialDone destroys the overlay and restores time scale 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public delegate void AnimationHandDone();
    /// <summary>
    /// Static, so any code can end the current tutorial without a reference to the manager.
    /// </summary>
    public static event AnimationHandDone onInterfaceTutorialDone;

    /// <summary>
    /// One table entry per tutorial type; canBeActivated gates whether it may be shown. The table
    /// is an instance field, so edits through ChangeGameobject or ActivateTutorial apply to this
    /// component only. The four Remember entries start disabled and stay hidden until
    /// ActivateTutorial enables them.
    /// </summary>
    class InterfaceTutorial
    {
        public TutorialTypes id;
        public string gameObjectName;
        public bool canBeActivated;
        public HandDirection mirror;
        public bool oneTime;
        public bool hasSeen;

        public InterfaceTutorial(TutorialTypes _id, string _gameObjectName, HandDirection _mirror, bool _oneTime = true, bool _activated = true)
        {
            id = _id;
            gameObjectName = _gameObjectName;
            canBeActivated = _activated;
            mirror = _mirror;
            oneTime = _oneTime;
            hasSeen = false;
        }

        public void ChangeObject(string _gameObjectName)
        {
            gameObjectName = _gameObjectName;
        }
    }

    GameStatusTracker gameStatus;

    GameObject handAnimation;
    GameObject interfaceAnimation;

    bool tutorialIsActive;

    //All interface Tutorials
    InterfaceTutorial[] interfaceTutorial = new InterfaceTutorial[]
    {
        new InterfaceTutorial(TutorialTypes.TutorialAccPedalPopup, "Accelerate", HandDirection.Right),
        new InterfaceTutorial(TutorialTypes.TutorialShiftGearPopup, "ShiftUp", HandDirection.Bottom),
        new InterfaceTutorial(TutorialTypes.TutorialForceShiftGearPopup, "ShiftUp", HandDirection.Bottom, false),
        new InterfaceTutorial(TutorialTypes.TutorialBuyCarsPopup, "BuyCars", HandDirection.Bottom),
        new InterfaceTutorial(TutorialTypes.TutorialRaceFirstTime, "Play", HandDirection.Bottom),
        new InterfaceTutorial(TutorialTypes.TutorialUpgradePopup, "Upgrades", HandDirection.Bottom),
        new InterfaceTutorial(TutorialTypes.TutorialUpgradeNitroPopup, "Nitro", HandDirection.Bottom),
        new InterfaceTutorial(TutorialTypes.TutorialBuyNitroFirstUpgradePopup, "BuyButton", HandDirection.Left),
        new InterfaceTutorial(TutorialTypes.TutorialBuyNitroSecondUpgradePopup, "BuyUpgradeButton", HandDirection.Right),
        new InterfaceTutorial(TutorialTypes.TutorialRaceSecondTime, "Play", HandDirection.Bottom),
        new InterfaceTutorial(TutorialTypes.TutorialSelectFirstRaceMap, "Championship_1", HandDirection.Right),
        new InterfaceTutorial(TutorialTypes.TutorialSelectSecondRaceMap, "Championship_1", HandDirection.Right),
        new InterfaceTutorial(TutorialTypes.TutorialOpenCrateOnTime, "Slot_1", HandDirection.Left),
        new InterfaceTutorial(TutorialTypes.TutorialOpenCrateOnTimePopup, "OpenButton", HandDirection.Right),
        new InterfaceTutorial(TutorialTypes.TutorialDailyRewardPopup, "DailyRewardButton", HandDirection.Right),
        new InterfaceTutorial(TutorialTypes.TutorialClaimDailyRewardPopup, "Day_1", HandDirection.Left),
        new InterfaceTutorial(TutorialTypes.TutorialOpenUltimateCrateOnCoins, "OpenNowButton", HandDirection.Right),
        new InterfaceTutorial(TutorialTypes.TutorialRememberToOpenBoxFirstPopup, "Slot_1", HandDirection.Left, true, false),
        new InterfaceTutorial(TutorialTypes.TutorialRememberToOpenBoxSecondPopup, "Slot_1", HandDirection.Left, true, false),
        new InterfaceTutorial(TutorialTypes.TutorialRememberToOpenBoxOnTimeFirstPopup, "OpenButton", HandDirection.Right, true, false),
        new InterfaceTutorial(TutorialTypes.TutorialRememberToOpenBoxOnTimeSecondPopup, "OpenButton", HandDirection.Right, true, false),
    };

    /// <summary>
    /// With no subscribers this does nothing.
    /// </summary>
    public static void TriggerInterfaceTutorialDone()
    {
        if (onInterfaceTutorialDone != null)
        {
            onInterfaceTutorialDone();
        }
    }

    /// <summary>
    /// Looked up from the GameManager singleton on first use and cached after that.
    /// </summary>
    GameStatusTracker GameStatus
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

	/// <summary>
	/// Changes the stored target name of every entry with this type; a type not in the table
	/// changes nothing.
	/// </summary>
	public void ChangeGameobject(TutorialTypes tutorial, string name)
    {
        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == tutorial)
            {
                interfaceTutorial[i].ChangeObject(name);
            }
        }
    }

    public void ShowInterfaceTutorial(TutorialTypes tutType, bool showBg = true, float timeScale = 1)
    {
        // Types missing from the table or not enabled return here.
        if (!TutorialCanBeActivated(tutType))
        {
            return;
        }

        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == tutType)
            {
            }
        }
    }

    /// <summary>
    /// The caller supplies the object name and hand direction directly; the table is checked only
    /// for canBeActivated. TutorialOpenUltimateCratePopup has no table entry, so it skips that
    /// check, which would otherwise always refuse it.
    /// </summary>
    public void LoadInterfaceTutorial(TutorialTypes id, string name, HandDirection mirror, bool showBg, float timeScale)
    {
        if (!TutorialCanBeActivated(id) && id != TutorialTypes.TutorialOpenUltimateCratePopup)
        {
            return;
        }

        // If no object has this name, no overlay is built, no handler is hooked and the time
        // scale is left as it is, so nothing happens.
        GameObject interfaceObj = GameObject.Find(name);
        if (interfaceObj)
        {
            // The time scale stays in force until DestroyInterfaceAnimation puts it back to 1.
            Time.timeScale = timeScale;

            // Overlay root, named after the tutorial type and parented to PopupCanvas. Every other
            // piece is its child, so destroying it removes them all together.
            interfaceAnimation = Instantiate(Resources.Load<GameObject>("Loading/TutorialBg"));
            interfaceAnimation.name = id.ToString();
            interfaceAnimation.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);

            // The prefab path is built from the type name, e.g.
            // Popups/Tutorials/TutorialAccPedalPopup.
            GameObject instructions = Instantiate(Resources.Load("Popups/Tutorials/" + id.ToString())) as GameObject;
            instructions.name = id.ToString();
            instructions.transform.SetParent(interfaceAnimation.transform, false);
            instructions.GetComponent<Animator>().enabled = false;

            GameObject animationObject;

            // With showBg the target is copied into the overlay at the same world position so it
            // shows above the background. Without it, the real object only serves to place the
            // hand.
            if (showBg)
            {
                animationObject = Instantiate(interfaceObj);
                animationObject.name = name;
                animationObject.transform.SetParent(interfaceAnimation.transform, false);
                animationObject.transform.position = interfaceObj.transform.position;
            }
            else
            {
                animationObject = interfaceObj;
            }

            GameObject hand = Instantiate(Resources.Load("Loading/TutorialHand")) as GameObject;
            hand.transform.SetParent(interfaceAnimation.transform, false);

            hand.transform.position = animationObject.transform.position;
            // A negative scale mirrors the hand: Bottom flips it vertically and Left flips it
            // horizontally. Right keeps the normal orientation, and any other direction keeps the
            // prefab's own scale.
            if (mirror == HandDirection.Bottom)
            {
                hand.transform.localScale = new Vector3(1, -1, 1);
            }
            if (mirror == HandDirection.Left)
            {
                hand.transform.localScale = new Vector3(-1, 1, 1);
            }
            if (mirror == HandDirection.Right)
            {
                hand.transform.localScale = new Vector3(1, 1, 1);
            }

            // Subscribed once per load. interfaceAnimation holds only the latest overlay, so
            // loading again before the event fires leaves it tracking the newest one.
            onInterfaceTutorialDone += DestroyInterfaceAnimation;
            if (!showBg)
            {
                // Without a background the overlay image is hidden, leaving only the instructions
                // and the hand over the live UI.
                interfaceAnimation.GetComponent<Image>().enabled = false;  
            }
        }
    }

    /// <summary>
    /// Restores normal time, destroys the tracked overlay and unsubscribes itself, so the event has
    /// no effect here until another tutorial is loaded.
    /// </summary>
    private void DestroyInterfaceAnimation()
    {
        Time.timeScale = 1;
        Destroy(interfaceAnimation);
        onInterfaceTutorialDone -= DestroyInterfaceAnimation;
    }

    /// <summary>
    /// Enables every entry with this type; unknown types are ignored.
    /// </summary>
    public void ActivateTutorial(TutorialTypes id)
    {
        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == id)
            {
                interfaceTutorial[i].canBeActivated = true;
            }
        }
    }

    /// <summary>
    /// Returns canBeActivated of the first entry with this type, or false if there is none.
    /// </summary>
    public bool TutorialIsActive(TutorialTypes id)
    {
        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if(interfaceTutorial[i].id == id)
            {
                return interfaceTutorial[i].canBeActivated;
            }
        }

        return false;
    }

    /// <summary>
    /// True if any entry with this type is enabled. While each type appears once in the table, this
    /// matches TutorialIsActive.
    /// </summary>
    bool TutorialCanBeActivated(TutorialTypes id)
    {
        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == id)
            {
                if(interfaceTutorial[i].canBeActivated)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
