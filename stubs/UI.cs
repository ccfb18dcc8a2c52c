// Stand-in for the Unity engine: UI parts, UnityEvent and the pointer handlers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
    public class RawImage : Graphic { public Texture texture; }
    public class Text : Graphic { public string text = ""; }
    /// <summary>
    /// No pointer input reaches this button: onClick fires only when code calls Invoke, and
    /// interactable blocks nothing, unlike Unity's Button.
    /// </summary>
    public class Button : MonoBehaviour
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }
}
