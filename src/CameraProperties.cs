/*
 * Inspector-editable asset of exterior orbit values (distance, height, zoom, rotation) and the
 * view angle limits for the interior and deck cameras.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Camera", menuName = "Properties/Camera", order = 3)]
public class CameraProperties : ScriptableObject
{
    [Header("Exterior")]
    public float distanceSemiaxaMare = 20;
    public float heightSemiaxaMare = 20;
    public float distanceSemiaxaMica = 10;
    public float heightSemiaxaMica = 6;
    /// <summary>
    /// This field has no initializer, so a new asset starts it at 0.
    /// </summary>
    public float maxZoomIn;
    public float maxZoomOut = 30;
    public float maxRotationsOnX = 20;


    [Header("Interior")]
    public float upLimit = -44;
    public float downLimit = 34;
    public float leftLimit = -45;
    public float rightLimit = 28;
    [Header("Deck")]
    public float upLimitDeck = -44;
    public float downLimitDeck = 34;
   
}
