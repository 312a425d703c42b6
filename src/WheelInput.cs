/*
 * Steers with an on-screen wheel. Pressing the object named "SteeringWheel" starts tracking that
 * pointer. On each GetUserInput call, the change in the pointer's angle around the wheel centre,
 * in screen space, is added to a rotation clamped to ±360 degrees. That rotation turns the wheel
 * graphic and gives turn = rotation / 360. After release, the rotation springs back toward zero at
 * 300 degrees per second.
 */
using UnityEngine;

public class WheelInput : GenericInput
{
    private float maxSteerWheelRotation = 360;
    public GameObject wheelGraphic;
    private Vector2 centerOfWheel;
    private bool wheelPressed;
    private bool isFirstTouch;
    private float deltaAngle;
    private Vector2 initialPosition;
    private float oldAngle;
    private Vector2 actualTouch;
    private float actualAngle;
    private bool accelerate;

    private int touchId = -1;
    private float wheelReverseSpeed = 300;
    private float currentSteerWheelRotation;
    private bool accelerationIsPressed;
    private Vector3 oldWheel;

    public WheelInput() { }

    public override void InitializeInput(AccelerationScript mainEngineScript, AccelerationScript frontEngineScript, AccelerationScript backEngineScript, bool lights, float _tiltSensitivity, float acc = 0, float frontAcc = 0, float backAcc = 0)
    {
        // Both objects are looked up by name, so the wheel and the "CanvasCamera" camera must
        // exist when input starts.
        wheelGraphic = GameObject.Find("SteeringWheel");
        centerOfWheel = GeneralFunctions.WorldToScreen(wheelGraphic.transform.position, GameObject.Find("CanvasCamera").GetComponent<Camera>());

        base.InitializeInput(mainEngineScript, frontEngineScript, backEngineScript, lights, _tiltSensitivity, acc, frontAcc, backAcc);
    }

    protected override void Released(GameObject button, int id)
    {
        base.Released(button, id);
        if (button.name == "SteeringWheel")
        {
            usedFingers.Remove(id);
            wheelPressed = false;
        }
    }

    protected override void Pressed(GameObject button, int id)
    {
        // A new press sets isFirstTouch, so the next sample only sets the reference angle and adds
        // no rotation.
        base.Pressed(button, id);
        if (button.name == "SteeringWheel")
        {
            usedFingers.Add(id);
            isFirstTouch = true;
            wheelPressed = true;
            touchId = id;
        }
    }

    public override InputProperties GetUserInput()
    {
        if (initialized)
        { 

            // The screen centre is recomputed only when the wheel graphic has moved, which avoids
            // a camera lookup on every call.
            if (oldWheel != wheelGraphic.transform.position)
            {
                centerOfWheel = GeneralFunctions.WorldToScreen(wheelGraphic.transform.position, GameObject.Find("CanvasCamera").GetComponent<Camera>());
                oldWheel = wheelGraphic.transform.position;
            }

            if (!wheelPressed)
                RotateWheel();
            else
            {
                // An id of -1 means the press came from the mouse, so the mouse position is used.
                if (touchId == -1)
                    WheelPressed(Input.mousePosition);
                else
                {
                    // If the tracked finger is no longer among the touches, the rotation is left
                    // unchanged for this call.
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.GetTouch(i).fingerId == touchId)
                            WheelPressed(Input.GetTouch(i).position);
                    }
                }
            }
            inputProperties.turn = CalculateSteerWheel();
            
        }
        return base.GetUserInput();
    }

    private void RotateWheel()
    {
        // At 300 degrees per second, a full 360 degree turn takes 1.2 seconds to return to centre.
        currentSteerWheelRotation = Mathf.MoveTowards(currentSteerWheelRotation, 0, wheelReverseSpeed * Time.deltaTime);

        if (wheelGraphic != null)
        {
            wheelGraphic.transform.localEulerAngles = new Vector3(0, 0, -currentSteerWheelRotation);
        }
    }

    private void WheelPressed(Vector2 position)
    {

        if (isFirstTouch)
        {
            initialPosition = position;
            isFirstTouch = false;
            // The angle of the vector from touch to centre. Only differences between these angles
            // are used, so the reference direction does not matter.
            oldAngle = Mathf.Atan2(centerOfWheel.y - initialPosition.y, centerOfWheel.x - initialPosition.x) * Mathf.Rad2Deg;
        }

        actualTouch = position;
        actualAngle = Mathf.Atan2(centerOfWheel.y - actualTouch.y, centerOfWheel.x - actualTouch.x) * Mathf.Rad2Deg;
        // DeltaAngle wraps to [-180,180]. With oldAngle 170 and actualAngle -170, crossing the
        // seam gives -20 rather than 340, so the wheel does not jump.
        deltaAngle = Mathf.DeltaAngle(actualAngle, oldAngle);
        currentSteerWheelRotation += deltaAngle;
        if (currentSteerWheelRotation > maxSteerWheelRotation)
        {
            currentSteerWheelRotation = maxSteerWheelRotation;
            deltaAngle = 0;
        }
        if (currentSteerWheelRotation < -maxSteerWheelRotation)
        {
            currentSteerWheelRotation = -maxSteerWheelRotation;
            deltaAngle = 0;
        }

        // The z angle is negated so the graphic turns the opposite way to the sign of the stored
        // rotation.
        wheelGraphic.transform.localEulerAngles = new Vector3(0, 0, -currentSteerWheelRotation);

        // Updated even when clamped, so after hitting the limit, turning back unwinds at once
        // instead of first retracing the overshoot.
        oldAngle = actualAngle;
    }

    private float CalculateSteerWheel()
    {
        // For example, 180 degrees gives 0.5 and -360 gives -1.
        return currentSteerWheelRotation / maxSteerWheelRotation;
    }


}
