// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement) and TextMeshPro's label:
// the members the game's scripts call, doing the engine's work on plain .NET.
// No renderer or audio device is rebuilt: Camera.Render, ReadPixels and PlayOneShot do nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);
    public record struct Rect(float x, float y, float width, float height);
    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color white => new Color(1f, 1f, 1f);
        public static Color magenta => new Color(1f, 0f, 1f);
    }

    /// <summary>
    /// Exact equality in this stub; Unity's == treats nearly equal vectors as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// Zero angles here; Unity's identity is (0,0,0,1), its default all zeros.
        /// </summary>
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Never returns max in this stub; Unity's float Range can.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1f, deltaTime;
        internal static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed in this stub; Unity reports the current screen width.
        /// </summary>
        public static int width = 1080;
    }

    public static class Input
    {
        internal static bool held, down;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// The button argument is ignored in this stub; Unity tracks each button apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
    }

    public static class Application
    {
        public static string persistentDataPath = "saves";
        public static void OpenURL(string url) => Console.WriteLine("open link: " + url);
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual void Kill() => destroyed = true;
        /// <summary>
        /// Immediate in this stub; Unity destroys after the current Update loop.
        /// </summary>
        public static void Destroy(Object o) => o.Kill();
        /// <summary>
        /// A component here throws an invalid cast; Unity accepts it and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
        // a destroyed object equals null, as in Unity
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only sets the flag here; Unity also runs OnEnable, and Awake on first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// The Transform is not in components, so asking for it gives null here; Unity returns the
        /// transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if(activeInHierarchy)
                Engine.Call(c, "Awake");
            return c;
        }

        internal override void Kill()
        {
            base.Kill();
            Engine.objects.Remove(this);
            foreach(Component c in components.ToArray()) c.Kill();
            foreach(Transform t in transform.children.ToArray()) t.gameObject.Kill();
            transform.SetParent(null);
            transform.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        internal Component Copy() => (Component)MemberwiseClone();

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1f, 1f, 1f);
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Ignores parent rotation and scale in this stub; Unity applies both.
        /// </summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(new Engine.Routine { owner = this, body = routine });
        public void StartCoroutine(string method) => Engine.Run(new Engine.Routine { owner = this, name = method, body = (IEnumerator)Engine.Method(this, method).Invoke(this, null) });
        public void StopCoroutine(string method) => Engine.routines.RemoveAll(r => r.owner == this && r.name == method);
        public void InvokeRepeating(string method, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invoke { owner = this, method = method, next = Time.time + time, repeat = repeatRate });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        internal bool realtime;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) => realtime = true;
    }

    public class Collider : Component { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public RenderTexture targetTexture;
        public void Render() { }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public enum TextureFormat { RGB24 }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int x, int y) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.width + "x" + texture.height + " picture" };
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Always build index 0 here; Unity returns the loaded scene.
        /// </summary>
        public static Scene GetActiveScene() => new Scene();
        /// <summary>
        /// The index is ignored in this stub; Unity loads that scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.loading = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
