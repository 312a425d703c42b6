using System.Collections;
using UnityEngine;

/// <summary>
/// Covers the screen while the loader swaps interfaces or scenes. The first half ends on a later
/// frame, never inside the call, so callers may subscribe right after starting it; the second half
/// uncovers and reports at once.
/// </summary>
public class LoadingAnimationManager : MonoBehaviour
{
    public static event PositiveTransitionDone onPositiveTransitionDone;
    public static event NegativeTransitionDone onNegativeTransitionDone;

    public void StartInterfaceTransition(GameObject currentInterface, InterfaceLoadingType interfaceLoadingType)
    {
        StartCoroutine(CoverScreen());
    }

    private IEnumerator CoverScreen()
    {
        yield return null;
        if (onPositiveTransitionDone != null)
        {
            onPositiveTransitionDone();
        }
    }

    public void ContinueInterfaceTransition()
    {
        if (onNegativeTransitionDone != null)
        {
            onNegativeTransitionDone();
        }
    }
}
