using UnityEngine;

namespace ObjectPool
{
    /// <summary>
    /// Base of the objects that a pool hands out. ResetOnSpawn runs before a reused object is
    /// activated, so it comes back as good as new.
    /// </summary>
    public abstract class PoolableMonoBehaviour : MonoBehaviour
    {
        public abstract void ResetOnSpawn();
    }
}
