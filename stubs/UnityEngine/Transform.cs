// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with local values and
// world values derived from them (no rendering); see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentRaw;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition);
            set => localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentRaw == null ? localRotation : parentRaw.rotation * localRotation;
            set => localRotation = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        // Product of the scales up the chain (rotations ignored).
        public Vector3 lossyScale => parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentRaw == null ? v : parentRaw.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parentRaw == null ? p : parentRaw.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;

        // ---- hierarchy ----
        public Transform parent { get => parentRaw; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentRaw) if (t == p) return true; return false; }

        // A direct child by name, or a path "a/b/c" below this transform.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.objName == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (IsDestroyed || ReferenceEquals(p, parentRaw)) return;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentRaw(p, worldPositionStays);
            if (wasActive != gameObject.activeInHierarchy) Engine.RefreshTree(gameObject);
        }

        // Reparents without lifecycle callbacks.
        internal void SetParentRaw(Transform p, bool worldPositionStays)
        {
            if (p is object && (p.IsDestroyed || p.IsChildOf(this))) { Debug.LogError("SetParent: invalid parent"); return; }
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            parentRaw?.children.Remove(this);
            parentRaw = p;
            parentRaw?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos; rotation = rot;
            Vector3 ps = parentRaw == null ? Vector3.one : parentRaw.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }

        // AddComponent<RectTransform>: this transform's place, values and children move to r.
        internal void ReplaceWith(Transform r)
        {
            r.gameObject = gameObject;
            r.localPosition = localPosition; r.localRotation = localRotation; r.localScale = localScale;
            r.parentRaw = parentRaw;
            if (parentRaw != null) parentRaw.children[parentRaw.children.IndexOf(this)] = r;
            r.children = children;
            foreach (Transform c in children) c.parentRaw = r;
            children = new List<Transform>(); parentRaw = null;
            gameObject.components[0] = r;
            IsDestroyed = true;
            Engine.Added(r);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // The stub has no anchors or pivot, so this is only localPosition's x and y; in Unity
            // anchoredPosition is measured from the anchor reference point and matches
            // localPosition only when the anchors sit at the parent's pivot.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }
}
