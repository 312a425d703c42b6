/*
 * Deck camera that only looks around: InitializeCamera reads the pitch limits from the camera
 * properties, and RotateCamera adds capped input to the pitch xVal and yaw yVal. It then writes
 * both as local Euler angles of rotateAroundTransform. Pitch is clamped; yaw is not.
 */
using UnityEngine;

public class ExteriorDeckCamera : GenericCameraScript
{
    /// <summary>
    /// Never read: this camera has no smooth reset. ResetCameraPosition sets resetPress once and
    /// nothing here clears it.
    /// </summary>
    private float resetSpeed = 0.5f;

    // Rotation limitations
    private float upLimit = -44;

    private float downLimit = 34;

    //Camera current rotations on X and Y
    private float xVal;
    private float yVal;

    public ExteriorDeckCamera()
    {
    }

    public override void InitializeCamera(Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties, float _boatDimmensionMare, float _boatDimmensionMica, float _backFocar, float _frontFocar)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties, _boatDimmensionMare, _boatDimmensionMica, _backFocar, _frontFocar);
        upLimit = camProperties.upLimitDeck;
        downLimit = camProperties.downLimitDeck;
    }

    public override void Follow(float velocity, float acceleration, float distance)
    {
        base.Follow(velocity, acceleration, distance);
    }

    public override void ResetCameraPosition(bool doubleTap)
    {
        base.ResetCameraPosition(doubleTap);

        // Sets the flag on any call, whether or not it was a double tap.
        if (!resetPress)
        {
            resetPress = true;
        }
    }

    public override void RotateCamera(Vector2 input, Transform target)
    {
        base.RotateCamera(input, target);
        Vector2 inputLocal = input;

        // With no input, the rotation is left as it is.
        if (inputLocal == Vector2.zero)
        {
            return;
        }

        // Caps each call's step at ±1.5 degrees of pitch and ±3 degrees of yaw.
        if (inputLocal.x > 1.5f)
        {
            inputLocal.x = 1.5f;
        }
        else
        if (inputLocal.x < -1.5f)
        {
            inputLocal.x = -1.5f;
        }

        if (inputLocal.y > 3f)
        {
            inputLocal.y = 3f;
        }
        else
        if (inputLocal.y < -3f)
        {
            inputLocal.y = -3f;
        }

        //Caps camera rotation
        xVal += inputLocal.x;
        // Yaw is inverted, so positive y input lowers yVal. It accumulates without wrapping.
        yVal += -inputLocal.y;

        if (xVal > downLimit)
            xVal = downLimit;
        else
        if (xVal < upLimit)
            xVal = upLimit;

        //Rotates camera
        rotateAroundTransform.localEulerAngles = new Vector3(xVal, yVal, 0);
    }

    protected override void ShakeCamera()
    {
        base.ShakeCamera();

        // Shake offset of up to 0.1 units.
        myCamera.transform.localPosition = originalCamPosition + Random.insideUnitSphere / 10;
    }
}
