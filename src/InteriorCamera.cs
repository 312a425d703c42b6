/*
 * Cockpit free-look camera: InitializeCamera reads four angle limits from the camera properties.
 * RotateCamera adds capped input to the pitch and yaw, clamps both, and writes them to
 * rotateAroundTransform. A double tap starts a coroutine that turns the rig back to identity in
 * about resetSpeed seconds. While resetPress is set, RotateCamera returns early and leaves the
 * rotation to the coroutine.
 */
using UnityEngine;
using System.Collections;

public class InteriorCamera : GenericCameraScript
{
    private float resetSpeed = 0.5f;

    // Rotation limitations
    private float upLimit = -44;

    private float downLimit = 34;
    private float leftLimit = -45;
    private float rightLimit = 28;

    //Camera current rotations on X and Y
    private float xVal;

    private float yVal;

    public InteriorCamera()
    {
    }

    #region FOR OVERRIDE FUNCTIONS

    public override void InitializeCamera(Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties, float _boatDimmensionMare, float _boatDimmensionMica, float _backFocar, float _frontFocar)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties, _boatDimmensionMare, _boatDimmensionMica, _backFocar, _frontFocar);
        upLimit = camProperties.upLimit;
        downLimit = camProperties.downLimit;
        leftLimit = camProperties.leftLimit;
        rightLimit = camProperties.rightLimit;

        // The first RotateCamera call writes this pitch even with zero input, so the camera starts
        // at upLimit.
        xVal = upLimit;
    }

    public override void Follow(float velocity, float acceleration, float distance)
    {
        base.Follow(velocity, acceleration, distance);
    }

    #endregion FOR OVERRIDE FUNCTIONS

    #region POOL OVERRIDE FUNCTIONS

    public override void ResetCameraPosition(bool doubleTap)
    {
        base.ResetCameraPosition(doubleTap);

        if (doubleTap)
            if (!resetPress)
            {
                resetPress = true;
                StartCoroutine(ResetCameraSmooth());
            }
    }

    // Resets camera position over time
    private IEnumerator ResetCameraSmooth()
    {
        // The starting angle is captured once, so every reset takes about resetSpeed seconds. For
        // example, 30 degrees at 0.5 s turns 60 degrees per second. If the rig is already at
        // identity, the loop is skipped.
        float maxAngle = Quaternion.Angle(Quaternion.identity, rotateAroundTransform.localRotation);
        while (rotateAroundTransform.localRotation != Quaternion.identity)
        {
            rotateAroundTransform.localRotation = Quaternion.RotateTowards(rotateAroundTransform.localRotation, Quaternion.identity, maxAngle * Time.deltaTime / resetSpeed);
            yield return null;
        }

        // Unity's quaternion inequality is approximate, so the loop can stop just short of
        // identity; this line snaps the rest.
        rotateAroundTransform.localRotation = Quaternion.identity;
        // Zeroing the accumulators matches them to the identity rotation, so the next input starts
        // from centre.
        xVal = 0;
        yVal = 0;

        resetPress = false;
    }

    // Gets player input and rotates camera accordingly
    public override void RotateCamera(Vector2 input, Transform target)
    {
        base.RotateCamera(input, target);
        Vector2 inputLocal = input;

        // Returns before writing the angles, so the coroutine's rotation is not overwritten during
        // a reset.
        if (resetPress)
        {
            inputLocal = Vector2.zero;
            return;
        }
        else
        {
            if (inputLocal != Vector2.zero)
            {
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
            }
        }

        //Caps camera rotation
        xVal += inputLocal.x;
        yVal += -inputLocal.y;

        // Pitch is kept within [upLimit, downLimit] and yaw within [leftLimit, rightLimit].
        if (xVal > downLimit)
            xVal = downLimit;
        else
        if (xVal < upLimit)
            xVal = upLimit;

        if (yVal > rightLimit)
            yVal = rightLimit;
        else
        if (yVal < leftLimit)
            yVal = leftLimit;

        //Rotates camera
        rotateAroundTransform.localEulerAngles = new Vector3(xVal, yVal, 0);
    }

    public override bool IsInteriorCamera()
    {
        return true;
    }

    #endregion POOL OVERRIDE FUNCTIONS

    #region CAMERA SHAKING

    // Camera shake
    protected override void ShakeCamera()
    {
        base.ShakeCamera();

        // Shake offset of up to 0.025 units, the smallest of these cameras.
        myCamera.transform.localPosition = originalCamPosition + Random.insideUnitSphere / 40;
    }

    #endregion CAMERA SHAKING
}
