// Stand-in for the Unity engine (not Unity's code): the UI and event types the scripts use, each
// only keeping the values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// UI types only hold what is set on them. Dragging a ScrollRect shifts its content by the raw
    /// pointer delta, with none of Unity's bounds, elasticity or inertia.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T value) { foreach (var l in listeners.ToArray()) l(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public virtual void OnDrag(PointerEventData eventData) => SetContentAnchoredPosition(content.anchoredPosition + eventData.delta);
        protected virtual void SetContentAnchoredPosition(Vector2 position) => content.anchoredPosition = position;
    }
}
