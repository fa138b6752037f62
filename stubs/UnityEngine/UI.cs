// Stand-in for Unity's UI: canvases, graphics, buttons, toggles, events and the graphic raycaster.
// Nothing is drawn; graphics keep their state and are hit by the pointer in draw order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> a) => listeners.Add(a);
        public void Invoke(T arg) { foreach (UnityAction<T> a in listeners.ToList()) a(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
        internal Canvas canvas => GetComponentInParent<Canvas>();

        /// <summary>Active graphics under a point that take raycasts, topmost first; on one canvas when given.</summary>
        internal static List<Graphic> Hits(Vector2 point, Canvas only)
        {
            return Engine.DrawOrder().SelectMany(t => t.gameObject.components.OfType<Graphic>())
                .Where(g => g.enabled && g.raycastTarget && g.transform is RectTransform rt && rt.Contains(point))
                .Where(g => only == null || g.canvas == only).Reverse().ToList();
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        internal virtual void Press() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void Press() => onClick.Invoke();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn
        {
            get => on;
            set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
        }
        internal override void Press() => isOn = !isOn;
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>
        /// This always gives the canvas's worldCamera, while Unity gives null for an overlay
        /// canvas.
        /// </summary>
        public Camera eventCamera => GetComponent<Canvas>().worldCamera;

        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (Graphic g in Graphic.Hits(eventData.position, GetComponent<Canvas>()))
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
