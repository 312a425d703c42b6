using UnityEngine;

/// <summary>
/// The destination's parking spot. Each frame while the boat is on it, judges the boat and raises
/// onParking with the result and the heading difference in degrees; raises Outside once when the
/// boat leaves. The spot's local +z is the heading to park in.
/// </summary>
public class ParkingScript : MonoBehaviour
{
    public delegate void Parking(ParkingResult result, float angle);

    public static event Parking onParking;

    /// <summary>
    /// The spot is this many times the boat's length and beam.
    /// </summary>
    [SerializeField] float lengthFactor = 1.3f;
    [SerializeField] float beamFactor = 2f;
    /// <summary>
    /// Largest heading difference, in degrees, that still counts as parked the right way.
    /// </summary>
    [SerializeField] float perfectAngle = 30f;

    private float spotLength = 26f;
    private float spotBeam = 8f;
    private BoatEngine boat;
    private bool boatOnSpot;

    public void ScaleParkingSpot(float length, float beam)
    {
        spotLength = length * lengthFactor;
        spotBeam = beam * beamFactor;
        transform.localScale = new Vector3(spotBeam, 1f, spotLength);
    }

    private void Update()
    {
        if (boat == null)
        {
            boat = LevelManager.Instance != null ? LevelManager.Instance.boatEngine : null;
            if (boat == null)
            {
                boat = FindObjectOfType<BoatEngine>();
            }
            if (boat == null)
            {
                return;
            }
        }
        // Once the anchor is dropped the job is done and this spot is being removed.
        if (boat.GetAnchorStatus())
        {
            return;
        }

        Transform boatTransform = boat.transform;
        Vector3 boatForward = Flat(boatTransform.forward);
        Vector3 boatRight = Flat(boatTransform.right);
        float halfLength = boat.GetBoatDimmensionMare() / 2f;
        float halfBeam = boat.GetBoatDimmensionMica() / 2f;

        // Corners of the boat inside the spot; the centre alone counts as partly on.
        int cornersInside = 0;
        for (int i = 0; i < 4; i++)
        {
            Vector3 corner = boatTransform.position + boatForward * (i < 2 ? halfLength : -halfLength) + boatRight * (i % 2 == 0 ? halfBeam : -halfBeam);
            if (IsInside(corner))
            {
                cornersInside++;
            }
        }

        float angle = Vector3.Angle(boatForward, Flat(transform.forward));
        ParkingResult result;
        if (cornersInside == 4 && angle <= perfectAngle)
        {
            result = ParkingResult.PerfectParking;
        }
        else if (cornersInside == 4 && angle >= 180f - perfectAngle)
        {
            result = ParkingResult.WrongWay;
        }
        else if (cornersInside > 0 || IsInside(boatTransform.position))
        {
            result = ParkingResult.OnParking;
        }
        else
        {
            result = ParkingResult.Outside;
        }

        if (result == ParkingResult.Outside && !boatOnSpot)
        {
            return;
        }
        boatOnSpot = result != ParkingResult.Outside;
        if (onParking != null)
        {
            onParking(result, angle);
        }
    }

    private bool IsInside(Vector3 point)
    {
        Vector3 offset = point - transform.position;
        return Mathf.Abs(Vector3.Dot(offset, Flat(transform.right))) <= spotBeam / 2f
            && Mathf.Abs(Vector3.Dot(offset, Flat(transform.forward))) <= spotLength / 2f;
    }

    private static Vector3 Flat(Vector3 direction)
    {
        direction.y = 0;
        return direction.normalized;
    }
}
