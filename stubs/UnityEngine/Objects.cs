// A plain stand-in for the Unity engine: objects, components and the frame loop, with no physics
// and no rendering. Only what the scripts in src/ call, and what the start needs to drive them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A copy of the object and of each of its components with their field values, at position,
        /// in the loaded scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// Takes the object out of its scene; it is never updated again.
        /// </summary>
        public static void Destroy(GameObject gameObject) => gameObject.scene?.objects.Remove(gameObject);

        /// <summary>
        /// The components of type T on the active objects of the loaded scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var objects = SceneManager.GetActiveScene().objects.Where(o => o.activeSelf);
            return objects.SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal readonly Scene scene;

        /// <summary>
        /// Joins the loaded scene; made while no scene is loaded (a prefab), it belongs to none.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene = SceneManager.GetActiveScene();
            scene?.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls methodName, whatever its access, on each MonoBehaviour of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls the script's method of that name, as the engine finds it, if it has one.
        /// </summary>
        internal void Call(string methodName, params object[] arguments)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, arguments);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Collider : Component
    {
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>
    /// Only what the scripts and the start set: no gravity, no motion.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>
    /// Mass 1: a force changes the velocity by force × deltaTime. Nothing moves the object.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    /// <summary>
    /// Made by the start, which hands collisions on.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public static class Engine
    {
        /// <summary>
        /// Runs one frame of the loaded scene: Start where not yet run, then FixedUpdate and Update
        /// of each active object, over copies so that Instantiate and Destroy inside are safe.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            var scene = SceneManager.GetActiveScene();
            foreach (var step in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (var gameObject in scene.objects.ToList())
                {
                    foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        // Out of the scene or inactive since the copy was made
                        if (!scene.objects.Contains(gameObject) || !gameObject.activeSelf)
                        {
                            break;
                        }
                        // Start once, before the first FixedUpdate and Update
                        if (behaviour.started != (step == "Start"))
                        {
                            behaviour.started = true;
                            behaviour.Call(step);
                        }
                    }
                }
            }
            Input.EndFrame();
        }
    }
}
