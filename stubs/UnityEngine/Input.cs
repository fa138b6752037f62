// Stand-in for Unity's input. The host sets this frame's pointer, key and touches through
// SetPointer, PressKey and SetTouches; Pointer sends the UI clicks and mouse messages Unity sends.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Vector2 hostPointer;
        static bool hostHeld, hostPresent, hostKey, held, down, up, key;
        static Touch[] hostTouches = new Touch[0];

        public static bool multiTouchEnabled { get; set; }
        public static bool simulateMouseWithTouches { get; set; }
        public static Vector3 mousePosition { get; private set; }
        internal static bool pointerPresent { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        /// <summary>As in Unity, mouse buttons count as keys.</summary>
        public static bool anyKeyDown => key || down;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;

        /// <summary>Host: where the pointer is from the next frame on, and whether it is held down.</summary>
        public static void SetPointer(Vector2 position, bool isHeld)
        {
            hostPointer = position;
            hostHeld = isHeld;
            hostPresent = true;
        }

        /// <summary>Host: a key pressed for the next frame.</summary>
        public static void PressKey() => hostKey = true;

        /// <summary>Host: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] t) => hostTouches = t;

        internal static void Clear()
        {
            hostHeld = hostPresent = hostKey = held = down = up = key = false;
            hostTouches = touches = new Touch[0];
        }

        internal static void BeginFrame()
        {
            down = hostHeld && !held;
            up = !hostHeld && held;
            held = hostHeld;
            key = hostKey;
            hostKey = false;
            mousePosition = hostPointer;
            pointerPresent = hostPresent;
            touches = hostTouches;
            hostTouches = new Touch[0];
        }
    }

    /// <summary>Pointer messages as Unity sends them: UI clicks and the mouse messages of colliders.</summary>
    internal static class Pointer
    {
        static Collider2D pressed, hovered;

        internal static void Dispatch()
        {
            Vector2 p = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                Graphic top = Graphic.Hits(p, null).FirstOrDefault();
                Selectable target = top ? top.GetComponentInParent<Selectable>() : null;
                if (target) target.Press();
                pressed = TopCollider(p);
                if (pressed) Tell(pressed, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                Tell(pressed, "OnMouseUp");
                pressed = null;
            }
            Collider2D over = Input.pointerPresent ? TopCollider(p) : null;
            if (hovered && hovered != over) Tell(hovered, "OnMouseExit");
            hovered = over;
            if (over) Tell(over, "OnMouseOver");
        }

        static Collider2D TopCollider(Vector2 p) =>
            Engine.DrawOrder().SelectMany(t => t.gameObject.components.OfType<Collider2D>())
                .Where(c => c.enabled && c.Contains(p)).LastOrDefault();

        static void Tell(Collider2D c, string message)
        {
            foreach (Component comp in c.gameObject.components.ToList()) Engine.Send(comp, message);
        }
    }
}
