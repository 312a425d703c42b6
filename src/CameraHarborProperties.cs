/*
 * Inspector-editable asset of harbor camera tuning values: default orbit distances, heights, zoom
 * and angle limits, plus separate framing values for a text body view and a flag view.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HarborCamera", menuName = "Properties/Harbor Camera", order = 4)]
public class CameraHarborProperties : ScriptableObject
{
    /// <summary>
    /// Each value starts from its field initializer on a new asset and can then be changed per
    /// asset in the inspector.
    /// </summary>
    [Header ("Default")]
public float distanceSemiaxaMare = 20;
    public float heightSemiaxaMare = 20;
    public float distanceSemiaxaMica = 10;
    public float heightSemiaxaMica = 6;
    public float maxZoomIn = 3;
    public float maxZoomOut = 6;
    public float maxRotationsOnX = 20;
    public float lookAtPointHeight = 10;
    public float defaultAngle = 220;
    public float frontAngleLimit = 250;
    public float backAngleLimit = 100;
    [Header("Text Body")]
    public float textAngle = 20;
    public float textHeight = 10;
    public float textDistance = 5;
    public float textLookAtPointHeight = 10;
    [Header("Flag")]
    public float flagAngle = 20;
    public float flagHeight = 10;
    public float flagDistance = 5;
    public float flagLookAtPointHeight = 10;
    public float backFocarZ = -40;
}
