/*
 * A scrollable, zoomable map of ports that runs in one of two modes. With no LevelManager instance
 * it is a home-port picker for a new game. Otherwise it is the in-game map, showing the boat, the
 * ports and a line to the destination. Start sets up the mode's buttons, derives the world-to-map
 * scale and the pan bounds, then fills the legend and pins, and only then sets initialized so
 * Update starts reading camera input each frame to zoom and pan. In picker mode, tapping a port
 * pin stores it as the home port and loads the game scene. When auto-setting is on, OnDestroy uses
 * an averaged FPS reading to choose quality and resolution levels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapPopup : GenericPopup
{
    [SerializeField] private GameObject pinPortObject;
    [SerializeField] private Transform playerBoat;
    [SerializeField] private Transform scrollRectMap;
    [SerializeField] private Transform zoomMap;
    [SerializeField] private GameObject closeButton;
    [SerializeField] private GameObject playButton;
    [SerializeField] private Text playText;
    [SerializeField] private Text selectStartPortText;
    [SerializeField] private Sprite normalTagSprite;
    [SerializeField] private Sprite destinationTagSprite;
    [SerializeField] private Sprite normalPinSprite;
    [SerializeField] private Sprite destinationPinSprite;
    [SerializeField] private Sprite normalOilRigSprite;
    [SerializeField] private Sprite destinationOilRigSprite;
    [SerializeField] private Color destinationTextColor;
    [SerializeField] private Text legendText;
    [SerializeField] private List<LegendRow> legendRows;
    [SerializeField] private LineRenderer lineRenderer;
    /// <summary>
    /// Destination port
    /// </summary>
    private Transform destinationPortTransform;
    /// <summary>
    /// Port list loaded from Resources in Start; all pin placement, pin lookups and the home-port
    /// check read from it.
    /// </summary>
    private PortProperties portsProperties;
    private PortSettings destinationPort;
    private CameraInputProperties cameraInputProperties;
    /// <summary>
    /// Map units per world unit on X, derived in Start as mapWidth / gridWorldSize.x = 4150 / 40000
    /// = 0.10375.
    /// </summary>
    private float mapXScale;
    /// <summary>
    /// Map units per world unit on the world Z axis: 2048 / 20000 = 0.1024.
    /// </summary>
    private float mapYScale;
    /// <summary>
    /// The popup's own RectTransform; its rect is the visible viewport whose size bounds panning.
    /// </summary>
    private RectTransform scrollRect;
    /// <summary>
    /// Half of the overflow of the scaled map past the viewport, which is the pan limit at zoom 1;
    /// set in Start.
    /// </summary>
    private float maxWidth;
    private float maxHeight;
    private float mapWidth = 4150f;
    private float mapHeight = 2048f;
    /// <summary>
    /// Current scale of zoomMap, kept in [maxZoomOut, maxZoomIn] by ZoomCamera and read by
    /// ScrollMap to widen the pan limits as zoom grows.
    /// </summary>
    private float zoomValue = 1f;
    private CameraInput cameraInput;
    /// <summary>
    /// Gates Update: it is false until Start has built the map and is set back to false once a
    /// scene load is requested, so input stops moving the map.
    /// </summary>
    private bool initialized;
    private List<Vector3> pathPoints;
    /// <summary>
    /// World extent in units (X by Z) that the map image spans.
    /// </summary>
    private Vector2 gridWorldSize = new Vector2(40000f, 20000f);
    private float zoomFactorWidth;
    private float zoomFactorHeight;
    private float maxZoomOut = 1f;
    private float maxZoomIn = 2f;
    /// <summary>
    /// Used only to size the pan limits, not to scale the map itself.
    /// </summary>
    private float scale = 0.6f;
    private GameObject destinationPortOnMap;
    #region GenericPopup
    public override void Start()
    {
        base.Start();
        mapXScale = mapWidth / gridWorldSize.x;
        mapYScale = mapHeight / gridWorldSize.y;
        //Port Properties Loader
        portsProperties = Resources.Load<PortProperties>("PortProperties");
        //NewGamePopup generate Map Mode
        if (LevelManager.Instance == null)
        {
            // Picker mode has no level to borrow camera input from, so it builds and initializes
            // its own CameraInput, which Update then polls.
            cameraInput = new CameraInput();
            cameraInput.InitializeInput();
            closeButton.SetActive(false);
            playButton.SetActive(true);
            playText.text = TextLoaderManager.GetText(TextIds.Play.ToString());
            selectStartPortText.gameObject.SetActive(true);
            selectStartPortText.text = TextLoaderManager.GetText(TextIds.SelectYourHomePort.ToString());
            lineRenderer.gameObject.SetActive(false);
            
            //Game Manager Instance
            if (GameManager.Instance.SettingsManager.autoSet)
            {
                // Spawned only when auto-setting is on, so that OnDestroy has an FPS average from
                // this scene to choose quality levels.
                GameObject performanceTestObjects = Instantiate(Resources.Load("ObjectsForPerformanceTest")) as GameObject;
            }
        }
        else //well, show in game map
        {
            closeButton.SetActive(true);
            playButton.SetActive(false);
            selectStartPortText.gameObject.SetActive(false);
        }
        //Destination port
        destinationPort = portsProperties.portList.FirstOrDefault(cond => cond.portName == GameStatus.GetDestinationPort());
        scrollRect = this.transform.GetComponent<RectTransform>();
        // Example: a viewport 1000 wide gives (4150 × 0.6 − 1000) / 2 = 745 as the horizontal pan
        // limit at zoom 1.
        maxWidth = (mapWidth * scale - scrollRect.rect.width) / 2f;
        maxHeight = (mapHeight * scale - scrollRect.rect.height) / 2f;
        UpdateLegend();
        PopulateMap();
        // Starting scale of 1.5 lies inside [1, 2], so the first ZoomCamera call with no input
        // keeps it.
        zoomMap.localScale = new Vector3(1.5f, 1.5f, 1f);
        // Set last, so Update never zooms or pans before the pins and bounds exist.
        initialized = true;
    }

    /// <summary>
    /// Each legend row gets the localized text keyed by its symbol enum name, prefixed with " - ".
    /// </summary>
    void UpdateLegend()
    {
        legendText.text = TextLoaderManager.GetText(TextIds.Legend.ToString());

        for (int i = 0; i < legendRows.Count; i++)
        {
            legendRows[i].textDescription.text = " - " + TextLoaderManager.GetText(legendRows[i].symbol.ToString());
        }
    }

    public override void TapButtonSound()
    {

    }

    /// <summary>
    /// Dispatches by the tapped GameObject's name. The checks are independent ifs, so more than one
    /// can run for a single tap.
    /// </summary>
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        Debug.Log(button.name);
        if (button.name == "CloseButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            ClosePopup();
        }
        if (button.name == "PlayButton")
        {
            SoundLoader.AddFxSound(SoundNames.PlayButton);
            // The Play button starts from whatever GameStatus.defaultPort already holds.
            GameStatus.SetCurrentPort(GameStatus.defaultPort.ToString());
            AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
            // Stops Update from panning while the loading screen takes over.
            initialized = false;
        }
        //new game
        if (LevelManager.Instance == null && button.name != "MoveCameraButton" && CheckIfPortExist(button.name))
        {
            // Port pins are named after their portName in PopulateMap, so a pin's name is its port
            // id. Oil rigs fail CheckIfPortExist and cannot be picked as a home port. The name is
            // then parsed as an AllPorts member.
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            GameStatus.defaultPort = (AllPorts)System.Enum.Parse(typeof(AllPorts), button.name);
            GameStatus.SetCurrentPort(GameStatus.defaultPort.ToString());
            AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
            initialized = false;
        }
    }

    /// <summary>
    /// Check if port is present on the list ports, used for show minimap
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private bool CheckIfPortExist(string name)
    {
        // Linear scan of the port list. A port counts only when its name matches and it is not an
        // oil rig, so rig names return false.
        for (int i = 0; i < portsProperties.portList.Count; i++)
        {
            if(portsProperties.portList[i].portName == name && !portsProperties.portList[i].oilRig)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Update
    private void Update()
    {
        if (!initialized)
        {
            return;
        }

        if (LevelManager.Instance == null)
        {
            // In picker mode input comes from the popup's own CameraInput; in game it comes from
            // the level's.
            cameraInputProperties = cameraInput.GetCameraInput();
        }
        else
        {
            cameraInputProperties = LevelManager.Instance.cameraInput.GetCameraInput();
        }
        
        // Zoom runs before scroll, so ScrollMap computes its bounds from this frame's zoomValue.
        ZoomCamera(cameraInputProperties.zoomInOutCamera);
        ScrollMap(cameraInputProperties.rotateCamera);
    }

    private void ScrollMap(Vector2 rotateCamera)
    {
        Vector3 scrollRectPos = scrollRectMap.localPosition;

        // Input axes are swapped and negated: the y component moves the map on X and the x
        // component moves it on Y, each doubled.
        scrollRectPos += new Vector3(-rotateCamera.y * 2f, -rotateCamera.x * 2f, 0.0f);
        // Pan limit = maxWidth + w/2 − (w/2)/zoom. With w = 1000 and maxWidth = 745, zoom 1 gives
        // 745 and zoom 2 gives 745 + 500 − 250 = 995, so zooming in allows more panning.
        zoomFactorWidth = maxWidth + scrollRect.rect.width / 2f - (scrollRect.rect.width / 2f) / zoomValue;
        zoomFactorHeight = maxHeight + scrollRect.rect.height / 2f - (scrollRect.rect.height / 2f) / zoomValue;

        //Clamp X
        if (scrollRectPos.x > zoomFactorWidth)
        {
            // Each axis is clamped on its own to the symmetric range [−limit, +limit].
            scrollRectPos = new Vector3(zoomFactorWidth, scrollRectPos.y, 1f);
        }
        else if (scrollRectPos.x < -zoomFactorWidth)
        {
            scrollRectPos = new Vector3(-zoomFactorWidth, scrollRectPos.y, 1f);
        }

        //Clamp Y
        if (scrollRectPos.y > zoomFactorHeight)
        {
            scrollRectPos = new Vector3(scrollRectPos.x, zoomFactorHeight, 1f);
        }
        else if (scrollRectPos.y < -zoomFactorHeight)
        {
            scrollRectPos = new Vector3(scrollRectPos.x, -zoomFactorHeight, 1f);
        }

        scrollRectMap.localPosition = scrollRectPos;
    }

    private void ZoomCamera(float zoomInOutCamera)
    {

        // Input is doubled and negated, so positive input shrinks the map.
        float zoomCam = -zoomInOutCamera * 2f;

        // Example: scale 1.5 with input 0.1 gives 1.5 − 0.2 = 1.3, which is kept. Input −0.4 gives
        // 2.3, which is above 2, so zoomValue becomes 2.
        if (zoomMap.localScale.x + zoomCam > maxZoomIn)
        {
            zoomValue = maxZoomIn;
        }
        else if (zoomMap.localScale.x + zoomCam < maxZoomOut)
        {
            zoomValue = maxZoomOut;
        }
        else
        {
            zoomValue = zoomMap.localScale.x + zoomCam;
        }
        zoomMap.localScale = new Vector3(zoomValue, zoomValue, 1f);
    }
    #endregion

    private Position GetCorrectAlignament(string cityName)
    {
        // Chooses which side of the pin the name tag sits on: Beirut goes above, the four listed
        // ports go to the right, and every other port goes to the left.
        if(cityName == AllPorts.Beirut.ToString())
        {
            return Position.Up;
        }else if(cityName == AllPorts.Victoria.ToString() || cityName == AllPorts.Palma.ToString() || cityName == AllPorts.Hyperion.ToString()
            || cityName == AllPorts.Izmir.ToString() )
        {
            return Position.Right;
        }
        else
        {
            return Position.Left;
        }
    }

    /// <summary>
    /// Populates the map with markers.
    /// </summary>
    private void PopulateMap()
    {
        //destination port
        if(!string.IsNullOrEmpty(GameStatus.GetDestinationPort()))
        {
            // Pins are copies of the pinPortObject template placed under the same parent.
            // SetParent with false keeps the local values, so localPosition is in map space.
            destinationPortOnMap = Instantiate(pinPortObject);
            destinationPortOnMap.transform.SetParent(pinPortObject.transform.parent, false);
            destinationPortOnMap.transform.localPosition = CalculatePortMapPosition(destinationPort);
            destinationPortOnMap.name = destinationPort.portName;
            Sprite portSprite;
            // The destination uses its own pin, tag sprite and text colour, with a rig sprite when
            // it is an oil rig.
            portSprite = destinationPort.oilRig ? destinationOilRigSprite : destinationPinSprite;
            destinationPortOnMap.GetComponent<PortNameTag>().SetPortInfo(GameStatus.GetDestinationPort(), GetCorrectAlignament(destinationPort.portName), portSprite, destinationTagSprite, destinationTextColor);
            destinationPortOnMap.gameObject.SetActive(true);
        }

        //generate boat position
        if (LevelManager.Instance == null)
        {
            //show minimap new game mode
            playerBoat.gameObject.SetActive(false);
        }
        else
        {
            // The boat is placed from its world position relative to the level's map origin.
            playerBoat.localPosition = CalculateBoatMapPosition();
            // The boat's heading around world Y becomes a negated rotation around the map's Z
            // axis.
            playerBoat.localEulerAngles = new Vector3(0f, 0f, -LevelManager.Instance.GetBoatTransform().eulerAngles.y);
            // Shifting the scroll content by the negative boat position centres the view on the
            // boat.
            scrollRectMap.localPosition = -playerBoat.localPosition;
        }

        if (!string.IsNullOrEmpty(GameStatus.GetDestinationPort()))
        {
            //Path points
            pathPoints = new List<Vector3>();
            // A two-point line from the boat marker to the destination pin, both in the same local
            // map space.
            pathPoints.Add(new Vector3(playerBoat.localPosition.x, playerBoat.localPosition.y, 0f));
            pathPoints.Add(new Vector3(destinationPortOnMap.transform.localPosition.x, destinationPortOnMap.transform.localPosition.y, 0f));
            lineRenderer.positionCount = pathPoints.Count;
            lineRenderer.SetPositions(pathPoints.ToArray());
        }
        else
        {
            lineRenderer.gameObject.SetActive(false);
        }

        //populate ports
        for (int i = 0; i < portsProperties.portList.Count; i++)
        {
            // With a destination, every other port gets a normal pin and the destination is
            // skipped because it already has its own pin above.
            if (destinationPort != null) //destination port
            {
                if (portsProperties.portList[i].portName != destinationPort.portName)
                {
                    GameObject portPinMap = Instantiate(pinPortObject);
                    portPinMap.transform.SetParent(pinPortObject.transform.parent, false);
                    portPinMap.name = portsProperties.portList[i].portName;
                    portPinMap.transform.localPosition = CalculatePortMapPosition(portsProperties.portList[i]);
                    Sprite portSprite;
                    portSprite = portsProperties.portList[i].oilRig ? normalOilRigSprite : normalPinSprite;
                    portPinMap.GetComponent<PortNameTag>().SetPortInfo(portsProperties.portList[i].portName, GetCorrectAlignament(portsProperties.portList[i].portName), portSprite, normalTagSprite, Color.white);
                    portPinMap.SetActive(true);
                }
            }
            else
            {
                if (LevelManager.Instance == null)
                {
                    // In picker mode without a destination, only non-rig ports get pins, and
                    // SetPortInfo receives an extra true flag.
                    if (CheckIfPortExist(portsProperties.portList[i].portName))
                    {
                        GameObject portPinMap = Instantiate(pinPortObject);
                        portPinMap.transform.SetParent(pinPortObject.transform.parent, false);
                        portPinMap.name = portsProperties.portList[i].portName;
                        portPinMap.transform.localPosition = CalculatePortMapPosition(portsProperties.portList[i]);
                        Sprite portSprite;
                        portSprite = portsProperties.portList[i].oilRig ? normalOilRigSprite : normalPinSprite;
                        portPinMap.GetComponent<PortNameTag>().SetPortInfo(portsProperties.portList[i].portName, GetCorrectAlignament(portsProperties.portList[i].portName), portSprite, normalTagSprite, Color.white, true);
                        portPinMap.SetActive(true);
                    }
                }
                else
                {
                    // In game without a destination, every port, rigs included, gets a normal pin.
                    GameObject portPinMap = Instantiate(pinPortObject);
                    portPinMap.transform.SetParent(pinPortObject.transform.parent, false);
                    portPinMap.name = portsProperties.portList[i].portName;
                    portPinMap.transform.localPosition = CalculatePortMapPosition(portsProperties.portList[i]);
                    Sprite portSprite;
                    portSprite = portsProperties.portList[i].oilRig ? normalOilRigSprite : normalPinSprite;
                    portPinMap.GetComponent<PortNameTag>().SetPortInfo(portsProperties.portList[i].portName, GetCorrectAlignament(portsProperties.portList[i].portName), portSprite, normalTagSprite, Color.white);
                    portPinMap.SetActive(true);
                }
            }
        }
    }

    private Vector3 CalculatePortMapPosition(PortSettings port)
    {
        // World X maps to map X and world Z maps to map Y, with no offset. Example: a port at x
        // 20000, z 10000 lands at (2075, 1024).
        float x = port.portPosition.position.x;
        float y = port.portPosition.position.z;
        return new Vector3(mapXScale * x, mapYScale * y, 0.0f);
    }

    private Vector3 CalculateBoatMapPosition()
    {
        // Unlike ports, the boat is first made relative to the level's map position before
        // scaling.
        Vector3 boatPosition = LevelManager.Instance.GetBoatTransform().position;
        Vector3 mapPosition = LevelManager.Instance.GetMapPosition();
        float x = boatPosition.x - mapPosition.x;
        float y = boatPosition.z - mapPosition.z;
        return new Vector3(mapXScale * x, mapYScale * y, 0.0f);
    }

    [System.Serializable]
    public struct PortTag
    {
        public Position alignament;
        public Transform obj;
    }

    [System.Serializable]
    public struct LegendRow
    {
        public LegendSymbol symbol;
        public Text textDescription;
    }

    #region Back button override
    public override void BackButtonPresssed()
    {
        // In picker mode back does nothing, and the close button is hidden too, so a port must be
        // picked or Play pressed.
        if (LevelManager.Instance != null)
        {
            base.BackButtonPresssed();
        }
    }
    #endregion

    #region OnDestroy
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Runs only in picker mode with auto-setting on. The flag is cleared so the check happens
        // once.
        if (LevelManager.Instance == null) //newGame
        {
            if (GameManager.Instance.SettingsManager.autoSet)
            {
                GameManager.Instance.SettingsManager.autoSet = false;
                float fpsValue = FpsCounter.Instance.GetFPSAverage();
                // At 45 FPS or more: high quality and medium resolution. At 30 or less: low and
                // low. Anything in between, such as 38, gives medium for both.
                if (fpsValue >= 45) 
                {
                    GameManager.Instance.SettingsManager.QualityLevel = QualityLevel.High;
                    GameManager.Instance.SettingsManager.ResolutionLevel = QualityLevel.Medium;
                }
                else if (fpsValue <= 30) 
                {
                    GameManager.Instance.SettingsManager.QualityLevel = QualityLevel.Low;
                    GameManager.Instance.SettingsManager.ResolutionLevel = QualityLevel.Low;
                }
                else
                {
                    GameManager.Instance.SettingsManager.QualityLevel = QualityLevel.Medium;
                    GameManager.Instance.SettingsManager.ResolutionLevel = QualityLevel.Medium;
                }
                // The counter is torn down once its average has been read.
                FpsCounter.Instance.DestroyInstance();
            } 
        }
    }
    #endregion
}
