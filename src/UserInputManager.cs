/*
 * A static event hub. Any code can raise button down, up or click with a GameObject and id, and
 * subscribers listen on the static events. Escape raises the back-button event from this
 * component's Update, so that one needs an active instance in the scene.
 */
using UnityEngine;

public class UserInputManager : MonoBehaviour
{
    public delegate void ButtonDown(GameObject button,int id);
    public static event ButtonDown onButtonDown;

    public static void TriggerButtonDownEvent(GameObject button, int id)
    {
        // The null check makes raising an event with no subscribers a no-op.
        if (onButtonDown != null)
            onButtonDown(button, id);
    }

    public delegate void ButtonUp(GameObject button, int id);
    public static event ButtonUp onButtonUp;

    public static void TriggerButtonUpEvent(GameObject button, int id)
    {
        if (onButtonUp != null)
            onButtonUp(button, id);
    }

    public delegate void ButtonClick(GameObject button, int id);
    public static event ButtonClick onButtonClick;

    public static void TriggerButtonClickEvent(GameObject button, int id)
    {
        if (onButtonClick != null)
            onButtonClick(button, id);
    }

    public delegate void BackButtonPressed();
    public static event BackButtonPressed onBackButtonPressed;

    public void TriggerBackButtonPressedEvent()
    {
        if (onBackButtonPressed != null)
            onBackButtonPressed();
    }

    private void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding Escape fires once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TriggerBackButtonPressedEvent();
        }
    }
}
