using System.Collections.Generic;
using UnityEngine;

namespace ObjectPool
{
    /// <summary>
    /// Holds the pools set in the scene and fills each with its inactive copies when it wakes.
    /// </summary>
    public class ObjectPoolManager : Overridable.SingletonBehaviour<ObjectPoolManager>
    {
        [SerializeField] private List<Pool> pools;

        protected override void OnAwake()
        {
            foreach (Pool pool in pools)
            {
                pool.Fill();
            }
        }

        /// <summary>
        /// Returns null for a name that no pool has.
        /// </summary>
        public Pool GetPoolByName(string poolName)
        {
            return pools.Find(pool => pool.name == poolName);
        }
    }
}
