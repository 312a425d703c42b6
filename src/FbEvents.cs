/*
 * Static error relay: errorMessage passes a message to every onErrorMessage subscriber and does
 * nothing when there are none.
 */
using UnityEngine;

public class FbEvents : MonoBehaviour
{
    public delegate void ErrorMessage(string message);
    public static event ErrorMessage onErrorMessage;

    public static void errorMessage(string message)
    {
        if (onErrorMessage != null)
        {
            onErrorMessage(message);
        }
    }
}
