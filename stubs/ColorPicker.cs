// Stand-in for the uCPf colour picker: a component holding the picked colour; setting `color`
// raises OnChange with it (the paint and hull-text screens take their colours from OnChange).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace uCPf
{
    [Serializable]
    public struct HSV
    {
        public float h, s, v;

        public HSV(float h, float s, float v) { this.h = h; this.s = s; this.v = v; }
    }

    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color> { }

    public class ColorPicker : MonoBehaviour
    {
        public ColorChangedEvent OnChange = new ColorChangedEvent();
        [SerializeField] private Color pickedColor = Color.white;
        [SerializeField] private HSV pickedHsv = new HSV(0f, 0f, 1f);

        public Color color
        {
            get { return pickedColor; }
            set
            {
                pickedColor = value;
                OnChange.Invoke(value);
            }
        }

        public HSV hsv
        {
            get { return pickedHsv; }
            set { pickedHsv = value; }
        }

        // Nothing is drawn here: the picker's sliders and swatches are not built.
        public void UpdateUI() { }
    }
}
