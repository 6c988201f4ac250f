// Stand-in for the Unity engine (UnityEngine), which is on no machine here and served by no registry.
// It is not the engine: no physics, no rendering, no scene files. It keeps the objects of one scene in
// memory and does what the scripts ask of them; whoever plays the engine's part (example/, tests/) calls
// Start, Update and OnTriggerEnter and sets Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // Every component of that type on the active objects of the scene.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var gameObject in GameObject.scene)
                if (gameObject.active) found.AddRange(gameObject.components.FindAll(type.IsInstanceOfType));
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            var found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Only this object is kept; Unity keeps the whole hierarchy of its root, but here
            // children not kept themselves are dropped at LoadLevel.
            GameObject.kept.Add(target as GameObject ?? ((Component) target).gameObject);
        }

        // Copies a GameObject with its components' field values and its children.
        public static Object Instantiate(Object original)
        {
            var source = (GameObject) original;
            var copy = new GameObject(source.name + "(Clone)");
            copy.active = source.active;
            copy.tag = source.tag;
            copy.transform.position = source.transform.position;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var component in source.components)
            {
                if (component is Transform) continue;
                // Every instance field, private ones too, is copied. Unity copies only serialized
                // fields and calls Awake on the copy, which this stub does not.
                var made = copy.Add((Component) Activator.CreateInstance(component.GetType()));
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(made, field.GetValue(component));
            }

            foreach (var child in source.transform.children.ToArray())
            {
                var childCopy = (GameObject) Instantiate(child.gameObject);
                childCopy.name = child.name;
                childCopy.transform.parent = copy.transform;
            }

            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();

        internal static HashSet<GameObject> kept = new HashSet<GameObject>();

        internal List<Component> components = new List<Component>();

        public bool active = true;

        public string tag = "Untagged";

        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name)
        {
            return scene.Find(gameObject => gameObject.active && gameObject.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T) Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T) GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Report(Receive(methodName, value), methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            for (var up = transform; up != null; up = up.parent) received |= up.gameObject.Receive(methodName, value);
            Report(received, methodName, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Report(Broadcast(methodName, value), methodName, options);
        }

        private bool Broadcast(string methodName, object value)
        {
            var received = Receive(methodName, value);
            foreach (var child in transform.children.ToArray()) received |= child.gameObject.Broadcast(methodName, value);
            return received;
        }

        // Calls the method of that name on every component of this object, if it is active.
        private bool Receive(string methodName, object value)
        {
            var received = false;
            if (!active) return false;
            foreach (var component in components.ToArray())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null) continue;
                method.Invoke(component, method.GetParameters().Length == 1 ? new[] { value } : null);
                received = true;
            }

            return received;
        }

        private static void Report(bool received, string methodName, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessageUpwards(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.BroadcastMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Color color;

        public Vector2 mainTextureOffset;

        public Vector2 mainTextureScale;
    }

    public class Texture : Object
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// These are plain settable fields here; in Unity pixelWidth and pixelHeight are read-only
        /// and come from the screen.
        /// </summary>
        public int pixelWidth;

        public int pixelHeight;

        public float nearClipPlane = 0.3f;

        public float fieldOfView = 60;

        // The point at that pixel and depth in front of a perspective camera, in world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var height = 2 * position.z * (float) Math.Tan(fieldOfView * Math.PI / 360);
            var width = height * pixelWidth / pixelHeight;
            var local = new Vector3((position.x / pixelWidth - 0.5f) * width, (position.y / pixelHeight - 0.5f) * height, position.z);
            return transform.position + transform.Turn(local);
        }
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// A plain world position: moving a parent does not move its children, unlike Unity.
        /// </summary>
        public Vector3 position;

        public Vector3 localEulerAngles;

        private Transform parentTransform;

        internal List<Transform> children = new List<Transform>();

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        // Faces the point: yaw from x and z, pitch from the height, no roll.
        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            var flat = Math.Sqrt(direction.x * direction.x + direction.z * direction.z);
            localEulerAngles = new Vector3((float) (-Math.Atan2(direction.y, flat) * 180 / Math.PI), (float) (Math.Atan2(direction.x, direction.z) * 180 / Math.PI), 0);
        }

        // Moves along its own axes.
        public void Translate(Vector3 translation)
        {
            position = position + Turn(translation);
        }

        // Turns a vector by this transform's angles in the engine's order: about z, then x, then y.
        internal Vector3 Turn(Vector3 v)
        {
            double z = localEulerAngles.z * Math.PI / 180, x = localEulerAngles.x * Math.PI / 180, y = localEulerAngles.y * Math.PI / 180;
            var a = new Vector3((float) (v.x * Math.Cos(z) - v.y * Math.Sin(z)), (float) (v.x * Math.Sin(z) + v.y * Math.Cos(z)), v.z);
            var b = new Vector3(a.x, (float) (a.y * Math.Cos(x) - a.z * Math.Sin(x)), (float) (a.y * Math.Sin(x) + a.z * Math.Cos(x)));
            return new Vector3((float) (b.x * Math.Cos(y) + b.z * Math.Sin(y)), b.y, (float) (-b.x * Math.Sin(y) + b.z * Math.Cos(y)));
        }
    }

    public struct Vector2
    {
        public float x;

        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;

        public float y;

        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 down
        {
            get { return new Vector3(0, -1, 0); }
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x;

        public float y;

        public float z;

        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float a;
    }

    // Carries only the three angles.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public static class Time
    {
        public static float deltaTime;

        public static float time;
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            var repeated = t - (float) Math.Floor(t / (length * 2)) * length * 2;
            return length - Math.Abs(repeated - length);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // Seeds System.Random, so a seed gives other numbers than the same seed in Unity.
            generator = new System.Random(seed);
        }

        public static float Range(float min, float max)
        {
            return min + (float) generator.NextDouble() * (max - min);
        }

        // The max is excluded.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only; Unity's PlayerPrefs also writes the values to disk.
        /// </summary>
        private static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        // The folder saves go to.
        public static string persistentDataPath = ".";

        // Scene files are not written: loading a scene removes every object that DontDestroyOnLoad did not keep.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            // Dropped objects stay active and their references remain usable, where Unity destroys
            // them.
            GameObject.scene.RemoveAll(gameObject => !GameObject.kept.Contains(gameObject));
        }
    }
}
