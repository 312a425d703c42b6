/*
 * Orbits the camera around the boat on an ellipse: semiaxaMare is the radius along the boat's z
 * axis and semiaxaMica the radius across it, both built from camera properties and boat
 * dimensions. InitializeCamera must run first, since it stores the properties, computes the
 * starting radii and creates three helper objects under the target's parent. Each frame,
 * RotateCamera turns input into a height and an orbit angle, eases rotateAroundTransform toward
 * the matching ellipse point and aims it at a look-at helper. GetLookAtFocar then moves both
 * look-at helpers along the boat using the camera position that Follow copies into
 * cameraPositonInBoat. ZoomCamera scales the radii, and a double-tap reset eases everything back
 * while resetPress blocks input.
 */
using UnityEngine;
using System.Collections;

public class ExteriorCamera : GenericCameraScript
{
    private float maxZoomIn = 3f;
    private float maxZoomOut = 6f;
    private float resetSpeed = 100f;

    // Camera Rotation
    private GameObject lookAtFocarPosition;
    private GameObject lookAtFocarRotation;
    private GameObject cameraPositonInBoat;
    private float heightSemiaxaMare;

    private float heightSemiaxaMica;
    private float semiaxaMare;
    private float semiaxaMica;
    private float backFocar;
    private float frontFocar;

    private float initialInputZoom;
    private float orbitAngle;
    private float initialOrbitAngle;

    private float maxRotationOnX;
    private float initialSemiaxaMicaHeight;
    private float initialSemiaxaMareHeight;
    private float initialSemiaxaMica;
    private float initialSemiaxaMare;
    private float inputMultiplier = 1f;

    private float boatDimmensionMare;
    private float boatDimmensionMica;

    //PROPRIETATI CAMERA
    CameraProperties camProperties;
    BoatName currentBoat;

    public ExteriorCamera()
    {
    }

    // Sets up Camera
    public override void InitializeCamera(Transform target, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties _camProperties, float _boatDimmensionMare, float _boatDimmensionMica, float _backFocar, float _frontFocar)
    {
        base.InitializeCamera(target, qualityLevel, listenerHolder, _camProperties, _boatDimmensionMare, _boatDimmensionMica, _backFocar, _frontFocar);
        this.transform.position = target.position;
        camProperties = _camProperties;

        maxRotationOnX = _camProperties.maxRotationsOnX;

        // 90 degrees puts the camera straight behind the boat (see SetCameraAtStart);
        // SetCameraAtStart can replace this start angle later.
        orbitAngle = initialOrbitAngle = 90f;

        this.SetTarget(target.transform);

        currentBoat = GameManager.Instance.GameStatus.SelectedBoat;

        // camProperties is assigned above before this call because UpdateCameraProperties reads
        // it.
        SetupCamera(GameManager.Instance.GameStatus.SelectedBoat, _boatDimmensionMare, _boatDimmensionMica, _backFocar, _frontFocar);
    }

    private void SetupCamera(BoatName boatName, float _boatDimmensionMare, float _boatDimmensionMica, float _backFocar, float _frontFocar)
    {
        boatDimmensionMare = _boatDimmensionMare;
        boatDimmensionMica = _boatDimmensionMica;

        // Must run after the two dimension fields are stored, because the initial radii are
        // computed from them.
        UpdateCameraProperties(boatName);

        // The front focus is the negation of the back focus, so the two sit symmetrically about
        // the parent's origin on z.
        frontFocar = -(_backFocar);
        backFocar = _backFocar;

        heightSemiaxaMare = initialSemiaxaMareHeight;
        heightSemiaxaMica = initialSemiaxaMicaHeight;

        lookAtFocarPosition = new GameObject("LookAtFocarPosition");
        // With worldPositionStays false, the local positions set next are measured in the boat's
        // parent space, the same space as cameraPositonInBoat.
        lookAtFocarPosition.transform.SetParent(target.parent, false);
        lookAtFocarPosition.transform.localPosition = new Vector3(0, heightSemiaxaMare, backFocar);

        lookAtFocarRotation = new GameObject("LookAtFocarRotation");
        lookAtFocarRotation.transform.SetParent(target.parent, false);
        lookAtFocarRotation.transform.localPosition = new Vector3(0, heightSemiaxaMare, backFocar);

        cameraPositonInBoat = new GameObject("CameraPositionInBoat");
        cameraPositonInBoat.transform.SetParent(target.parent, false);
    }

