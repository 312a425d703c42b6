/*
 * Sets flags from Unity collision callbacks to track whether the hook touches an object tagged
 * "Cargo" or something else, and other code polls these flags.
 */
using UnityEngine;

public class HookCraneController : MonoBehaviour
{
    #region Fields

    private bool cargoTouched;
    private bool somethingTouched;

    #endregion Fields

    #region Private Functions

    /// <summary>
    /// Function that returns if the Cargo is touched
    /// </summary>
    public bool IsCargoTouched()
    {
        // Reading a cargo contact clears the other flag, so SomethingTouched returns false after
        // this check while the cargo is touching.
        if (cargoTouched)
            somethingTouched = false;
        return cargoTouched;
    }

    /// <summary>
    /// Function that returns if the Something  is touched
    /// </summary>
    public bool SomethingTouched()
    {
        return somethingTouched;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Cargo"))
        {
            cargoTouched = true;
            somethingTouched = false;
        }
        else
        {
            somethingTouched = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        // Any exit clears somethingTouched, even when another non-cargo contact may still remain.
        somethingTouched = false;
        if (collision.collider.CompareTag("Cargo"))
        {
            cargoTouched = false;
        }
    }

    #endregion Private Functions
}
