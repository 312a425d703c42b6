using UnityEngine;

/// <summary>
/// The Harbor scene: the harbour's objects, its camera and the one boat shown at the quay. The title
/// screen loads the scene alone; the Game scene loads it beside the sea and shows it only while the
/// player is in the harbour.
/// </summary>
public class HarborManager : MonoBehaviour
{
    public static HarborManager Instance { get; private set; }

    [SerializeField] GameObject harbor = default;
    [SerializeField] Camera harborCamera = default;
    [SerializeField] Transform boatHolder = default;
    [SerializeField] CameraHarborProperties cameraHarborProperties = default;

    private BoatVisual boatVisual;
    private QualityLevel qualityLevel;

    private GameStatusTracker GameStatus
    {
        get
        {
            return Singleton<GameManager>.Instance.GameStatus;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows or hides the harbour's objects, the shown boat and the harbour's camera.
    /// </summary>
    public void ShowHarbor(bool show)
    {
        if (harbor != null)
        {
            harbor.SetActive(show);
        }
        if (boatHolder != null)
        {
            boatHolder.gameObject.SetActive(show);
        }
        if (harborCamera != null)
        {
            harborCamera.enabled = show;
        }
    }

    /// <summary>
    /// Replaces the shown boat with the graphics of the given one, in the harbour's state and with
    /// the player's saved look, or the default hull text and flag for a boat the player does not own.
    /// With resetCamera (entering the harbour) the camera goes back to its default place.
    /// </summary>
    public BoatVisual InstantiateBoat(BoatName boat, bool resetCamera = false)
    {
        if (boatVisual != null)
        {
            Destroy(boatVisual.gameObject);
            boatVisual = null;
        }

        GameObject prefab = Resources.Load<GameObject>("Boats/Graphics/" + boat.ToString());
        if (prefab == null)
        {
            Debug.LogError("No boat graphics for " + boat);
            return null;
        }
        GameObject boatObject = Instantiate(prefab, boatHolder, false);
        boatObject.name = boat.ToString();
        boatVisual = boatObject.GetComponentInChildren<BoatVisual>(true);
        if (boatVisual == null)
        {
            Debug.LogError("The boat graphics of " + boat + " have no BoatVisual");
            return null;
        }

        qualityLevel = Singleton<GameManager>.Instance.SettingsManager.QualityLevel;
        boatVisual.PrepareBoatForHarbor(qualityLevel);
        UpgradeVisual upgradeVisual = GameStatus.GetMyBoatVisualUpgrade(boat);
        if (upgradeVisual != null)
        {
            boatVisual.UpdateVisualUpgrades(upgradeVisual);
        }
        else
        {
            boatVisual.SetDefaultText();
            boatVisual.SetDefaultFlag();
        }

        if (resetCamera)
        {
            MoveCameraInPosition(CameraPosition.Default);
        }
        return boatVisual;
    }

    public BoatVisual GetBoatVisual()
    {
        return boatVisual;
    }

    /// <summary>
    /// Places the camera from the CameraHarborProperties. Angles are degrees around the boat, 0 at
    /// the bow and growing towards starboard. Default: on the ellipse around the boat (major
    /// semi-axis along its length), its height going from the minor axis height abeam to the major
    /// axis height at bow and stern, looking at the boat's centre raised by lookAtPointHeight. Body:
    /// textDistance from the boat's centre at textHeight, looking at textLookAtPointHeight. Flag: the
    /// same with the flag values around the stern point backFocarZ.
    /// </summary>
    public void MoveCameraInPosition(CameraPosition position)
    {
        if (harborCamera == null || cameraHarborProperties == null)
        {
            return;
        }
        CameraHarborProperties p = cameraHarborProperties;
        Transform boatTransform = boatHolder != null ? boatHolder : transform;
        Vector3 centre = boatTransform.position;
        Vector3 cameraPosition;
        Vector3 lookAtPoint;

        switch (position)
        {
            case CameraPosition.Body:
                lookAtPoint = centre + Vector3.up * p.textLookAtPointHeight;
                cameraPosition = centre + Direction(p.textAngle) * p.textDistance + Vector3.up * p.textHeight;
                break;
            case CameraPosition.Flag:
                Vector3 stern = boatTransform.TransformPoint(new Vector3(0, 0, p.backFocarZ));
                lookAtPoint = stern + Vector3.up * p.flagLookAtPointHeight;
                cameraPosition = stern + Direction(p.flagAngle) * p.flagDistance + Vector3.up * p.flagHeight;
                break;
            default:
                float angle = p.defaultAngle * Mathf.Deg2Rad;
                float alongLength = Mathf.Cos(angle);
                Vector3 onEllipse = new Vector3(Mathf.Sin(angle) * p.distanceSemiaxaMica, 0, alongLength * p.distanceSemiaxaMare);
                float height = Mathf.Lerp(p.heightSemiaxaMica, p.heightSemiaxaMare, alongLength * alongLength);
                lookAtPoint = centre + Vector3.up * p.lookAtPointHeight;
                cameraPosition = centre + boatTransform.rotation * onEllipse + Vector3.up * height;
                break;
        }

        harborCamera.transform.position = cameraPosition;
        harborCamera.transform.LookAt(lookAtPoint);
    }

    /// <summary>
    /// Applies a new quality level to the shown boat.
    /// </summary>
    public void RefreshScene(QualityLevel _qualityLevel)
    {
        qualityLevel = _qualityLevel;
        if (boatVisual != null)
        {
            boatVisual.PrepareBoatForHarbor(qualityLevel);
        }
    }

    private Vector3 Direction(float angle)
    {
        Transform boatTransform = boatHolder != null ? boatHolder : transform;
        float radians = angle * Mathf.Deg2Rad;
        return boatTransform.rotation * new Vector3(Mathf.Sin(radians), 0, Mathf.Cos(radians));
    }
}
