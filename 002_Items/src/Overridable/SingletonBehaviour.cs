using UnityEngine;

namespace Overridable
{
    /// <summary>
    /// Base for components that have one instance, reached through Instance. Subclasses put their
    /// own waking work in OnAwake, which runs after Instance is set.
    /// </summary>
    public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
