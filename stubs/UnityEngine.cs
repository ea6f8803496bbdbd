// A plain stand-in for the Unity engine, so that the scripts in src/ build and run here. It holds
// only the members the scripts and the host program call; the host plays the engine's part and
// drives it through Engine (frames), Input (what the user does) and Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene and the frame loop: the host builds objects, marks prefabs and runs frames.
    /// </summary>
    public static class Engine
    {
        /// <summary>Live objects of the scene, in creation order.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();

        /// <summary>Set by the host: builds the named scene (SceneManager.LoadScene).</summary>
        public static Action<string> sceneLoader;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>Takes an object and its children out of the scene, to be instantiated later.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            prefab.Leave();
            return prefab;
        }

        /// <summary>Destroys every live object.</summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                gameObject.Leave();
            }
        }

        /// <summary>
        /// One frame: audio advances, every new behaviour starts, every live one updates, then
        /// coroutines step; input pressed this frame is cleared.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            components.RemoveAll(c => !c.gameObject.inScene);
            foreach (AudioSource source in components.OfType<AudioSource>().Where(s => s.isPlaying))
            {
                source.time += deltaTime;
            }
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.inScene))
            {
                behaviour.Call("Update");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.inScene))
            {
                behaviour.StepCoroutines();
            }
            Input.EndFrame();
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the object with its components and children; references among them point at
        /// the copies, and the copy is named "name(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, copies);
            foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            object value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value != null && copies.ContainsKey(value) ? copies[value] : value);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, copies).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>Takes the object and its children out of the scene at once.</summary>
        public static void Destroy(Object obj)
        {
            // A component passed here is left in place, unlike Unity, which removes it. The
            // removal is also at once, where Unity defers it until after the frame's Update.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.Leave();
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Add(typeof(T));
            // As the serializer does, a public string field starts as "" rather than null.
            foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(string) && f.GetValue(component) == null))
            {
                field.SetValue(component, "");
            }
            return component;
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        internal void Leave()
        {
            inScene = false;
            Engine.objects.Remove(this);
            foreach (Transform child in transform)
            {
                child.gameObject.Leave();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// A plain field: moving a parent does not move its children here, unlike Unity, where
        /// position is in world space and follows the parents.
        /// </summary>
        public Vector3 position;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>Steps the routine at once, then once each frame until it ends.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        internal void StepCoroutines()
        {
            // Any yielded value, WaitForSeconds included, waits just one frame here. Unity waits
            // for what is yielded.
            coroutines.RemoveAll(routine => !routine.MoveNext());
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 back => new Vector3(0, 0, -1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public void Set(float newX, float newY, float newZ)
        {
            x = newX;
            y = newY;
            z = newZ;
        }

        public override string ToString()
        {
            return $"({x:0.00}, {y:0.00}, {z:0.00})";
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>Hue, saturation and value, each from 0 to 1.</summary>
        public static void RGBToHSV(Color color, out float H, out float S, out float V)
        {
            float max = Math.Max(color.r, Math.Max(color.g, color.b));
            float delta = max - Math.Min(color.r, Math.Min(color.g, color.b));
            V = max;
            S = max == 0 ? 0 : delta / max;
            if (delta == 0)
            {
                H = 0;
            }
            else if (max == color.r)
            {
                H = ((color.g - color.b) / delta + 6) % 6 / 6;
            }
            else if (max == color.g)
            {
                H = ((color.b - color.r) / delta + 2) / 6;
            }
            else
            {
                H = ((color.r - color.g) / delta + 4) / 6;
            }
        }

        public override string ToString()
        {
            return $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
        }
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }
    }

    public enum KeyCode
    {
        Return, Escape, Space, UpArrow, DownArrow, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }

    /// <summary>What the user does, set by the host; what is pressed lasts one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        public static bool mouseHeld;
        public static bool mousePressed;
        public static float scrollWheel;

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key) || keysPressed.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysPressed.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            // Other axis names give 0 here, where Unity reads its configured axes.
            return axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever down here; Unity also reports buttons 1 and 2.
            return button == 0 && (mouseHeld || mousePressed);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mousePressed;
        }

        internal static void EndFrame()
        {
            keysPressed.Clear();
            mousePressed = false;
            scrollWheel = 0;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum FullScreenMode
    {
        FullScreenWindow, Windowed
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }

        /// <summary>Nothing is opened: the address is written out.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine(url);
        }
    }

    /// <summary>An orthographic camera of size 5.</summary>
    public class Camera : Component
    {
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 5f / (Screen.height / 2f);
            return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                               transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                               transform.position.z + position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>A box of the given size around the transform.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        public bool OverlapPoint(Vector2 point)
        {
            return Math.Abs(point.x - transform.position.x) <= size.x / 2 && Math.Abs(point.y - transform.position.y) <= size.y / 2;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];

        public void SetVertices(Vector3[] inVertices)
        {
            vertices = inVertices;
        }

        public void SetTriangles(int[] inTriangles, int submesh)
        {
            // The submesh argument is ignored, so each call replaces the one triangle list, where
            // Unity keeps a list per submesh.
            triangles = inTriangles;
        }

        public void SetNormals(Vector3[] inNormals)
        {
            normals = inNormals;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>Only for NotesSpeedIndicator.cs's "using static".</summary>
    public class GraphicsBuffer
    {
    }
}

namespace Unity.Collections
{
    /// <summary>Only for NotesSpeedIndicator.cs's "using".</summary>
    public enum Allocator
    {
        None
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host builds the named scene in place of the current one.</summary>
        public static void LoadScene(string sceneName)
        {
            // The scene is rebuilt at once, inside the calling script's method, where Unity loads
            // it at the start of the next frame.
            Engine.sceneLoader(sceneName);
        }
    }
}