    private void UpdateCameraProperties(BoatName boatName)
    {
        maxZoomIn = camProperties.maxZoomIn;
        maxZoomOut = camProperties.maxZoomOut;

        // Half the zoom range becomes the zoom step in both directions. For example, maxZoomIn 3
        // and maxZoomOut 6 give 1.5.
        initialInputZoom = (maxZoomOut - maxZoomIn) / 2;

        initialSemiaxaMareHeight = camProperties.heightSemiaxaMare;
        initialSemiaxaMicaHeight = camProperties.heightSemiaxaMica;

        maxRotationOnX = camProperties.maxRotationsOnX;

        // For example, a boat length of 10, distance 2, maxZoomIn 3 and initialInputZoom 1.5 give
        // 5 + 2 + 3 + 1.5 = 11.5. ZoomCamera then allows 10 to 13.
        initialSemiaxaMare = boatDimmensionMare / 2 + camProperties.distanceSemiaxaMare + maxZoomIn + initialInputZoom;
        initialSemiaxaMica = boatDimmensionMica / 2 + camProperties.distanceSemiaxaMica + maxZoomIn + initialInputZoom;

        semiaxaMare = initialSemiaxaMare;
        semiaxaMica = initialSemiaxaMica;
    }

    // Resets camera position
    public override void ResetCameraPosition(bool doubleTap)
    {
        base.ResetCameraPosition(doubleTap);

        // Only a double tap resets the camera, and the resetPress guard keeps a second coroutine
        // from starting while one is running.
        if (doubleTap)
        {
            if (!resetPress)
            {
                resetPress = doubleTap;
                StartCoroutine(ResetCameraSmooth());
            }
        }
    }

    public override void SetCameraAtStart(float angle)
    {
        base.SetCameraAtStart(angle);
        this.transform.position = target.position;
        orbitAngle = initialOrbitAngle = angle;

        // Point on the ellipse for this angle. At 90 degrees, x is 0 and z is -semiaxaMare, so the
        // camera sits behind the boat at the long radius.
        float newPosCamX = semiaxaMica * Mathf.Cos(angle * Mathf.Deg2Rad);
        float newPosCamZ = -semiaxaMare * Mathf.Sin(angle * Mathf.Deg2Rad);

        // Turns the ellipse offset by the boat's yaw (a 2D rotation in the x–z plane), so the
        // orbit follows the heading.
        float angleInRad = -target.eulerAngles.y * Mathf.Deg2Rad;

        float cosRot = Mathf.Cos(angleInRad);
        float sinRot = Mathf.Sin(angleInRad);

        float newPositionCamX = newPosCamX * cosRot - newPosCamZ * sinRot;
        float newPositionCamZ = newPosCamX * sinRot + newPosCamZ * cosRot;

        // Placed instantly here, unlike RotateCamera, which eases toward the same point. The
        // height comes from the look-at helper.
        rotateAroundTransform.localPosition = new Vector3(newPositionCamX, lookAtFocarPosition.transform.localPosition.y, newPositionCamZ);
        Vector3 cameraDirection = lookAtFocarRotation.transform.position - rotateAroundTransform.transform.position;
        rotateAroundTransform.transform.rotation = Quaternion.LookRotation(cameraDirection);
    }

    public override void Follow(float velocity, float acceleration, float distance)
    {
        base.Follow(velocity, acceleration, distance);


        // Copying the world position lets GetLookAtFocar read the camera's local z in the boat's
        // parent space, which tells it where along the hull the camera is.
        cameraPositonInBoat.transform.position = rotateAroundTransform.position;

        if (target != null)
        {
            // Eases the rig root toward the target. At 60 fps, each frame closes about 8% of the
            // remaining gap.
            this.transform.position = Vector3.Lerp(this.transform.position, target.position, Time.deltaTime * 5);
        }
    }

    IEnumerator ResetCameraSmooth()
    {
        // MoveTowards lands exactly on its target, so the exact comparisons here do end. The angle
        // moves numerically and not by the shorter way round, so going from 350 back to 90 takes
        // 2.6 seconds at 100 per second.
        while ((semiaxaMica != initialSemiaxaMica)
            || (semiaxaMare != initialSemiaxaMare)
            || (heightSemiaxaMica != initialSemiaxaMicaHeight)
            || (heightSemiaxaMare != initialSemiaxaMareHeight)
            || (orbitAngle != initialOrbitAngle))
        {
            semiaxaMica = Mathf.MoveTowards(semiaxaMica, initialSemiaxaMica, Time.deltaTime * resetSpeed);
            semiaxaMare = Mathf.MoveTowards(semiaxaMare, initialSemiaxaMare, Time.deltaTime * resetSpeed);
            heightSemiaxaMica = Mathf.MoveTowards(heightSemiaxaMica, initialSemiaxaMicaHeight, Time.deltaTime * resetSpeed);
            heightSemiaxaMare = Mathf.MoveTowards(heightSemiaxaMare, initialSemiaxaMareHeight, Time.deltaTime * resetSpeed);
            orbitAngle = Mathf.MoveTowards(orbitAngle, initialOrbitAngle, Time.deltaTime * resetSpeed);

            yield return null;
        }
        // Clearing the flag re-enables rotation and zoom input.
        resetPress = false;
    }

