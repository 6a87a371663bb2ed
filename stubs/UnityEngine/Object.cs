// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours,
// with Unity's null rules for destroyed objects and its message rules. Not Unity; only the members in use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// This gives only the name, unlike Unity, whose ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() { return name; }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }
        public static Object[] FindSceneObjectsOfType(Type type) { return Engine.FindOfType(type); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum PrimitiveType { Plane }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool keepOnLoad;
        internal bool active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.assetMode > 0;
            transform = new Transform();
            Attach(transform);
            if (!isAsset) Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value && activeInHierarchy) Engine.AwakeTree(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && !isAsset) Engine.behaviours.Add((MonoBehaviour)c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c is MonoBehaviour && activeInHierarchy) Engine.AwakeTree(this);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            Collect<T>(typeof(T), includeInactive, found.Add);
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            Collect<Component>(type, false, found.Add);
            return found.ToArray();
        }

        void Collect<T>(Type type, bool includeInactive, Action<T> add) where T : Component
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) add((T)c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Collect(type, includeInactive, add);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            Engine.Send(this, methodName, value, true);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        /// <summary>
        /// Only a whole name is matched here, unlike Unity's Find, which also takes a path with '/'
        /// separators through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            // Unity's plane gets a MeshFilter, a MeshRenderer and a MeshCollider; this stub adds
            // no MeshFilter, and it stands in a flat 10 by 0 by 10 box collider for the mesh
            // collider.
            go.AddComponent<Collider>().size = new Vector3(10, 0, 10);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }
        public GUIText guiText { get { return gameObject.guiText; } }

        // Called on a copy made by Instantiate, to give it its own inner state.
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        /// <summary>
        /// Setting this only stores the flag, unlike Unity, which calls OnEnable or OnDisable on an
        /// active object when the value changes.
        /// </summary>
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }
}
