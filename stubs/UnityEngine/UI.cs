// Stand-in for Unity's UnityEngine.UI, UnityEngine.Events and UnityEngine.SceneManagement:
// only the members the project's scripts and the example host call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();

        /// <summary>
        /// A copy whose listeners on parts of a copied object call the copy's parts instead.
        /// </summary>
        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in calls)
            {
                copy.calls.Add(call.Target != null && map.TryGetValue(call.Target, out var target)
                    ? Delegate.CreateDelegate(call.GetType(), target, call.Method)
                    : call);
            }
            return copy;
        }
    }

    /// <summary>
    /// Only AddListener and Invoke exist here, while Unity's UnityEvent also has RemoveListener and
    /// RemoveAllListeners.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Empty in this stub, while Unity's SceneManager offers members such as LoadScene and
    /// GetActiveScene.
    /// </summary>
    public static class SceneManager
    {
    }
}
