/*
 * Puts a given screenshot sprite into a public Image for display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenshot : MonoBehaviour {

    public Image displayImage;

    public void SetImage(Sprite screenshot)
    {
            displayImage.sprite = screenshot;
    }

}
