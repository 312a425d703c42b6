/*
 * Displays a camera number as text on a serialized label.
 */
using UnityEngine;
using UnityEngine.UI;


public class MakeScreenshot : MonoBehaviour {
    [SerializeField] Text cameraNumberText;

    public void SetCameraNumberText(int nr)
    {
        cameraNumberText.text = nr.ToString();
    }

}
