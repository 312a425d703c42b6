/*
 * Owns a set of camera rigs spawned from prefabs under given parents, and routes input and
 * per-frame updates to them. InitializeCameraManager must run first: it instantiates one rig per
 * BoatCamera entry, initializes every rig with the same target and properties, activates the
 * default one and places it. Most calls then forward only to the active rig. DisableAll,
 * UpdateCamera, SkipIntroAnimation and DestroyAllCameras walk every slot and skip empty ones.
 * currentCamera and activeCamera hold the selection, which SwitchCamera and NextCamera change.
 */
using UnityEngine;

[System.Serializable]
public class BoatCamera {

    public Transform parentObject;
    public GameObject camera; 
}

public class CameraManager : MonoBehaviour
{
    public GameObject extCamera;
    private GenericCameraScript activeCamera;
    private GenericCameraScript[] allCameras;
    /// <summary>
    /// Index of the active rig in allCameras; maxCameras is the length of that array.
    /// </summary>
    private int currentCamera;
    private int maxCameras;


   
    Transform audioListener;
    
    /// <summary>
    /// A slot whose prefab has no GenericCameraScript stays null. defaultCamera must index a
    /// non-null slot, because SwitchCamera enables that rig without checking.
    /// </summary>
    public void InitializeCameraManager(Transform target, BoatCamera[] boatCameras, int defaultCamera, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties cameraProperties, float _boatDimmensionMare, float _boatDimmensionMica, float _backFocar, float _frontFocar)
    {
        maxCameras = boatCameras.Length;
        this.audioListener = listenerHolder;
        allCameras = new GenericCameraScript[maxCameras];
        for (int i = 0; i < boatCameras.Length; i++)
            { GameObject cameraRig = Instantiate(boatCameras[i].camera, boatCameras[i].parentObject);
                        allCameras[i] = cameraRig.GetComponent<GenericCameraScript>();


            }
        activeCamera = allCameras[defaultCamera];

        for (int i = 0; i < allCameras.Length; i++)
        {
            if (allCameras[i])
                allCameras[i].InitializeCamera(target, qualityLevel, audioListener,  cameraProperties, _boatDimmensionMare, _boatDimmensionMica, _backFocar, _frontFocar);
        }
        SwitchCamera(defaultCamera);
        // Runs after SwitchCamera, so the start placement (default angle 90) applies to the rig
        // that was just activated.
        SetCameraAtStart();
    }

    public void SwitchCamera(int newCamera)
    {
        // Every rig is disabled first, so only the chosen one is left enabled.
        DisableAll();
        currentCamera = newCamera;
        allCameras[newCamera].EnableCamera(true);
        activeCamera = allCameras[newCamera];
    }

    public void NextCamera()
    {
        // Wraps to 0 after the last index. With 3 cameras the order is 0, 1, 2, 0; a null slot is
        // passed over.
        currentCamera++;
        if (currentCamera >= maxCameras)
            currentCamera = 0;
        if (!allCameras[currentCamera])
        {
            NextCamera();
            return;
        }
        DisableAll();
        allCameras[currentCamera].EnableCamera(true);
        activeCamera = allCameras[currentCamera];
    }

    public void ChangeTarget(Transform tar)
    {
        activeCamera.SetTarget(tar);
    }
  
    public Transform GetActiveCameraTransform()
    {
        return activeCamera.transform;
    }
    public Camera GetActiveCamera()
    {
        return activeCamera.myCamera;
    }

    public GenericCameraScript GetActiveCameraScript()
    {
        return activeCamera;
    }

    public bool IsInteriorCamera()
    {
        return activeCamera.IsInteriorCamera();
    }

    public bool IsFixedCamera()
    {
        return activeCamera.IsFixedCamera();
    }

    public void DisableAll()
    {
        for (int i = 0; i < allCameras.Length; i++)
        {
            if (allCameras[i])
                allCameras[i].EnableCamera(false);
        }
    }

    internal void ResetCameraPosition(bool doubleTap)
    {
        activeCamera.ResetCameraPosition(doubleTap);
    }
    public void RotateCamera(Vector2 input, Transform target)
    {
        activeCamera.RotateCamera(input, target);

    }
    public void ZoomCamera(float input)
    {
        activeCamera.ZoomCamera(input);

    }

    public virtual void SetCameraPosition()
    {
        activeCamera.SetCameraPosition();
    }
    /// <summary>
    /// Destroys each rig's GameObject and then this component, so the manager can't be used
    /// afterwards.
    /// </summary>
    public void DestroyAllCameras()
    {
        for (int i = 0; i < allCameras.Length; i++)
        {
            if (allCameras[i])
                Destroy(allCameras[i].gameObject);
        }
        Destroy(this);
    }

    public void SetCameraAtStart(float angle = 90f)
    {
        activeCamera.SetCameraAtStart(angle);
    }

    /// <summary>
    /// Returns a 1-based number: index 0 reports 1.
    /// </summary>
    public int GetIntCurrentCamera()
    {
        return currentCamera+1;
    }

    public void SkipIntroAnimation()
    {
        for (int i = 0; i < allCameras.Length; i++)
        {
            if (allCameras[i])
                allCameras[i].SkipIntroAnimation();
        }
    }
    /// <summary>
    /// Every rig gets Follow, not only the active one; null slots are skipped.
    /// </summary>
    public void UpdateCamera(float velocity, float acceleration, float distance)
    {
        for (int i = 0; i < allCameras.Length; i++)
        {
            if (allCameras[i])
                allCameras[i].Follow(velocity, acceleration, distance);
        }
    }

    public void StartCameraShake()
    {
        activeCamera.StartCameraShake();
    }
}
