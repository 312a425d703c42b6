/*
 * Steers from the device's sideways tilt: accelerometer x is divided by maxXTilt, scaled by the
 * sensitivity passed at initialisation, and clamped to [-1,1] as the turn value before the base
 * class finishes the input. Button presses and releases defer to the base class. UpdateTilt also
 * keeps the given origin.
 */
using UnityEngine;

public class TiltInput : GenericInput
{
    private float maxXTilt = 0.25f;
    public float origin = -0.6f;
    private float tiltSensitivity = 1f;

    public TiltInput() { }

    public override void InitializeInput(AccelerationScript mainEngineScript, AccelerationScript frontEngineScript, AccelerationScript backEngineScript, bool lights, float _tiltSensitivity, float acc = 0, float frontAcc = 0, float backAcc = 0)
    {
        base.InitializeInput(mainEngineScript, frontEngineScript, backEngineScript, lights, _tiltSensitivity, acc, frontAcc, backAcc);
        // Stored after the base call, so the sensitivity given here replaces the default of 1.
        tiltSensitivity = _tiltSensitivity;
    }

    public override void UpdateTilt(float origin)
    {
        base.UpdateTilt(origin);
        this.origin = origin;
    }

    protected override void Released(GameObject button, int id)
    {
        base.Released(button, id);
    }

    protected override void Pressed(GameObject button, int id)
    {
        base.Pressed(button, id);
    }

    public override InputProperties GetUserInput()
    {
        if (initialized)
        { 
            // With sensitivity 1, x = 0.1 gives 0.4 and x = 0.3 gives 1.2, which is clamped to 1;
            // sensitivity 2 reaches full lock at x = 0.125.
            inputProperties.turn = Input.acceleration.x / maxXTilt;
            inputProperties.turn *= tiltSensitivity;

            if (inputProperties.turn < -1)
                inputProperties.turn = -1;
            if (inputProperties.turn > 1)
                inputProperties.turn = 1;
        }
        return base.GetUserInput();
    }
}
