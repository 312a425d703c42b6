/*
 * Stationary camera that adds only a shake, offsetting the camera up to one unit while shaking.
 */
using UnityEngine;

public class ExteriorFixedCamera : GenericCameraScript
{
    public ExteriorFixedCamera()
    {
    }

    protected override void ShakeCamera()
    {
        base.ShakeCamera();

        myCamera.transform.localPosition = originalCamPosition + Random.insideUnitSphere;
    }
}
