// Stand-in for the Unity engine (UnityEngine): cameras, colliders, renderers, text, sound, animation
// and particles, keeping the state the scripts set and read. Nothing is drawn or heard. Not Unity;
// only the members in use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        /// <summary>
        /// This aspect is always the screen's width over its height and cannot be set, unlike
        /// Unity, where Camera.aspect can be assigned to override the ratio.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera[] allCameras
        {
            get
            {
                return Engine.Live<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            }
        }
        /// <summary>
        /// Any enabled camera on an active object counts here, and the first one found is returned;
        /// Unity's Camera.main is instead the first enabled camera tagged MainCamera, and this stub
        /// never looks at the tag.
        /// </summary>
        public static Camera main { get { return allCameras.FirstOrDefault(); } }

        // Half the view's width and height at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfView()
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(h * aspect, h);
        }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            Vector2 half = HalfView();
            float nx = screenPoint.x / Screen.width * 2 - 1, ny = screenPoint.y / Screen.height * 2 - 1;
            Transform t = transform;
            if (orthographic)
            {
                Vector3 o = t.position + t.rotation * new Vector3(nx * half.x, ny * half.y, nearClipPlane);
                return new Ray(o, t.forward);
            }
            Vector3 local = new Vector3(nx * half.x, ny * half.y, 1);
            return new Ray(t.position + t.rotation * (local * nearClipPlane), t.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector2 half = HalfView();
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float d = orthographic ? 1 : local.z;
            if (d == 0) d = 1e-5f;
            return new Vector3((local.x / d / half.x + 1) / 2 * Screen.width,
                (local.y / d / half.y + 1) / 2 * Screen.height, local.z);
        }
    }

    // A box centred on the object's position, the size of its scale (a plane's: 10 by 10).
    public class Collider : Component
    {
        public bool enabled = true;
        internal Vector3 size = Vector3.one;

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
        internal Vector3 Min { get { return transform.position - Half; } }
        internal Vector3 Max { get { return transform.position + Half; } }
        Vector3 Half
        {
            get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; }
        }
    }

    public class Rigidbody : Component { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material("Default");
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }

        internal override void OnCopied() { ownMaterial = false; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    // Its rectangle is centred on its position taken as a viewport point, and its size is its scale
    // times the screen.
    public class GUITexture : Behaviour
    {
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position, s = transform.localScale;
            float x = screenPosition.x / Screen.width, y = screenPosition.y / Screen.height;
            return Math.Abs(x - p.x) <= s.x / 2 && Math.Abs(y - p.y) <= s.y / 2;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after Play until Stop is called, because no clip ever runs out
        /// here; in Unity it turns false once a non-looping clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum WrapMode { Once, Loop }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public string name;
        public float length, speed = 1, time;
        internal WrapMode wrapMode;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        List<AnimationState> states = new List<AnimationState>();
        List<string> queued = new List<string>();
        AnimationState current;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, length = clip.length, wrapMode = clip.wrapMode });
            if (this.clip == null) this.clip = clip;
        }

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
        public bool isPlaying { get { return current != null; } }
        public bool IsPlaying(string name) { return current != null && current.name == name; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            queued.Clear();
            current = s;
            s.time = 0;
            return true;
        }
        // Nothing is drawn, so a cross-fade is a plain switch.
        public void CrossFade(string name) { Play(name); }
        public void PlayQueued(string name)
        {
            if (current == null) Play(name);
            else queued.Add(name);
        }
        public void Stop() { current = null; queued.Clear(); }

        internal void Tick(float deltaTime)
        {
            if (current == null) return;
            current.time += deltaTime * current.speed;
            if (current.time < current.length) return;
            if (current.wrapMode == WrapMode.Loop && queued.Count == 0)
            {
                current.time %= Math.Max(current.length, 1e-3f);
                return;
            }
            current = null;
            if (queued.Count > 0)
            {
                string next = queued[0];
                queued.RemoveAt(0);
                current = this[next];
                if (current != null) current.time = 0;
            }
        }

        internal override void OnCopied()
        {
            states = states.Select(s => new AnimationState { name = s.name, length = s.length, speed = s.speed, wrapMode = s.wrapMode }).ToList();
            queued = new List<string>(queued);
            current = current != null ? this[current.name] : null;
        }
    }

    public class ParticleSystem : Component
    {
        // Every particle emitted so far: nothing is drawn, so none dies.
        public int particleCount { get; private set; }
        public void Emit(int count) { particleCount += count; }
    }
}
