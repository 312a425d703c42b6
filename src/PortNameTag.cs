/*
 * Shows a port's tag in one of several layouts that are picked by Position. It fills the chosen
 * layout's image and text, shows it, and sets the shared pin sprite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PortNameTag : MonoBehaviour {
  [System.Serializable]
  public class TagAlignament {
    public Position position;
    public Image tagImage;
    public Text portNameText;
  }

  [SerializeField]
  private List<TagAlignament> tagAlignament;

  [SerializeField]
  private Image pinImage;

  public void SetPortInfo(string name, Position pos, Sprite pinSprite,
                          Sprite tagSprite, Color textColor,
                          bool button = false) {
    // First throws InvalidOperationException when no layout has this position.
    TagAlignament ta = tagAlignament.First(cond => cond.position == pos);

    if (button) {
      // With button set, the tag image gains a MyButton and is renamed to the port name, so the
      // click events it raises carry that object.
      ta.tagImage.gameObject.AddComponent<MyButton>();
      ta.tagImage.gameObject.name = name;
    }

    ta.tagImage.sprite = tagSprite;
    pinImage.sprite = pinSprite;
    ta.portNameText.color = textColor;
    // The name is spaced by GeneralFunctions, then upper-cased.
    ta.portNameText.text = GeneralFunctions.AddSpaceInString(name).ToUpper();

    ta.tagImage.gameObject.SetActive(true);
  }

  public void SetPinImage(Sprite pinSprite) {
    if (pinImage.sprite != pinSprite) {
      pinImage.sprite = pinSprite;
    }
  }
}
