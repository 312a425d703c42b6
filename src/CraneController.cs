/*
 * Moves carucior and carlig from per-frame input and carries one cargo between the parking cargo
 * spot and a target spot. InitalizeCrane must run first: it either spawns a cargo from Resources
 * for loading or takes the given transform for unloading, caches the rigidbody and joint of
 * carucior, and enables Move. Move shortens or lengthens the joint's linear limit and pushes
 * carucior. When carlig first touches the cargo, the cargo is parented to carlig and the crane
 * listens for the static onCargoIsInRightPlace event, whose handler moves the cargo under the spot
 * that was reached.
 */
using UnityEngine;

public class CraneController : MonoBehaviour
{
    [SerializeField] private Transform carucior;
    [SerializeField] private Transform carlig;
    [SerializeField] private Transform parkingCargoSpot;
    [SerializeField] private GameObject cameraObject;

    private bool isInitialize;
    private float craneSpeed = 5;
    private float hookSpeed = 0.7f;
    private bool cargoLoaded;
    private bool cargoTouched;
    private bool somethingTouched;

    private bool prepareForUnload;
    private bool loadCargoProcess;

    private bool upDownAvailable;
    private bool leftRightAvailable;

    private Transform cargo;
    private Rigidbody caruciorRb;
    private SoftJointLimit jointLimit;
    private ConfigurableJoint carligJoint;
    private HookCraneController hookCraneController;

    /// <summary>
    /// Raised through TriggerCargoIsInRightPlaceEvent, which does nothing while no handler is
    /// subscribed.
    /// </summary>
    public delegate void CargoIsInRightPlace(Transform cargoSpot);
    public static event CargoIsInRightPlace onCargoIsInRightPlace;
    public static void TriggerCargoIsInRightPlaceEvent(Transform cargoSpot)
    {
        if (onCargoIsInRightPlace != null)
        {
            onCargoIsInRightPlace(cargoSpot);
        }
    }

    void Start()
    {
        cameraObject.SetActive(false);
        parkingCargoSpot.gameObject.SetActive(false);
    }
    public void InitalizeCrane(Transform _cargo, bool _loadCargo)
    {
        loadCargoProcess = _loadCargo;

        if (loadCargoProcess)
        {
            cargo = InstantiateCargo();
        }
        else
        {
            cargo = _cargo;
        }
        cameraObject.SetActive(true);

        caruciorRb = carucior.GetComponent<Rigidbody>();

        carligJoint = carucior.GetComponent<ConfigurableJoint>();
        // SoftJointLimit is a struct, so jointLimit is a copy; each change must be written back to
        // carligJoint.linearLimit to take effect.
        jointLimit = carligJoint.linearLimit;

        hookCraneController = carlig.GetComponent<HookCraneController>();

        isInitialize = true;
    }

    private Transform InstantiateCargo()
    {
        GameObject go = Instantiate(Resources.Load("Cargo/Cargo")) as GameObject;
        go.transform.SetParent(parkingCargoSpot.parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        return go.transform;
    }

    public void Move(CraneInput _input)
    {
        if (!isInitialize)
        {
            return;
        }
        CraneMovement(_input);
    }

    private void CraneMovement(CraneInput input)
    {
        // Raising shortens the limit by hookSpeed per second, never below 0; for example, 0.7 *
        // 0.02 = 0.014 per frame at 50 frames per second.
        if (input.up == true)
        {
            jointLimit.limit -= hookSpeed * Time.deltaTime;
            if (jointLimit.limit < 0)
            {
                jointLimit.limit = 0;
            }
            carligJoint.linearLimit = jointLimit;
            caruciorRb.AddForce(caruciorRb.transform.forward * 0.001f, ForceMode.Impulse);
        }
        // Lowering stops once the hook reports a contact; the rope length stays within 0..45.
        somethingTouched = hookCraneController.SomethingTouched();
        if (input.down == true && !somethingTouched)
        {
            jointLimit.limit += hookSpeed * Time.deltaTime;
            if (jointLimit.limit > 45)
            {
                jointLimit.limit = 45;
            }
            carligJoint.linearLimit = jointLimit;
            caruciorRb.AddForce(caruciorRb.transform.forward * 0.001f, ForceMode.Impulse);
        }
        // Left and right each push carucior along its own forward axis with an impulse of
        // craneSpeed on every frame the input is held.
        if (input.left == true)
        {
            caruciorRb.AddForce(-caruciorRb.transform.forward * craneSpeed, ForceMode.Impulse);
        }
        if (input.right == true)
        {
            caruciorRb.AddForce(caruciorRb.transform.forward * craneSpeed, ForceMode.Impulse);
        }

        // cargoLoaded is never reset here, so only the first contact parents the cargo and
        // subscribes the handler; when unloading, the parking spot is shown as the target.
        cargoTouched = hookCraneController.IsCargoTouched();
        if (!cargoLoaded && cargoTouched)
        {
            cargoLoaded = true;
            cargo.SetParent(carlig);
            onCargoIsInRightPlace += CraneController_onCargoIsInRightPlace;
            if (!loadCargoProcess)
            {
                parkingCargoSpot.gameObject.SetActive(true);

            }
        }
    }

    /// <summary>
    /// Unsubscribes itself first so it runs once per pickup, then moves the cargo under the parent
    /// of whichever spot raised the event; when unloading, it also hides the parking spot.
    /// </summary>
    private void CraneController_onCargoIsInRightPlace(Transform cargoSpot)
    {
        onCargoIsInRightPlace -= CraneController_onCargoIsInRightPlace;
        if (loadCargoProcess)
        {
            cargo.SetParent(cargoSpot.parent);
            Debug.Log("CARGO IN LOCUL CORECT PE BARCA");
        }
        else
        {
            parkingCargoSpot.gameObject.SetActive(false);
            cargo.SetParent(cargoSpot.parent);
            Debug.Log("CARGO IN LOCUL CORECT PE PONTON");
        }
    }

    public void StopCrane()
    {
        cameraObject.SetActive(false);
    }

    /// <summary>
    /// Removing a handler that is not subscribed has no effect in C#, so this runs whether or not
    /// any cargo was picked up.
    /// </summary>
    private void OnDestroy()
    {
        onCargoIsInRightPlace -= CraneController_onCargoIsInRightPlace;
    }
}
