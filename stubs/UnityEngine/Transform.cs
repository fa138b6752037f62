// Stand-in for Unity: transforms. Screen, world and canvas positions are one space, and a parent's
// scale and turn do not carry over to its children's positions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public override Transform transform => this;
        public Transform parent { get => parentTransform; set => SetParent(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler.x, euler.y, euler.z);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void SetAsFirstSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); } else Engine.MoveRoot(gameObject, true); }
        public void SetAsLastSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } else Engine.MoveRoot(gameObject, false); }

        internal IEnumerable<Transform> SelfAndDescendants() =>
            new[] { this }.Concat(children.ToList().SelectMany(c => c.SelfAndDescendants()));

        internal virtual void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.localRotation = localRotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r) { r.sizeDelta = sizeDelta; r.pivot = pivot; }
        }

        /// <summary>Whether a point lies inside the rectangle, scaled by its own and its parents' scale.</summary>
        internal bool Contains(Vector2 point)
        {
            float sx = 1, sy = 1;
            for (Transform t = this; t != null; t = t.parent) { sx *= t.localScale.x; sy *= t.localScale.y; }
            float w = sizeDelta.x * System.Math.Abs(sx), h = sizeDelta.y * System.Math.Abs(sy);
            Vector3 p = position;
            float left = p.x - pivot.x * w, bottom = p.y - pivot.y * h;
            return point.x >= left && point.x <= left + w && point.y >= bottom && point.y <= bottom + h;
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // This always returns true and ignores the rectangle's scale and turn, while Unity
            // returns false when the point cannot be projected onto the rectangle's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        // The stand-in's cameras draw world units one to one on screen pixels.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;
    }
}
