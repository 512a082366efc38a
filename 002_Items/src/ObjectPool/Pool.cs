using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ObjectPool
{
    /// <summary>
    /// A named set of size copies of one prefab. A copy is free while it is inactive; whoever takes
    /// one positions, resets and activates it, and deactivating it gives it back.
    /// </summary>
    [Serializable]
    public class Pool
    {
        public string name;
        public GameObject prefab;
        public int size;

        private readonly List<GameObject> _objects = new List<GameObject>();

        public void Fill()
        {
            for (int i = 0; i < size; i++)
            {
                GameObject obj = Object.Instantiate(prefab);
                obj.SetActive(false);
                _objects.Add(obj);
            }
        }

        /// <summary>
        /// Returns a free copy, or null when all are out.
        /// </summary>
        public GameObject GetObject()
        {
            return _objects.Find(obj => !obj.activeSelf);
        }

        public List<GameObject> GetActiveItems()
        {
            return _objects.FindAll(obj => obj.activeSelf);
        }
    }
}
