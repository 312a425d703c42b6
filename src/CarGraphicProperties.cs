/*
 * On Awake, turns off each assigned light object and every child under peopleHolder, skipping
 * fields left unassigned.
 */
using UnityEngine;

public class CarGraphicProperties : MonoBehaviour
{
    public Transform SteeringWheelGraphic;
    public GameObject brakeLights;
    public GameObject reverseLights;
    public GameObject leftLight;
    public GameObject rightLight;

    public Transform peopleHolder;
    public GameObject driver;

    void Awake()
    {
        if (brakeLights != null)
        {
            brakeLights.SetActive(false);
        }
        if (reverseLights != null)
        {
            reverseLights.SetActive(false);
        }
        if (leftLight != null)
        {
            leftLight.SetActive(false);
        }
        if (rightLight != null)
        {
            rightLight.SetActive(false);
        }
        if (peopleHolder != null)
        {
            // The children are deactivated, not destroyed, so the objects remain and can be
            // switched back on.
            for (int i = 0; i < peopleHolder.childCount; i++)
            {
                peopleHolder.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