    // Rotates camera around target
    public override void RotateCamera(Vector2 input, Transform target)
    {
        base.RotateCamera(input, target);
        Vector2 inputLocal = input;

        // While a reset runs, all rotation input is dropped, so the camera follows the eased reset
        // values.
        if (resetPress)
        {
            inputLocal = Vector2.zero;
        }
        else
        {
            if (input != Vector2.zero)
            {
                inputLocal = input;
            }
        }

        // Dead zone of 0.05 per axis. Values above it are damped by 4%.
        if (Mathf.Abs(inputLocal.x) > .05f)
            inputLocal.x *= .96f;
        else
            inputLocal.x = 0;

        if (Mathf.Abs(inputLocal.y) > .05f)
            inputLocal.y *= .96f;
        else
            inputLocal.y = 0;


        // Keeps the angle from before this frame's input, so the Lerp below uses only part of this
        // frame's step when placing the camera.
        float smoothedOrbitAngle = orbitAngle;

        // Horizontal input raises both heights together. An input of 1 becomes 0.96, which adds
        // 0.048 per call, clamped to [initial height, initial height + maxRotationOnX].
        heightSemiaxaMica += inputLocal.x / 20;
        heightSemiaxaMare += inputLocal.x / 20;

        if (heightSemiaxaMica < initialSemiaxaMicaHeight)
        {
            heightSemiaxaMica = initialSemiaxaMicaHeight;
        }
        else
        if (heightSemiaxaMica > (initialSemiaxaMicaHeight + maxRotationOnX))
        {
            heightSemiaxaMica = initialSemiaxaMicaHeight + maxRotationOnX;
        }

        if (heightSemiaxaMare < initialSemiaxaMareHeight)
        {
            heightSemiaxaMare = initialSemiaxaMareHeight;
        }
        else
        if (heightSemiaxaMare > (initialSemiaxaMareHeight + maxRotationOnX))
        {
            heightSemiaxaMare = initialSemiaxaMareHeight + maxRotationOnX;
        }

        // Vertical input turns the orbit. An input of 1 at multiplier 1.5 adds about -0.10
        // degrees. GetLookAtFocar raises the multiplier to 4 near the bow and stern.
        orbitAngle += (-inputLocal.y / 14) * inputMultiplier;
    
        // C# remainder keeps the sign, so the angle stays within (-360, 360) and is not wrapped to
        // [0, 360).
        orbitAngle %= 360;
        smoothedOrbitAngle = Mathf.Lerp(smoothedOrbitAngle, orbitAngle, Time.deltaTime * 10);
        float newPosCamX = semiaxaMica * Mathf.Cos(smoothedOrbitAngle * Mathf.Deg2Rad);
        float newPosCamZ = -semiaxaMare * Mathf.Sin(smoothedOrbitAngle * Mathf.Deg2Rad);

        float angleInRad = -target.transform.rotation.eulerAngles.y * Mathf.Deg2Rad;

        float cosRot = Mathf.Cos(angleInRad);
        float sinRot = Mathf.Sin(angleInRad);

        float newPositionCamX = newPosCamX * cosRot - newPosCamZ * sinRot;
        float newPositionCamZ = newPosCamX * sinRot + newPosCamZ * cosRot;

        // The aim direction uses the position from before the move below, so the facing lags the
        // position by one frame.
        Vector3 cameraDirection = lookAtFocarRotation.transform.position - rotateAroundTransform.transform.position;
        Quaternion rotation = Quaternion.LookRotation(cameraDirection);

        // Position eases more slowly (×2) than rotation (×10), which smooths orbit jumps.
        rotateAroundTransform.localPosition = Vector3.Lerp(rotateAroundTransform.localPosition, new Vector3(newPositionCamX, lookAtFocarPosition.transform.localPosition.y, newPositionCamZ), Time.deltaTime * 2);
        rotateAroundTransform.transform.rotation = Quaternion.Lerp(rotateAroundTransform.transform.rotation, rotation, Time.deltaTime * 10);

        GetLookAtFocar(cameraPositonInBoat.transform.localPosition.z);
    }

