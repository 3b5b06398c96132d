// Stand-in for the Unity engine (see README): the object model. Objects, GameObjects, components,
// behaviours and the transform hierarchy, with Unity's "a destroyed object equals null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = string.Empty;
        internal bool isDestroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && isDestroyed; }

        public override int GetHashCode() { return id; }

        public static void Destroy(Object o) { Destroy(o, 0f); }

        public static void Destroy(Object o, float t)
        {
            if (!IsNull(o)) Engine.ScheduleDestroy(o, t);
        }

        public static void DestroyImmediate(Object o)
        {
            if (!IsNull(o)) o.DestroyNow();
        }

        internal virtual void DestroyNow() { isDestroyed = true; }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go) go.transform.root.gameObject.SetScene(Engine.dontDestroyOnLoadScene);
        }

        /// <summary>A clone: a GameObject with its children and components (see Cloning), a
        /// component's whole GameObject (the clone's matching component is returned), else a copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Cloning.Instantiate(original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloning.Instantiate(original, parent);
        }

        /// <summary>A member-wise copy with its own identity.</summary>
        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Engine.gameObjects.Where(g => g.activeInHierarchy).Cast<T>().ToArray();
            return Engine.AllComponents(false).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene sceneValue;
        bool active = true;

        public int layer;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag that
        /// is not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            sceneValue = Engine.loadingScene.IsValid() ? Engine.loadingScene : SceneManager.GetActiveScene();
            Engine.gameObjects.Add(this);
            AddComponent<Transform>();
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return (Transform)components[0]; } }

        public Scene scene { get { return sceneValue; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this);
        }

        internal void SetScene(Scene s)
        {
            sceneValue = s;
            foreach (Transform child in transform) child.gameObject.SetScene(s);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return ToRectTransform();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = CreateComponent(type);
            Engine.ComponentAdded(c);
            return c;
        }

        /// <summary>Adds a component without Awake; the caller tells the engine.</summary>
        internal Component CreateComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is MonoBehaviour) Cloning.FillSerializedDefaults(c);
            components.Add(c);
            return c;
        }

        /// <summary>A RectTransform takes the place of the plain Transform, as in Unity.</summary>
        RectTransform ToRectTransform()
        {
            var old = transform;
            var rect = old as RectTransform;
            if (rect != null) return rect;
            rect = new RectTransform { gameObject = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            if (old.parent != null) old.parent.children.Remove(old);
            components[0] = rect;
            rect.SetParent(old.parent, false);
            foreach (Transform child in old) child.SetParent(rect, false);
            return rect;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.isDestroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.isDestroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Descendants(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        internal static IEnumerable<GameObject> Descendants(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (var g in Descendants(child.gameObject)) yield return g;
        }

        /// <summary>
        /// The name is compared whole, so "Parent/Child" matches only an object whose own name
        /// contains that slash, unlike Unity, whose GameObject.Find follows such a path down the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.gameObjects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in components.Skip(1).ToList()) c.DestroyNow();
            transform.SetParent(null);
            transform.isDestroyed = true;
            base.DestroyNow();
            Engine.gameObjects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }

        /// <summary>
        /// A Transform passes through here like any other component in this stub, unlike Unity,
        /// which refuses to destroy a GameObject's Transform and logs an error instead.
        /// </summary>
        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            Engine.ComponentDestroyed(this);
            base.DestroyNow();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, enableSent, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.RefreshEnabled(this);
            }
        }

        public bool isActiveAndEnabled { get { return awoken && isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public partial class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var was = gameObject.activeInHierarchy;
            var oldParent = parentTransform;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.SetScene(p.gameObject.scene);
            }
            if (worldPositionStays) KeepWorldPose(oldParent);
            if (!gameObject.isDestroyed && was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Unity's old name of Find.</summary>
        public Transform FindChild(string n) { return Find(n); }

        /// <summary>Moves it to the index among its parent's children.</summary>
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, unlike Unity, which reorders root
            // objects among the others in their scene.
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
