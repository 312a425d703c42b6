using UnityEngine;

/// <summary>
/// Base camera: prop culling, keeping the audio listener on the camera, and timed crash shake.
/// Subclasses add controls.
/// </summary>
public abstract class GenericCameraScript : MonoBehaviour
{
    public Camera myCamera;

    // Distances from which objects are seen
    private float[] cullingDistances;

    private float highDistanceToView = 600f;
    private float lowDistanceToView = 35f;
    private float mediumDistanceToView = 100f;

    // Audiolistener object
    private Transform audioListener;

    // Camera rotation transform
    public Transform rotateAroundTransform;

    // Camera transform where we zoom
    public Transform zoomTransform;

    protected Vector3 originalCamPosition;

    // Bool variable for camera shake
    private bool shakeCamera = false;

    private float shakeTime = 0f;

    protected Transform target;

    // Bool for reseting camera position to default
    internal bool resetPress;

    protected GenericCameraScript()
    {
    }

    #region FOR OVERRIDE FUNCTIONS

    // Sets up camera for a set player
    public virtual void InitializeCamera(Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties, float _boatDimmensionMare, float _boatDimmensionMica, float _backFocar, float _frontFocar)
    {
        SetCameraLayers(qualityLevel);
        audioListener = listenerHolder;
    }

    // Sets distances from which objects are seen
    public virtual void SetCameraLayers(QualityLevel qualityLevel)
    {
        // Unity expects 32 entries, one per layer; layers left at 0 use the camera's far clip
        // plane.
        cullingDistances = new float[32];
        // NameToLayer returns -1 for a missing layer, which would throw here, so all six layers
        // must exist.
        cullingDistances[LayerMask.NameToLayer("PropsSmall")] = lowDistanceToView;
        cullingDistances[LayerMask.NameToLayer("PropsMedium")] = mediumDistanceToView;
        cullingDistances[LayerMask.NameToLayer("PropsLarge")] = highDistanceToView;

        cullingDistances[LayerMask.NameToLayer("NonReflectedSmall")] = lowDistanceToView;
        cullingDistances[LayerMask.NameToLayer("NonReflectedMedium")] = mediumDistanceToView;
        cullingDistances[LayerMask.NameToLayer("NonReflectedLarge")] = highDistanceToView;

        myCamera.layerCullDistances = cullingDistances;
    }

    // Sets camera target
    public virtual void SetTarget(Transform target)
    {
        this.target = target;
    }

    // Disables camera and camera scripts at game end
    public virtual void EnableCamera(bool state)
    {
        myCamera.enabled = state;
    }

    public virtual void IntroAnimation()
    {
    }

    public virtual void SkipIntroAnimation()
    {
    }

    #endregion FOR OVERRIDE FUNCTIONS

    #region SET CAMERA POSITION, ANGLE, FOCUS AND SO ON

    public virtual void SetCameraAtStart(float angle = 90)
    {
    }

    /// <summary>
    /// Subclasses must call this base each frame, as it moves the listener and runs the shake
    /// timer.
    /// </summary>
    public virtual void Follow(float velocity, float acceleration, float distance)
    {
        // Audiolistener is set to camera position
        audioListener.position = myCamera.transform.position;
        audioListener.rotation = myCamera.transform.rotation;

        // Camera shakes if crashing
        if (shakeCamera)
        {
            ShakeCamera();
            shakeTime += Time.deltaTime;

            // The shake lasts about 0.4 seconds, then the camera returns to its stored local
            // position.
            if (shakeTime > 0.4f)
                {
                shakeCamera = false;
                SetOriginalCamPosition();
            }
        }
    }

    public virtual void SetDistanceAndVelocity(float distance, float velo)
    {
    }

    #endregion SET CAMERA POSITION, ANGLE, FOCUS AND SO ON

    #region POOL OVERRIDE FUNCTIONS

    public virtual bool IsInteriorCamera()
    {
        return false;
    }

    public virtual bool IsFixedCamera()
    {
        return false;
    }

    #endregion POOL OVERRIDE FUNCTIONS

    #region CONTROLS

    public virtual void ResetCameraPosition(bool doubleTap)
    {
    }

    public virtual void RotateCamera(Vector2 input, Transform target)
    {
    }

    public virtual void ZoomCamera(float input)
    {
    }

    #endregion CONTROLS

    #region CAMERA SHAKING

    // Starts camera shaking
    public void StartCameraShake()
    {
        // A crash during a shake does not restart it, so the stored rest position is never
        // overwritten with a shaken one.
        if (!shakeCamera)
        {
            shakeCamera = true;
            shakeTime = 0;
            GetOriginalCamPosition();
        }
    }

    public virtual void SetCameraPosition()
    {
    }

    // Gets original camera position for camera shaking
    public virtual void GetOriginalCamPosition()
    {
        originalCamPosition = myCamera.transform.localPosition;
    }

    // Sets camera position to original position after camera shaking
    public virtual void SetOriginalCamPosition()
    {
        myCamera.transform.localPosition = originalCamPosition;
    }

    // Camera shake
    protected virtual void ShakeCamera()
    {
    }

    #endregion CAMERA SHAKING
}
