using UnityEngine;

/// <summary>
/// Tells the boat's visual that the dropped anchor has reached the water, so it plays the splash.
/// </summary>
public class AnchorAnimationTrigger : MonoBehaviour
{
    public delegate void AnchorSplash();

    public static event AnchorSplash onAnchorSplash;

    /// <summary>
    /// Called once per drop when the anchor reaches the water (BoatEngine.DropAnchor times it).
    /// </summary>
    public static void TriggerAnchorSplash()
    {
        if (onAnchorSplash != null)
        {
            onAnchorSplash();
        }
    }
}
