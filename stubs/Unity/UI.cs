// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the widgets
// hold the state that the scripts and the user set; the host calls an EventTrigger's pointer methods.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour { }
    public class Toggle : Behaviour { public bool isOn; }
    public class Slider : Behaviour { public float value; }
    public class InputField : Behaviour { public string text = string.Empty; }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }
}
