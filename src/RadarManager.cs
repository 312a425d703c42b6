/*
 * Draws a minimap radar. Each port gets a pin placed by scaling its world x/z position into map
 * units; the map then scrolls to keep the boat centered and turns with the boat's heading while a
 * sweep graphic spins. Initialize must run first: it fetches ports, boat and map from the
 * LevelManager, builds the pins and only then lets Update work. Each refresh moves pins, map and
 * destination arrow and updates the distance text. Coming within range of the destination raises
 * the static onPortLimitReached event once per destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RadarManager : MonoBehaviour
{
    private GameStatusTracker gameStatus;
    [SerializeField] private GameObject portPrefab;
    [SerializeField] private Transform radarScan;

    [SerializeField] private Transform radarDestination;
    [SerializeField] private Transform playerOnRadar;

    [SerializeField] private Transform scrollRectMap;
    [SerializeField] private Transform zoomMap;

    [SerializeField] private Text distanceToDetinationText;

    [SerializeField] private Sprite normalPinSprite;
    [SerializeField] private Sprite destinationPinSprite;
    [SerializeField] private Sprite normalOilRigSprite;
    [SerializeField] private Sprite destinationOilRigSprite;
    
    #region Private variables
    /// <summary>
    /// Map size in UI units and the world area it covers; their ratios give the per-axis scale,
    /// e.g. 4150 / 40000 = 0.10375 and 2048 / 20000 = 0.1024.
    /// </summary>
    private float mapWidth = 4150;
    private float mapHeight = 2048;

    private Vector2 gridWorldSize = new Vector2(40000, 20000);
    private float mapXScale;
    private float mapYScale;

    /// <summary>
    /// Index-aligned lists: entry i of each belongs to the same port, which UpdatePortsOnMap relies
    /// on to copy positions across.
    /// </summary>
    private List<GameObject> portListObjects;
    private List<GameObject> portListObjectsOverlay;

    private PortProperties portsProperties;
    /// <summary>
    /// The overlay pin currently highlighted as destination, or null when none; it is matched by
    /// GameObject name against the saved destination name.
    /// </summary>
    private GameObject destinationPort;
    private Transform destinationPortTransform;

    private bool initialized;
    private Transform boatTransform;
    private Transform mapTransform;

    /// <summary>
    /// Starts equal to timeToRefresh in Initialize, so the first refresh happens on the first
    /// Update frame.
    /// </summary>
    private float elapsedTimeToRefresh;
    private float timeToRefresh = 0.1f;

    private float zoomVal = 0.5f;
    private float minZoomVal = 0.5f;
    private float maxZoomVal = 2;
    #endregion

    /// <summary>
    /// Static, so subscribers hear it whichever RadarManager raises it; the null check below skips
    /// the call when nobody is subscribed.
    /// </summary>
    public static event PortLimitReached onPortLimitReached;

    public delegate void PortLimitReached();

    public static void TriggerPortLimitReachedEvent()
    {
        if (onPortLimitReached != null)
        {
            onPortLimitReached();
        }
    }
    
    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            }

            return gameStatus;
        }
    }

    private float portLimitDistance = 0;
    private bool portLimitReached;
    public void Initialize()
    {
        //Radar limit ---> make possible to select port
        portLimitDistance = 200;
        //Calculations based on radar action range

        mapXScale = (mapWidth / gridWorldSize.x);
        mapYScale = (mapHeight / gridWorldSize.y);

        elapsedTimeToRefresh = timeToRefresh;
        // Port data must be fetched before PopulateMap reads it; initialized is set last so Update
        // stays idle until the pin lists exist.
        portsProperties = LevelManager.Instance.GetPortList();
        BoatTransform = LevelManager.Instance.GetBoatTransform();
        mapTransform = LevelManager.Instance.GetMapTransform();

        // Once a docking mode is chosen the limit is marked as already reached, so the proximity
        // event cannot fire until RemoveDestinationImage clears the flag.
        if (GameStatus.DockingMode != DockingMode.None)
        {
            portLimitReached = true;
        }

        PopulateMap();
        initialized = true;
    }

    /// <summary>
    /// Re-queries the LevelManager whenever the cached reference is null, which by Unity's
    /// overloaded equality also covers a destroyed boat object.
    /// </summary>
    private Transform BoatTransform
    {
        get
        {
            if (boatTransform == null)
            {
                boatTransform = LevelManager.Instance.GetBoatTransform();
            }

            return boatTransform;
        }
        set => boatTransform = value;
    }

    #region Populate Radar

    /// <summary>
    /// Creates two objects per port: a hidden copy under the prefab's parent, placed by
    /// CalculatePortMapPosition, and a visible overlay cloned from it under zoomMap's parent. The
    /// clone of the inactive copy starts inactive, so it is switched on; its name is the port name
    /// that UpdateDestinationPort matches.
    /// </summary>
    private void PopulateMap()
    {
        portListObjects = new List<GameObject>();
        portListObjectsOverlay = new List<GameObject>();

        for (int i = 0; i < portsProperties.portList.Count; i++)
        {
            var port = portsProperties.portList[i];

            var portObject = Instantiate(portPrefab.gameObject);
            portObject.transform.SetParent(portPrefab.transform.parent, false);
            portObject.name = port.portName;
            portObject.transform.localPosition = CalculatePortMapPosition(port);
            var portTag = portObject.GetComponent<PortNameTag>();
            portObject.SetActive(false);

            if (port.oilRig)
            {
                portTag.SetPinImage(normalOilRigSprite);
            }
            else
            {
                portTag.SetPinImage(normalPinSprite);
            }

            portListObjects.Add(portObject);

            var overlayObject = Instantiate(portObject);
            // Parented beside zoomMap rather than under it, with scale forced to one, so later
            // zoom changes to zoomMap do not resize the overlay pin.
            overlayObject.transform.SetParent(zoomMap.parent);
            overlayObject.transform.localScale = Vector3.one;
            overlayObject.name = port.portName;
            var overlayTag = overlayObject.GetComponent<PortNameTag>();
            overlayObject.SetActive(true);

            if (port.oilRig)
            {
                overlayTag.SetPinImage(normalOilRigSprite);
            }
            else
            {
                overlayTag.SetPinImage(normalPinSprite);
            }

            portListObjectsOverlay.Add(overlayObject);
        }
    }

    /// <summary>
    /// World x and z (the horizontal plane) become map x and y; e.g. a port at x 10000, z 5000
    /// lands at (1037.5, 512, 0).
    /// </summary>
    private Vector3 CalculatePortMapPosition(PortSettings port)
    {
        var posX = port.portPosition.position.x;
        var posY = port.portPosition.position.z;

        return new Vector3(mapXScale * posX, mapYScale * posY, 0);
    }

    #endregion

    #region Update Radar

    private void RefreshRadar()
    {
        elapsedTimeToRefresh += Time.deltaTime;
        if (elapsedTimeToRefresh >= timeToRefresh)
        {
            elapsedTimeToRefresh = 0;
            UpdateRadar();
        }
    }

    private void UpdateRadar()
    {
        UpdatePortsOnMap();
        // The boat's offset from mapTransform is scaled to map units and negated, so the scroll
        // map moves the opposite way and the boat stays at the radar's center.
        scrollRectMap.localPosition = -CalculateBoatMapPosition();
        zoomMap.localEulerAngles = new Vector3(0, 0, BoatTransform.eulerAngles.y);

        UpdateDestinationPort();
        CalculateDistanceToDestination();
    }

    private void UpdatePortsOnMap()
    {
        for (int i = 0; i < portListObjects.Count; i++)
        {
            portListObjectsOverlay[i].transform.position = portListObjects[i].transform.position;
        }
    }

    // ReSharper disable Unity.PerformanceAnalysis
    private Vector3 CalculateBoatMapPosition()
    {
        // Boat position relative to the map origin, scaled like the ports; an offset of (2000,
        // 1000) gives (207.5, 102.4, 0).
        var posX = BoatTransform.position.x - mapTransform.position.x;
        var posY = BoatTransform.position.z - mapTransform.position.z;

        return new Vector3(mapXScale * posX, mapYScale * posY, 0);
    }

    /// <summary>
    /// Keeps the highlighted pin in step with the saved destination name: with no current pin it
    /// highlights the matching overlay, and when the name has changed it restores the old pin
    /// first. Both paths pick the destination sprite by oilRig and find the parking transform by
    /// parsing the name into AllPorts, so the name must be an AllPorts member or Enum.Parse throws.
    /// </summary>
    private void UpdateDestinationPort()
    {
        if (LevelManager.Instance.levelComplete)
        {
            return;
        }

        if (string.IsNullOrEmpty(GameStatus.GetDestinationPort()))
        {
            return;
        }

        var port = portsProperties.portList.FirstOrDefault(cond => cond.portName == GameStatus.GetDestinationPort());

        if (destinationPort == null)
        {
            destinationPort = portListObjectsOverlay.FirstOrDefault(cond => cond.name == GameStatus.GetDestinationPort());

            if (port.oilRig)
            {
                destinationPort.GetComponent<PortNameTag>()
                    .SetPinImage(destinationOilRigSprite);
            }
            else
            {
                destinationPort.GetComponent<PortNameTag>()
                    .SetPinImage(destinationPinSprite);
            }

            destinationPortTransform = LevelManager.Instance.GetParkingTransform(
                (AllPorts) Enum.Parse(typeof(AllPorts),
                    GameStatus.GetDestinationPort()));
        }
        else if (destinationPort.name != GameStatus.GetDestinationPort())
        {
            // The old pin gets its normal sprite back and the proximity event is re-armed.
            var oldPort = portsProperties.portList.FirstOrDefault(cond => cond.portName == destinationPort.name);
            destinationPort.GetComponent<PortNameTag>().SetPinImage(oldPort.oilRig ? normalOilRigSprite : normalPinSprite);
            portLimitReached = false;
            destinationPort = portListObjectsOverlay.FirstOrDefault(cond => cond.name == GameStatus.GetDestinationPort());
            if (port.oilRig)
            {
                destinationPort.GetComponent<PortNameTag>()
                    .SetPinImage(destinationOilRigSprite);
            }
            else
            {
                destinationPort.GetComponent<PortNameTag>()
                    .SetPinImage(destinationPinSprite);
            }

            destinationPortTransform = LevelManager.Instance.GetParkingTransform(
                (AllPorts) Enum.Parse(typeof(AllPorts),
                    GameStatus.GetDestinationPort()));
        }
    }

    //public method called in GuiManager to keep 1 function
    public void RemoveDestinationImage()
    {
        // Restores the normal sprite, clears the destination and re-arms the proximity event; if a
        // destination is still saved, the next UpdateDestinationPort highlights it again.
        if (destinationPort != null)
        {
            var port =
                portsProperties.portList.FirstOrDefault(
                    cond => cond.portName == GameStatus.GetDestinationPort());

            if (port.oilRig)
            {
                destinationPort.GetComponent<PortNameTag>().SetPinImage(normalOilRigSprite);
            }
            else
            {
                destinationPort.GetComponent<PortNameTag>().SetPinImage(normalPinSprite);
            }

            destinationPort = null;
            portLimitReached = false;
            destinationPortTransform = null;
        }
    }

    /// <summary>
    /// Measures world distance from the boat to the destination's parking transform, points the
    /// radar arrow at it and shows the distance in the text; with no destination it hides the arrow
    /// and shows a dash.
    /// </summary>
    private void CalculateDistanceToDestination()
    {
        if (destinationPort != null)
        {
            var position = destinationPortTransform.position;
            distanceToDestination = Vector3.Distance(BoatTransform.position, position);

            // Signed yaw about the up axis, negated for the arrow's UI z rotation; a target 30
            // degrees to the right gives +30 and an arrow rotation of -30.
            float signedAngle = Vector3.SignedAngle(BoatTransform.forward,
                position - BoatTransform.position, Vector3.up);
            radarDestination.localEulerAngles = new Vector3(0, 0, -signedAngle);

            //Will only work if port is active for this boat
            if (distanceToDestination <= portLimitDistance && !portLimitReached)
            {
                portLimitReached = true;
                TriggerPortLimitReachedEvent();
            }

            // The limit check above uses raw world units and the display value is divided
            // afterwards; e.g. 1500 units is checked against 200, then shown as 150.
            distanceToDestination /= 10;
            distanceToDetinationText.text = destinationPort.name + ": " +
                    GeneralFunctions.GetDistance(distanceToDestination) + GeneralFunctions.GetDistanceUnit();

            var distanceFromPlayerToDestination = Vector3.Distance(playerOnRadar.position, radarDestination.GetChild(0).transform.position);
            var distanceFromPlayerToDestinationPin = Vector3.Distance(playerOnRadar.position, destinationPort.transform.position);

            // The arrow is shown while its first child is at least as close to the player icon as
            // the destination pin is, and hidden once the pin is nearer; activeInHierarchy checks
            // avoid repeated SetActive calls.
            if (distanceFromPlayerToDestination <= distanceFromPlayerToDestinationPin)
            {
                if (!radarDestination.gameObject.activeInHierarchy)
                {
                    radarDestination.gameObject.SetActive(true);
                }
            }
            else
            {
                if (radarDestination.gameObject.activeInHierarchy)
                {
                    radarDestination.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (radarDestination.gameObject.activeInHierarchy)
            {
                radarDestination.gameObject.SetActive(false);
            }

            distanceToDetinationText.text = "-";
        }
    }

    #endregion

    #region Zoom Radar

    /// <summary>
    /// Adds val times 0.5 to the uniform scale and clamps to 0.5 to 2; scale 1.5 with val 1 gives
    /// 2, and 0.5 with val -1 gives 0, clamped to 0.5.
    /// </summary>
    internal void ZoomMap(int val)
    {
        UpdatePortsOnMap();
        var scale = zoomMap.localScale.x;

        scale += val * zoomVal;

        if (scale <= minZoomVal)
        {
            scale = minZoomVal;
        }
        else if (scale >= maxZoomVal)
        {
            scale = maxZoomVal;
        }

        zoomMap.localScale = new Vector3(scale, scale, 1);
    }

    #endregion

    private float distanceToDestination;

    private void Update()
    {
        if (initialized && !LevelManager.Instance.isPaused)
        {
            // -360 degrees per 3 seconds, scaled by frame time: the sweep makes one full turn
            // every 3 seconds.
            radarScan.localEulerAngles += new Vector3(0, 0, -360 * Time.deltaTime / 3);
            RefreshRadar();
        }
    }
}
