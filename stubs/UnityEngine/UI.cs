// Stand-in for UnityEngine.UI's graphics and controls (Graphic, Text, Image, Selectable, Button,
// Slider, Scrollbar, InputField): holders of their values, with the controls' events raised as the
// game expects (a click invokes onClick, a changed value invokes onValueChanged).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Clamp(value, 0f, 1f); }
        }

        internal static float Clamp(float v, float min, float max)
        {
            return v < min ? min : v > max ? max : v;
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;

        // Also false when a CanvasGroup above (or on) this object is not interactable.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable) return false;
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float m_Value;

        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        // Read through the current range, so the order in which the values are set does not matter.
        public float value
        {
            get
            {
                float v = Image.Clamp(m_Value, minValue, maxValue);
                return wholeNumbers ? (float)System.Math.Round(v) : v;
            }
            set
            {
                float old = this.value;
                m_Value = value;
                if (this.value != old) onValueChanged.Invoke(this.value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        float m_Size = 0.2f;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Image.Clamp(value, 0f, 1f);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Image.Clamp(value, 0f, 1f); }
        }
    }

    public class InputField : Selectable
    {
        string m_Text = "";

        public int characterLimit { get; set; }
        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();

        // Setting the text raises onValueChanged when it changes; onEndEdit is raised by whoever
        // ends the edit (the host).
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
