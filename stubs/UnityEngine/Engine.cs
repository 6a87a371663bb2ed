// Stand-in for the Unity engine (UnityEngine): the player loop (Awake, Start, Update, Invoke,
// animation, trigger contacts, Destroy, level loads), Instantiate, and the Host class through which
// the example and the tests play the Unity player's part: scenes and assets registered in code,
// layers, screen size, touches, keys and frames. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int assetMode, building;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static List<string> sceneNames = new List<string>();
        internal static List<Action> sceneBuilders = new List<Action>();
        internal static Dictionary<int, string> layers = new Dictionary<int, string>();
        internal static Touch[] pendingTouches = new Touch[0];
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();

        class Pending { public MonoBehaviour target; public string method; public float due; }
        static List<Pending> invokes = new List<Pending>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
        static int pendingLevel = -1;
        static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        internal static void Reset()
        {
            assetMode = building = 0;
            objects.Clear(); behaviours.Clear(); assets.Clear(); sceneNames.Clear(); sceneBuilders.Clear();
            layers.Clear(); invokes.Clear(); doomed.Clear(); contacts.Clear();
            layers[0] = "Default";
            pendingLevel = -1;
            pendingTouches = new Touch[0];
            pendingKeys.Clear();
            Input.current = new Touch[0];
            Input.held.Clear();
            Input.before.Clear();
            Input.multiTouchEnabled = true;
            Time.timeScale = 1;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Application.targetFrameRate = -1;
            Application.loadedLevelName = null;
            // The screen size is fixed at 1280 by 720 until Host.SetScreen changes it, while in
            // Unity Screen.width and Screen.height come from the real display or window.
            Screen.width = 1280;
            Screen.height = 720;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Random.Reset();
            PlayerPrefs.Forget();
            Host.quitRequested = false;
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed && c is T) yield return (T)c;
        }

        internal static Object[] FindOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) found.Add(go);
                else found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            Array a = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
            return (Object[])a;
        }

        // ---- messages ----

        // The method of that name on the class or its bases, private ones included, the most
        // derived first; it takes no parameter or one.
        static MethodInfo FindMethod(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = m;
        }

        static void Call(MonoBehaviour b, MethodInfo m, object value)
        {
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m != null) Call(b, m, null);
        }

        internal static void Send(GameObject go, string name, object value, bool requireReceiver)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                MethodInfo m = FindMethod(b.GetType(), name);
                if (m == null) continue;
                received = true;
                Call(b, m, value);
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Awake, once per behaviour, for the objects of a tree that are active; none while a scene
        // is being built.
        internal static void AwakeTree(GameObject root)
        {
            if (building > 0 || root.isAsset) return;
            List<GameObject> tree = new List<GameObject>();
            Gather(root, tree);
            AwakeObjects(tree);
        }

        static void Gather(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Gather(child.gameObject, into);
        }

        static void AwakeObjects(IEnumerable<GameObject> list)
        {
            foreach (GameObject go in list.ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.awoken || b.destroyed || !go.activeInHierarchy) continue;
                    b.awoken = true;
                    Call(b, "Awake");
                }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Pending { target = target, method = method, due = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(p => p.target == (object)target && (method == null || p.method == method));
        }

        // ---- instantiate and destroy ----

        internal static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
                return original is Material ? new Material((Material)original) : original.Copy();
            var map = new Dictionary<Object, Object>();
            var copies = new List<Component>();
            building++;
            GameObject clone;
            try
            {
                clone = CopyTree(go ?? comp.gameObject, null, map, copies);
                clone.name += "(Clone)";
                foreach (Component c in copies) Remap(c, map);
            }
            finally { building--; }
            AwakeTree(clone);
            return go != null ? clone : map[comp];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.active = source.active;
            Transform t = go.transform, st = source.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            t.SetParent(parent);
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)c.Copy();
                MonoBehaviour b = copy as MonoBehaviour;
                if (b != null) b.awoken = b.started = false;
                go.Attach(copy);
                copy.OnCopied();
                map[c] = copy;
                copies.Add(copy);
            }
            foreach (Transform child in st.children.ToArray()) CopyTree(child.gameObject, t, map, copies);
            return go;
        }

        // References that point into the copied hierarchy point at the copies.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    Object to;
                    if (o != null && map.TryGetValue(o, out to)) f.SetValue(c, to);
                    Array a = v as Array;
                    if (a != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())
                        && a.Cast<object>().Any(e => e != null && map.ContainsKey((Object)e)))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object e = (Object)copy.GetValue(i);
                            if (e != null && map.TryGetValue(e, out to)) copy.SetValue(to, i);
                        }
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>
        /// Destroying a Transform only marks that Transform as destroyed here, whereas Unity
        /// refuses to destroy a Transform component and logs an error telling the caller to destroy
        /// the GameObject instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                go.transform.SetParent(null);
                Kill(go);
            }
            else if (c != null && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) Kill(child.gameObject);
        }

        // ---- the frame ----

        internal static float Step { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

        /// <summary>
        /// Each frame moves Time.time and realtimeSinceStartup by a fixed step of
        /// 1/targetFrameRate, or 1/30 when no rate is set, no matter how much wall time passes; in
        /// Unity both follow the real clock. realtimeSinceStartup advances by the full step even
        /// when Time.timeScale is 0, so a 1.5 s wait measured on it takes about 45 frames at the
        /// default rate.
        /// </summary>
        internal static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Step;
            Input.current = pendingTouches;
            pendingTouches = new Touch[0];
            Input.before = Input.held;
            Input.held = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.awoken || b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
            Triggers();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            RunInvokes();
            foreach (Animation a in Live<Animation>())
                if (a.enabled && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTime);
            EndOfFrame();
        }

        // Delays are on scaled time, so a delay of 0 still runs while time is stopped.
        static void RunInvokes()
        {
            foreach (Pending p in invokes.Where(p => p.due <= Time.time).OrderBy(p => p.due).ToArray())
            {
                if (!invokes.Contains(p)) continue;
                if (p.target.destroyed) { invokes.Remove(p); continue; }
                if (!p.target.gameObject.activeInHierarchy) continue;
                invokes.Remove(p);
                MethodInfo m = FindMethod(p.target.GetType(), p.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
                else Call(p.target, m, null);
            }
        }

        static bool Moves(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
            return false;
        }

        // OnTriggerEnter goes to both objects when two colliders start to overlap and one of them
        // has a Rigidbody.
        static void Triggers()
        {
            // Unlike Unity, contacts here ignore isTrigger and the layer collision matrix, test
            // only axis-aligned boxes, and send only OnTriggerEnter, never OnTriggerStay or
            // OnTriggerExit. Any overlapping pair in which one side has a Rigidbody on itself or
            // on a parent counts.
            List<Collider> all = Live<Collider>().Where(c => c.Live).ToList();
            bool[] moves = all.Select(Moves).ToArray();
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                if (!moves[i]) continue;
                Vector3 amin = a.Min, amax = a.Max;
                for (int j = 0; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (j == i || (j < i && moves[j]) || b.gameObject == a.gameObject) continue;
                    Vector3 bmin = b.Min, bmax = b.Max;
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z)
                        continue;
                    var key = Tuple.Create(a, b);
                    now.Add(key);
                    if (contacts.Contains(key)) continue;
                    Send(a.gameObject, "OnTriggerEnter", b, false);
                    Send(b.gameObject, "OnTriggerEnter", a, false);
                }
            }
            contacts = now;
        }

        static void EndOfFrame()
        {
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            Prune();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadNow(level);
            }
        }

        static void Prune()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(p => p.target.destroyed);
        }

        internal static void RequestLevel(int index, string label)
        {
            if (index < 0 || index >= sceneNames.Count)
                Debug.LogError("Level '" + label + "' couldn't be loaded because it has not been added to the build settings.");
            else pendingLevel = index;
        }

        // Objects not kept with DontDestroyOnLoad go; then the host's builder makes the new scene.
        internal static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Prune();
            contacts.Clear();
            Application.loadedLevelName = sceneNames[index];
            building++;
            try { sceneBuilders[index](); }
            finally { building--; }
            AwakeObjects(objects);
        }
    }

    public static class Host
    {
        public static bool quitRequested;

        public static void Reset() { Engine.Reset(); }
        public static void AddScene(string name, Action build)
        {
            Engine.sceneNames.Add(name);
            Engine.sceneBuilders.Add(build);
        }
        public static void AddAsset(string path, Object asset) { Engine.assets[path] = asset; }

        // Objects made here are assets: outside the scene until instantiated.
        public static T Asset<T>(Func<T> make)
        {
            Engine.assetMode++;
            try { return make(); }
            finally { Engine.assetMode--; }
        }

        public static void SetLayer(int layer, string name) { Engine.layers[layer] = name; }
        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void LoadScene(string name)
        {
            int index = Engine.sceneNames.IndexOf(name);
            if (index < 0) throw new ArgumentException("No scene " + name);
            Engine.LoadNow(index);
        }

        public static void SetTouches(params Touch[] touches) { Engine.pendingTouches = touches; }
        public static void HoldKey(KeyCode key) { Engine.pendingKeys.Add(key); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        public static void Wait(float seconds) { Step(Mathf.CeilToInt(seconds / Engine.Step - 1e-4f)); }

        public static IEnumerable<GameObject> SceneObjects() { return Engine.objects.Where(o => !o.destroyed).ToArray(); }
    }
}
