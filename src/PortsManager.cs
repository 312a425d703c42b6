/*
 * Builds port objects from the "PortProperties" resource under a "Ports" holder on the ground,
 * each with child markers for parking, fuel, repair, SOS, mission selection and start, and keeps
 * them in parallel lists. Initialize must run first, since it fills every list and portProperties.
 * UpdatePorts takes the boat position, loads a port's building prefabs when the boat comes near
 * and destroys them when it moves past a wider radius, and refreshes that port's parking and
 * mission markers on each load. It also records the closest distance and whether it shrank since
 * the previous call, while the lookups return marker transforms by port name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class PortsManager : MonoBehaviour
{
    GameStatusTracker gameStatus;

    /// <summary>
    /// Fetched from GameManager.Instance on first read and cached in gameStatus, so it can only be
    /// read once GameManager exists.
    /// </summary>
    GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = GameManager.Instance.GameStatus;
            }
            return gameStatus;
        }
    }

    private PortProperties portProperties;

    /// <summary>
    /// Holds the PortGraphics last stored by LoadComplete. Every LoadPort run shares it, so it
    /// holds whichever port's data arrived most recently.
    /// </summary>
    private PortGraphics portBuildings;

    private Transform portsHolder;

    /// <summary>
    /// All seven lists are filled in the same loop, so index i refers to the same port in each.
    /// UpdatePorts depends on this when it reads allParkings[i] and allSosPoint[i] next to
    /// allPorts[i].
    /// </summary>
    private List<ReferencePoint> allPorts;
    private List<ReferencePoint> allParkings;
    private List<ReferencePoint> allFuels;
    private List<ReferencePoint> allRepairs;
    private List<ReferencePoint> allSosPoint;
    private List<ReferencePoint> allStartPoints;
    private List<ReferencePoint> allSelectMissionPoint;

    /// <summary>
    /// The hide radius is larger than the show radius, so between 500 and 600 nothing changes and a
    /// boat hovering near one distance does not keep loading and unloading. Oil rigs double both
    /// radii to 1000 and 1200.
    /// </summary>
    private float distanceToShowPort = 500;
    private float distanceToHidePort = 600;

    /// <summary>
    /// Starts large so the first UpdatePorts call sees the distance drop and reports arriving.
    /// minDistance reads 0 until UpdatePorts has run once.
    /// </summary>
    private float oldDistance = 100000f;
    private float minDistance;
    private bool isArriving = true;

    public void Initialize(Transform ground, Transform botParent = null)
    {
        portProperties = Resources.Load<PortProperties>("PortProperties");

        // The new holder sits at the origin, and parenting with worldPositionStays false keeps its
        // local transform at identity. Port positions are therefore relative to the ground
        // transform.
        portsHolder = new GameObject("Ports").transform;

        portsHolder.SetParent(ground, false);

        allPorts = new List<ReferencePoint>();
        allParkings = new List<ReferencePoint>();
        allFuels = new List<ReferencePoint>();
        allRepairs = new List<ReferencePoint>();
        allSosPoint = new List<ReferencePoint>();
        allStartPoints = new List<ReferencePoint>();
        allSelectMissionPoint = new List<ReferencePoint>();

        // Each entry yields a port plus six markers, all tagged with the same portName and oilRig
        // flag, so a name lookup finds the matching item in every list. Markers are parented with
        // worldPositionStays false, so their configured positions and rotations are local to the
        // port.
        for (int i = 0; i < portProperties.portList.Count; i++)
        {
            GameObject portObject = new GameObject(portProperties.portList[i].portName);
            portObject.transform.SetParent(portsHolder);
            portObject.transform.localPosition = portProperties.portList[i].portPosition.position;
            portObject.transform.localEulerAngles = portProperties.portList[i].portPosition.rotation;
            allPorts.Add(new ReferencePoint(portObject.transform, portProperties.portList[i].portName, portProperties.portList[i].oilRig));

            GameObject parkingObject = new GameObject(portProperties.portList[i].portName + "_ParkingSpot");

            parkingObject.transform.SetParent(portObject.transform, false);

            parkingObject.transform.localPosition = portProperties.portList[i].portParking.position;

            parkingObject.transform.localEulerAngles = portProperties.portList[i].portParking.rotation;

            allParkings.Add(new ReferencePoint(parkingObject.transform, portProperties.portList[i].portName, portProperties.portList[i].oilRig));

            GameObject fuelObject = new GameObject(portProperties.portList[i].portName + "_FuelSpot");

            fuelObject.transform.SetParent(portObject.transform, false);

            fuelObject.transform.localPosition = portProperties.portList[i].portFuel.position;

            fuelObject.transform.localEulerAngles = portProperties.portList[i].portFuel.rotation;

            allFuels.Add(new ReferencePoint(fuelObject.transform, portProperties.portList[i].portName, portProperties.portList[i].oilRig));

            GameObject repairObject = new GameObject(portProperties.portList[i].portName + "_RepairSpot");

            repairObject.transform.SetParent(portObject.transform, false);

            repairObject.transform.localPosition = portProperties.portList[i].portRepair.position;

            repairObject.transform.localEulerAngles = portProperties.portList[i].portRepair.rotation;

            allRepairs.Add(new ReferencePoint(repairObject.transform, portProperties.portList[i].portName, portProperties.portList[i].oilRig));

            GameObject sosObject = new GameObject(portProperties.portList[i].portName + "_SosSpot");

            sosObject.transform.SetParent(portObject.transform, false);

            sosObject.transform.localPosition = portProperties.portList[i].portSos.position;

            sosObject.transform.localEulerAngles = portProperties.portList[i].portSos.rotation;

            allSosPoint.Add(new ReferencePoint(sosObject.transform, portProperties.portList[i].portName, portProperties.portList[i].oilRig));

            GameObject selectMissionObject = new GameObject(portProperties.portList[i].portName + "_SelectMissionSpot");

            selectMissionObject.transform.SetParent(portObject.transform, false);

            selectMissionObject.transform.localPosition = portProperties.portList[i].portSelectMission.position;

            selectMissionObject.transform.localEulerAngles = portProperties.portList[i].portSelectMission.rotation;
            allSelectMissionPoint.Add(new ReferencePoint(selectMissionObject.transform, portProperties.portList[i].portName, portProperties.portList[i].oilRig));

            GameObject startObject = new GameObject(portProperties.portList[i].portName + "_StartSpot");

            startObject.transform.SetParent(portObject.transform, false);

            startObject.transform.localPosition = portProperties.portList[i].portStart.position;

            startObject.transform.localEulerAngles = portProperties.portList[i].portStart.rotation;
            allStartPoints.Add(new ReferencePoint(startObject.transform, portProperties.portList[i].portName, portProperties.portList[i].oilRig));
        }
    }

    public void UpdatePorts(Vector3 boatPosition)
    {
        // Reset on every call. With no ports it stays at 100000.
        minDistance = 100000f;

        float hideDist = 0;
        float showDist = 0;

        for (int i = 0; i < allPorts.Count; i++)
        {

            // The distance used is the nearer of the parking and SOS markers, not the port origin.
            // For example, parking at 550 and SOS at 480 gives 480, which is within 500, so the
            // port loads.
            float distanceToCheck = Mathf.Min(Vector3.Distance(allParkings[i].transform.position, boatPosition), Vector3.Distance(allSosPoint[i].transform.position, boatPosition));
            showDist = distanceToShowPort;
            hideDist = distanceToHidePort;

            if (minDistance > distanceToCheck)
            {
                minDistance = distanceToCheck;
            }
            // The doubling comes after minDistance is updated, so it changes only the show and
            // hide thresholds, not the reported distance.
            if (allPorts[i].isOilRig)
            {
                showDist *= 2;
                hideDist *= 2;
            }
            if (distanceToCheck <= showDist)
            {
                if (!allPorts[i].isActive)
                {
                    // The coroutine runs synchronously up to its first yield, which comes at once,
                    // so setting isActive on the next line is in time. LoadPort checks isActive
                    // one frame later.
                    StartCoroutine(LoadPort(allPorts[i], 0f, false));
                    allPorts[i].isActive = true;
                    UpdateParking(allPorts[i].name);
                    UpdateSelectMissionSpots(allPorts[i].name);
                    LevelManager.Instance.ChangeCountryAudioClip(GetCountry(allPorts[i].name));
                }
            }
            else if (distanceToCheck > hideDist)
            {
                if (allPorts[i].isActive)
                {
                    DestoryPort(allPorts[i].name);
                    allPorts[i].isActive = false;
                }
            }
        }

        // Equal distances count as not arriving. For example, 300 then 290 means arriving, while
        // 290 then 290 does not.
        if (oldDistance <= minDistance)
        {
            isArriving = false;
        }
        else
        {
            isArriving = true;
        }

        oldDistance = minDistance;
    }

    /// <summary>
    /// Matches the configured portName against the enum's ToString. First throws
    /// InvalidOperationException if no entry matches.
    /// </summary>
    public CountryName GetCountry(AllPorts port)
    {
        return portProperties.portList.First(cond => cond.portName == port.ToString()).country;
    }

    public float GetDistanceToClosestPort()
    {
        return minDistance;
    }

    public bool IsArriving()
    {
        return isArriving;
    }

    public List<ReferencePoint> GetAllPorts()
    {
        return allPorts;
    }

    public PortProperties GetPortsList()
    {
        return portProperties;
    }

    /// <summary>
    /// A fresh parking spot is placed only when a mission is active and this port is its
    /// destination, compared by enum name string. In every other case any existing spot is removed.
    /// </summary>
    public void UpdateParking(AllPorts portName)
    {
        Transform parkingTransform = GetParkingTransform(portName);
        if (GameStatus.ActiveMission)
        {
            if (portName.ToString() == GameStatus.GetDestinationPort())
            {
                StartCoroutine(InstantiateParkingSpace(parkingTransform));
            }
            else
            {
                DestroyParkingSpot(portName);
            }
        }
        else
        {
            DestroyParkingSpot(portName);
        }

    }

    public void DestroyParkingSpot(AllPorts portName)
    {
        Transform parkingTransform = GetParkingTransform(portName);

        // Only child 0 is removed, so the parking marker is expected to hold at most one spot.
        // Destroy takes effect at the end of the frame.
        if (parkingTransform.childCount > 0)
        {
            Destroy(parkingTransform.GetChild(0).gameObject);
        }
    }

    internal void UpdateSelectMissionSpots(AllPorts portName)
    {

        Transform selectMissionTransform = GetSelectMissionTransform(portName);
        // With no active mission a select-mission point is rebuilt. Otherwise any existing one is
        // removed.
        if (!GameStatus.ActiveMission)
        {
            StartCoroutine(InstantiateSelectMissionPoint(selectMissionTransform));
        }
        else if (selectMissionTransform.childCount > 0)
        {
            Destroy(selectMissionTransform.GetChild(0).gameObject);
        }
    }

    private IEnumerator DestroyParkingSpace(Transform _parent)
    {
        if (_parent.childCount > 0)
        {
            Destroy(_parent.GetChild(0).gameObject);
            yield return null;
        }
    }

    private IEnumerator InstantiateParkingSpace(Transform _parent)
    {
        // Waiting on the destroy coroutine keeps the new spot as child 0, which DestroyParkingSpot
        // relies on.
        yield return StartCoroutine(DestroyParkingSpace(_parent));

        var parkingObject = Instantiate(Resources.Load("ParkingSpaces/" + "ParkingSpot")) as GameObject;
        parkingObject.transform.SetParent(_parent);
        parkingObject.transform.localPosition = Vector3.zero;

        // After the local position is zeroed, world height is forced to 0, so the spot sits at
        // water level whatever the marker's height. X and z stay at the marker.
        parkingObject.transform.position = new Vector3(parkingObject.transform.position.x, 0, parkingObject.transform.position.z);

        parkingObject.transform.localRotation = Quaternion.identity;

        // Scaled to the boat's current length and beam, so changing boats needs a fresh spot.
        parkingObject.GetComponent<ParkingScript>().ScaleParkingSpot(LevelManager.Instance.GetBoatLength(), LevelManager.Instance.GetBoatBeam());
    }

    private IEnumerator DestroySelectMission(Transform _parent)
    {
        if (_parent.childCount > 0)
        {
            Destroy(_parent.GetChild(0).gameObject);
            yield return null;
        }
    }

    private IEnumerator InstantiateSelectMissionPoint(Transform _parent)
    {
        yield return StartCoroutine(DestroySelectMission(_parent));

        var selectMissionObject = Instantiate(Resources.Load("Utils/" + "SelectMissionPoint")) as GameObject;
        // The marker is named "<portName>_SelectMissionSpot", so the text before the first
        // underscore is the full port name only when that name has no underscore.
        string portName = _parent.gameObject.name.Split('_')[0];
        selectMissionObject.name += "_" + portName;
        selectMissionObject.transform.SetParent(_parent);
        selectMissionObject.transform.localPosition = Vector3.zero;

        selectMissionObject.transform.position = new Vector3(selectMissionObject.transform.position.x, 0, selectMissionObject.transform.position.z);
        selectMissionObject.transform.localRotation = Quaternion.identity;
    }


    private float CalculateDistance(Vector3 boatPos, Vector3 portPos)
    {
        return Vector3.Distance(boatPos, portPos);
    }

    /// <summary>
    /// Ranks ports by distance from the boat to each port object's origin, not to its markers as
    /// UpdatePorts does. The list is sorted ascending and the first entry taken. OrderBy is stable,
    /// so ties go to the earlier port in portList. With no ports, indexing [0] throws.
    /// </summary>
    public Transform GetClosestSOSTransform()
    {
        Vector3 boatPos = LevelManager.Instance.GetBoatPosition();

        List<PortDistance> allPortDistances = new List<PortDistance>();

        for (int i = 0; i < allPorts.Count; i++)
        {
            PortDistance portDistance = new PortDistance();

            portDistance.distance = CalculateDistance(boatPos, allPorts[i].transform.position);

            portDistance.name = allPorts[i].name;

            allPortDistances.Add(portDistance);
        }

        allPortDistances = allPortDistances.OrderBy(cond => cond.distance).ToList();

        return GetSOSTransform(allPortDistances[0].name);
    }

    /// <summary>
    /// Ranks ports the same way as GetClosestSOSTransform and returns the nearest port's parking
    /// marker.
    /// </summary>
    public Transform GetClosestParkingTransform()
    {
        Vector3 boatPos = LevelManager.Instance.GetBoatPosition();

        List<PortDistance> allPortDistances = new List<PortDistance>();

        for (int i = 0; i < allPorts.Count; i++)
        {
            PortDistance portDistance = new PortDistance();

            portDistance.distance = CalculateDistance(boatPos, allPorts[i].transform.position);

            portDistance.name = allPorts[i].name;

            allPortDistances.Add(portDistance);
        }

        allPortDistances = allPortDistances.OrderBy(cond => cond.distance).ToList();

        return GetParkingTransform(allPortDistances[0].name);
    }

    /// <summary>
    /// Ranks ports the same way and returns only the nearest port's name.
    /// </summary>
    public AllPorts GetClosestPortName()
    {
        Vector3 boatPos = LevelManager.Instance.GetBoatPosition();

        List<PortDistance> allPortDistances = new List<PortDistance>();

        for (int i = 0; i < allPorts.Count; i++)
        {
            PortDistance portDistance = new PortDistance();

            portDistance.distance = CalculateDistance(boatPos, allPorts[i].transform.position);

            portDistance.name = allPorts[i].name;

            allPortDistances.Add(portDistance);
        }

        allPortDistances = allPortDistances.OrderBy(cond => cond.distance).ToList();

        return allPortDistances[0].name;
    }

    /// <summary>
    /// First throws InvalidOperationException when no port has this name; the same holds for every
    /// name lookup below.
    /// </summary>
    public Transform GetSOSTransform(AllPorts port)
    {
        return allSosPoint.First(cond => cond.name == port).transform;
    }

    /// <summary>
    /// Removes only the "_ParentObjects" child created by LoadPort; the markers under the port
    /// stay. A load still waiting for its frame makes no child, and stops on its own.
    /// </summary>
    private void DestoryPort(AllPorts port)
    {
        Transform portPoint = allPorts.First(cond => cond.name == port).transform;
        Transform parentObjects = portPoint.Find(port + "_ParentObjects");
        if (parentObjects != null)
            Destroy(parentObjects.gameObject);
    }

    public Transform GetPortTransform(AllPorts port)
    {
        return allPorts.First(cond => cond.name == port).transform;
    }

    public Transform GetParkingTransform(AllPorts port)
    {
        return allParkings.First(cond => cond.name == port).transform;
    }

    public Transform GetStartTransform(AllPorts port)
    {
        return allStartPoints.First(cond => cond.name == port).transform;
    }

    public Transform GetFuelTransform(AllPorts port)
    {
        return allFuels.First(cond => cond.name == port).transform;
    }

    public Transform GetRepairTransform(AllPorts port)
    {
        return allRepairs.First(cond => cond.name == port).transform;
    }

    public Transform GetSelectMissionTransform(AllPorts port)
    {
        return allSelectMissionPoint.First(cond => cond.name == port).transform;
    }

    /// <summary>
    /// The first yield delays work by one frame; a port hidden again in that frame loads nothing.
    /// The data load is read right after the call, so portBuildings must already hold this port's
    /// graphics when Load returns; it uses whatever LoadComplete last stored.
    /// </summary>
    private IEnumerator LoadPort(ReferencePoint port, float timeToWait, bool async)
    {
        yield return null;
        if (!port.isActive)
            yield break;
        SaveManager.Instance.Load<PortGraphics>("PortFiles/" + port.name, LoadComplete, false, true);

        // Named so DestoryPort can find it with Find and remove every loaded building in one call.
        GameObject parentPort = new GameObject(port.name + "_ParentObjects");
        parentPort.transform.SetParent(port.transform);
        parentPort.transform.localPosition = Vector3.zero;
        parentPort.transform.localEulerAngles = Vector3.zero;

        // With async false, each Load is started without waiting. The synchronous branch of Load
        // has no yield, so every prefab is placed within this frame. With async true, each load is
        // awaited and then followed by a pause of timeToWait seconds. UpdatePorts passes false
        // with no delay.
        for (int i = 0; i < portBuildings.lowBuildings.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + portBuildings.lowBuildings[i].prefabName, parentPort.transform, portBuildings.lowBuildings[i].transform, async));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + portBuildings.lowBuildings[i].prefabName, parentPort.transform, portBuildings.lowBuildings[i].transform, async));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < portBuildings.lowProps.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + portBuildings.lowProps[i].prefabName, parentPort.transform, portBuildings.lowProps[i].transform, async));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + portBuildings.lowProps[i].prefabName, parentPort.transform, portBuildings.lowProps[i].transform, async));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        // Quality tiers accumulate: Low stops after the low buildings and props, Medium adds the
        // medium set, and any other level also adds the high set.
        if (GameManager.Instance.SettingsManager.QualityLevel == QualityLevel.Low)
            yield break;

        for (int i = 0; i < portBuildings.mediumBuildings.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + portBuildings.mediumBuildings[i].prefabName, parentPort.transform, portBuildings.mediumBuildings[i].transform, async));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + portBuildings.mediumBuildings[i].prefabName, parentPort.transform, portBuildings.mediumBuildings[i].transform, async));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < portBuildings.mediumProps.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + portBuildings.mediumProps[i].prefabName, parentPort.transform, portBuildings.mediumProps[i].transform, async));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + portBuildings.mediumProps[i].prefabName, parentPort.transform, portBuildings.mediumProps[i].transform, async));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        if (GameManager.Instance.SettingsManager.QualityLevel == QualityLevel.Medium)
            yield break;

        for (int i = 0; i < portBuildings.highBuildings.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + portBuildings.highBuildings[i].prefabName, parentPort.transform, portBuildings.highBuildings[i].transform, async));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + portBuildings.highBuildings[i].prefabName, parentPort.transform, portBuildings.highBuildings[i].transform, async));
                yield return new WaitForSeconds(timeToWait);
            }
        }

        for (int i = 0; i < portBuildings.highProps.Count; i++)
        {
            if (!async)
                StartCoroutine(Load("Buildings/" + portBuildings.highProps[i].prefabName, parentPort.transform, portBuildings.highProps[i].transform, async));
            else
            {
                yield return StartCoroutine(Load("Buildings/" + portBuildings.highProps[i].prefabName, parentPort.transform, portBuildings.highProps[i].transform, async));
                yield return new WaitForSeconds(timeToWait);
            }
        }
    }

    private void LoadComplete(PortGraphics data, SaveResult result, string message)
    {
        // On failure portBuildings keeps its earlier value and the failure is only logged.
        if (result == SaveResult.Success)
            portBuildings = data;
        else
            Debug.Log(data + " " + result + " " + message);
    }

    /// <summary>
    /// The async branch polls the request once per frame until it is done. Either branch then
    /// places the instance using the saved local position, rotation and scale relative to parent.
    /// The name gets the parent name appended, e.g.
    /// "&lt;prefab&gt;(Clone)_&lt;port&gt;_ParentObjects".
    /// </summary>
    private IEnumerator Load(string path, Transform parent, SerializableTransform serializableTransform, bool async)
    {
        GameObject building;
        if (async)
        {
            ResourceRequest request = Resources.LoadAsync<GameObject>(path);
            while (!request.isDone)
            {
                yield return null;
            }
            building = Instantiate((GameObject)request.asset);
        }
        else
        {
            building = Instantiate(Resources.Load<GameObject>(path));
        }

        building.transform.SetParent(parent);
        building.transform.localPosition = serializableTransform.position;
        building.transform.localEulerAngles = serializableTransform.rotation;
        building.transform.localScale = serializableTransform.scale;
        building.name += "_" + parent.name;
    }
}
