// Stand-in for the engine's Transform and RectTransform: the object tree (parent, children, find by name)
// and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 lossyScale => parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;

        /// <summary>
        /// An index outside 0 to childCount-1 throws the list's ArgumentOutOfRangeException here,
        /// where Unity throws its own exception for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        // Moves this transform to that place among its parent's children.
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(System.Math.Clamp(index, 0, parentTransform.children.Count), this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // Finds a direct child by name, or a descendant by a path "a/b/c"; inactive children too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (IsNull(p)) p = null;
            for (Transform a = p; a != null; a = a.parentTransform)
                if (a == this) { Debug.LogError("Cannot make a transform a child of itself or of its children."); return; }
            if (p == parentTransform) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Engine.ChangeHierarchy(gameObject, () =>
            {
                Transform oldRoot = this;
                while (oldRoot.parentTransform != null) oldRoot = oldRoot.parentTransform;
                parentTransform?.children.Remove(this);
                parentTransform = p;
                p?.children.Add(this);
                if (p == null) gameObject.dontDestroy = oldRoot.gameObject.dontDestroy;
                if (worldPositionStays)
                {
                    position = wp;
                    rotation = wr;
                    localScl = p == null ? ws : Divide(ws, p.lossyScale);
                }
            });
        }

        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform is null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentTransform is null ? p : parentTransform.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRot) * (v - localPos), localScl);
        }

        internal static Vector3 Divide(Vector3 a, Vector3 b)
            => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        internal virtual void CopyLocal(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }

        // AddComponent<RectTransform>() on an object with a plain Transform replaces it, as UI components need.
        internal void BecomeRect()
        {
            var rect = new RectTransform { gameObject = gameObject, parentTransform = parentTransform };
            rect.CopyLocal(this);
            rect.children.AddRange(children);
            foreach (var c in children) c.parentTransform = rect;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            gameObject.components[gameObject.components.IndexOf(this)] = rect;
            gameObject.transformComponent = rect;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100f, 100f);

        // Anchors are taken at the parent's centre, so the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get { return localPos; }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform r) size = r.size;
        }
    }
}
