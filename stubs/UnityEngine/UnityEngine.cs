// Stand-in for the Unity engine's UnityEngine namespace: only the members the project's scripts
// and the example host call. The host (example/) plays the engine's part: it calls Start and Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// After a copy, points every field that refers into the original at the copy's own part.
        /// </summary>
        internal virtual void Remap(Dictionary<object, object> map)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(this);
                    if (value != null && map.TryGetValue(value, out var mapped))
                    {
                        field.SetValue(this, mapped);
                    }
                    else if (value is UnityEventBase unityEvent)
                    {
                        field.SetValue(this, unityEvent.Copy(map));
                    }
                }
            }
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Copies the object as the engine copies a prefab: children, components and field values,
        /// with references into the original pointing at the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = original.Copy(map);
            copy.name = original.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
            {
                component.Remap(map);
            }
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            obj.SetActive(false);
            obj.transform.SetParent(null, false);
        }
    }

    public class GameObject
    {
        public string name;
        private bool active = true;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { active = active };
            copy.components.Clear();
            map[this] = copy;
            foreach (var component in components)
            {
                map[component] = copy.Attach(component.Clone());
            }
            copy.transform.Detach();
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 eulerAngles;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Angles are kept between 0 and 360 degrees, as the engine reports them.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = new Vector3(Wrap(eulerAngles.x + xAngle), Wrap(eulerAngles.y + yAngle), Wrap(eulerAngles.z + zAngle));
        }

        private static float Wrap(float angle)
        {
            return (angle % 360f + 360f) % 360f;
        }

        /// <summary>
        /// Enumerates a snapshot, so a loop may destroy the children it walks.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal void Detach()
        {
            children = new List<Transform>();
            parent = null;
        }

        internal override void Remap(Dictionary<object, object> map)
        {
        }
    }

    public class RectTransform : Transform
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Time
    {
        /// <summary>
        /// Seconds the last frame took; set by the host that runs the frames.
        /// </summary>
        public static float deltaTime { get; set; }
    }
}
