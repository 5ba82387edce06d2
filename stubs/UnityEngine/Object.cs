// Stand-in for Unity's engine (UnityEngine.dll): the object model. Object with Unity's fake null,
// GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform, written from the
// game's calls. The frame loop that drives them is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string nameValue;
        public virtual string name { get { return nameValue; } set { nameValue = value; } }
        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.destroyQueue.Add(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return EngineLoop.Clone(original, parent); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineLoop.Clone(original, parent); }
        /// <summary>
        /// worldPositionStays is ignored here, unlike Unity, where true keeps the original's world
        /// position and rotation under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)EngineLoop.Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)EngineLoop.Clone(original, null);
            var t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool assetRoot;
        /// <summary>Part of a prefab or other asset: outside the scene's loop.</summary>
        internal bool asset { get { return assetRoot || (transform.parentValue != null && transform.parentValue.gameObject.asset); } }
        /// <summary>A blank object made in place of missing scene content: GetComponent adds what is asked.</summary>
        public bool isPlaceholder;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where only objects made for UI
            // get one and others get a plain Transform.
            transform = new RectTransform();
            transform.Attach(this);
            this.components.Add(transform);
            EngineLoop.objects.Add(this);
            foreach (var c in components) if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (was != now) EngineLoop.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return EngineLoop.AddToPlaceholder(this, type);
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            EngineLoop.Walk(this, g => { if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>()); });
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour m && EngineLoop.HasMessage(m, methodName))
                {
                    found = true;
                    EngineLoop.Send(m, methodName, value);
                }
            // A missing receiver only logs a warning here, unlike Unity, whose default options log
            // an error.
            if (!found) Debug.LogWarning("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>Scene-wide lookup among active objects; a placeholder is made for a name the scene lacks.</summary>
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            // Only the last part of a slash path is compared, unlike Unity, which follows the
            // whole path down the hierarchy.
            foreach (var g in EngineLoop.objects.ToArray())
                if (!g.asset && !g.destroyed && g.activeInHierarchy && g.name == path[path.Length - 1]) return g;
            var made = new GameObject(path[path.Length - 1]) { isPlaceholder = true };
            return made;
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal virtual void Attach(GameObject go) { owner = go; }
        public override string name { get { return owner != null ? owner.name : null; } set { if (owner != null) owner.name = value; } }
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour m && gameObject != null && gameObject.activeInHierarchy && !gameObject.asset)
                    EngineLoop.EnabledChanged(m, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void Invoke(string methodName, float time) { var self = this; EngineLoop.Schedule(time, () => { if (self) EngineLoop.Send(self, methodName, null); }); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            var pos = position;
            bool was = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = p;
            if (p != null) p.children.Add(this);
            // Only the world position is kept, unlike Unity, which also keeps world rotation and
            // scale.
            if (worldPositionStays) position = pos;
            bool now = gameObject.activeInHierarchy;
            if (was != now && !gameObject.asset) EngineLoop.ActiveChanged(gameObject, now);
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>A child by name or "a/b" path, inactive ones included; placeholders make missing children.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var next = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (next == null)
                {
                    if (!t.gameObject.isPlaceholder) return null;
                    next = EngineLoop.MakePlaceholder(part, t).transform;
                }
                t = next;
            }
            return t;
        }

        /// <summary>
        /// On a placeholder, missing children are made up to the index, each named Child plus its
        /// index; on other objects an index out of range throws, as in Unity.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (gameObject.isPlaceholder && children.Count <= index) EngineLoop.MakePlaceholder("Child" + children.Count, this);
            return children[index];
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// The size is always sizeDelta here, unlike Unity, where anchors set apart add part of the
        /// parent's size; SetSizeWithCurrentAnchors below likewise just writes sizeDelta.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen point relative to the rectangle's pivot (an overlay canvas, no camera).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - PixelPosition(rect);
            return true;
        }

        /// <summary>Where the rectangle's pivot is on the screen, its parent covering the screen.</summary>
        public static Vector2 PixelPosition(RectTransform rect)
        {
            // Rotation, scale, anchorMax and any parents between the rectangle and the screen are
            // not applied here, unlike Unity.
            return new Vector2(rect.anchorMin.x * Screen.width, rect.anchorMin.y * Screen.height) + rect.anchoredPosition;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The required type is never added here, unlike Unity, which adds it when the component is
    /// added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