    /// <summary>
    /// Moves the two look-at helpers toward the camera's z along the boat. lookAtFocarPosition uses
    /// the live heights, which sets the camera's height. lookAtFocarRotation uses only the initial
    /// heights, so the aim point does not rise with height input.
    /// </summary>
    private void GetLookAtFocar(float zPos)
    {
        float currentHeightFocar;

        // Beyond a focus, the height grows linearly with the distance past it. For example,
        // backFocar -2, semiaxaMare 12, heightSemiaxaMare 3 and zPos -10 give 8 × 3 / 10 = 2.4.
        if (zPos < backFocar)
        {
            currentHeightFocar = Mathf.Abs(zPos - backFocar) * ((heightSemiaxaMare) / (semiaxaMare + backFocar));
        }
        else
        if (zPos > frontFocar)
        {
            currentHeightFocar = (zPos - frontFocar) * ((heightSemiaxaMare) / (semiaxaMare - frontFocar));
        }
        else
        {
            currentHeightFocar = heightSemiaxaMica;
        }

        // Clamps the height between the side height and the end height.
        if (currentHeightFocar < heightSemiaxaMica)
        {
            currentHeightFocar = heightSemiaxaMica;
        }
        else
        if (currentHeightFocar > heightSemiaxaMare)
        {
            currentHeightFocar = heightSemiaxaMare;
        }

        float posY = lookAtFocarPosition.transform.localPosition.y;
        posY = Mathf.Lerp(posY, currentHeightFocar, Time.deltaTime * 10);

        float currentFocarZ = zPos;

        // The aim point's z stays between the two foci. Past either one, the orbit speed
        // multiplier becomes 4, and alongside the hull it is 1.5.
        if (currentFocarZ < backFocar)
        {
            currentFocarZ = backFocar;
            inputMultiplier = 4f;
        }
        else
        if (currentFocarZ > frontFocar)
        {
            currentFocarZ = frontFocar;
            inputMultiplier = 4f;
        }
        else
        {
            inputMultiplier = 1.5f;
        }

        float posZ = lookAtFocarPosition.transform.localPosition.z;
        posZ = Mathf.Lerp(posZ, currentFocarZ, Time.deltaTime * 10);

        float currentFocarRotation;

        // Same ramp as above, but with the initial heights, so player height input does not tilt
        // the aim.
        if (zPos < backFocar)
        {
            currentFocarRotation = Mathf.Abs(zPos - backFocar) * ((initialSemiaxaMareHeight) / (semiaxaMare + backFocar));
        }
        else
        if (zPos > frontFocar)
        {
            currentFocarRotation = (zPos - frontFocar) * ((initialSemiaxaMareHeight) / (semiaxaMare - frontFocar));
        }
        else
        {
            currentFocarRotation = initialSemiaxaMicaHeight;
        }

        if (currentFocarRotation < initialSemiaxaMicaHeight)
        {
            currentFocarRotation = initialSemiaxaMicaHeight;
        }
        else
        if (currentFocarRotation > initialSemiaxaMareHeight)
        {
            currentFocarRotation = initialSemiaxaMareHeight;
        }

        float posYFR = lookAtFocarRotation.transform.localPosition.y;
        posYFR = Mathf.Lerp(posYFR, currentFocarRotation, Time.deltaTime * 10);

        // Both helpers share the same z and keep their x; only their heights differ.
        lookAtFocarPosition.transform.localPosition = new Vector3(lookAtFocarPosition.transform.localPosition.x, posY, posZ);
        lookAtFocarRotation.transform.localPosition = new Vector3(lookAtFocarRotation.transform.localPosition.x, posYFR, posZ);
    }

    // Zooms camera between max and min distance
    public override void ZoomCamera(float input)
    {
        base.ZoomCamera(input);

        // Zoom input is dropped while a reset is easing the radii.
        if (resetPress)
        {
            input = 0;
        }

        semiaxaMare += input * 10;
        semiaxaMica += input * 10;

        // Only semiaxaMare is tested. When it is clamped, both radii are set to their initial
        // value plus or minus initialInputZoom, which restores the difference between them.
        if (semiaxaMare > initialSemiaxaMare + initialInputZoom)
        {
            semiaxaMare = initialSemiaxaMare + initialInputZoom;
            semiaxaMica = initialSemiaxaMica + initialInputZoom;
        }
        else
        if (semiaxaMare < initialSemiaxaMare - initialInputZoom)
        {
            semiaxaMare = initialSemiaxaMare - initialInputZoom;
            semiaxaMica = initialSemiaxaMica - initialInputZoom;
        }
    }

    private void Update()
    {
        if (LevelManager.testingMode)
        {
        }
    }

    public override void SetCameraPosition()
    {
        // Snaps the rig to the target, without the easing that Follow uses.
        this.transform.position = target.position;
    }

    protected override void ShakeCamera()
    {
        base.ShakeCamera();

        // Called each frame by the base Follow while shaking, with an offset of up to 0.05 units
        // from the stored position.
        myCamera.transform.localPosition = originalCamPosition + Random.insideUnitSphere / 20;
    }
}
