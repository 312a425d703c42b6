/*
 * Fixed camera rig that sits to one side of its target and ahead of it, and turns to face it on
 * each Follow. When the target moves more than 30 units away, the camera jumps back to that offset
 * spot.
 */
using UnityEngine;

public class DropCamera : GenericCameraScript
{
    public override void InitializeCamera(Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties, float _boatDimmensionMare, float _boatDimmensionMica, float _backFocar, float _frontFocar)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, camProperties, _boatDimmensionMare, _boatDimmensionMica, _backFocar, _frontFocar);
        this.SetTarget(target.transform);
        ResetCameraPosition();
    }

    public override void Follow(float velocity, float acceleration, float distance)
    {
        base.Follow(velocity, acceleration,distance);
        transform.LookAt(target);
        // The check runs after LookAt, so on a reset frame the camera faces the target from its
        // old position until the next Follow.
        if (Vector3.Distance(transform.position, target.position) > 30f)
            ResetCameraPosition();
    }

    /// <summary>
    /// A temporary object takes the target's pose and moves 7 units along the target's left and 25
    /// along its forward. The camera keeps that x and z at a fixed height of 8. For example, a
    /// target at the origin facing +z gives (-7, 8, 25).
    /// </summary>
    void ResetCameraPosition()
    {
        GameObject dummy = new GameObject();
        dummy.transform.position = target.position;
        dummy.transform.rotation = target.rotation;
        dummy.transform.Translate(dummy.transform.right * -7f, Space.World);
        dummy.transform.Translate(dummy.transform.forward * 25, Space.World);
        transform.position = new Vector3(dummy.transform.position.x, 8, dummy.transform.position.z);
        Destroy(dummy);
    }
    public override bool IsFixedCamera()
    {
        return true;
    }
}
