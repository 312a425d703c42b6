/*
 * Wraps a UI Slider holding one engine's acceleration value. Initialize caches the slider once and
 * sets its value, and GetInput or SetInput must come after it. Releasing the pointer near the
 * middle snaps the value to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AccelerationScript : MonoBehaviour, IPointerUpHandler
{
    bool initialized;
    Slider slider;

    public void Initialize(float accPercent)
    {
        if(!initialized)
        {
            slider = GetComponent<Slider>();
            initialized = true;
        }

        SetInput(accPercent);
    }

    public float GetInput()
    {
        return slider.value;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Any release strictly between -0.2 and 0.2, e.g. 0.15, snaps to exactly 0.
        if (slider.value > -0.2f && slider.value < 0.2f)
        {
            SetInput(0f);
        }
    }

    public void SetInput(float accPercent)
    {
        slider.value = accPercent;
    }

    internal void EnableInput()
    {
        slider.interactable = true;
    }

    internal void DisableInput()
    {
        // The null check lets this run before Initialize has cached the slider.
        if (slider != null)
        {
            slider.interactable = false;
        }
    }
}
