/*
 * Periodically takes an object from a named pool and places it at a random point in the rectangle
 * between topLeft and bottomRight. The first spawn comes after 2 seconds. Later ones wait a random
 * time between minSpawnTime and maxSpawnTime, and the timer only resets after a successful spawn.
 * If the pool name is unknown, the spawner destroys itself.
 */
using System;
using Player;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace Enemies
{
    public class PrefabSpawner : MonoBehaviour
    {
        [FormerlySerializedAs("tobleft")] public Vector3 topLeft;
        [FormerlySerializedAs("buttomright")] public Vector3 bottomRight;

        [SerializeField] private float minSpawnTime = 5f;
        [SerializeField] private float maxSpawnTime = 10f;
        [SerializeField] private string poolName = "";
        [SerializeField] private int maxItems;
        
        private float _timer = 2f;

        private void Update()
        {
            _timer -= Time.deltaTime;
            if (!(_timer <= 0f)) return;

            var pool = ObjectPool.ObjectPoolManager.Instance.GetPoolByName(poolName);
            if (pool == null)
            {
                Destroy(gameObject);
                return;
            }

            // A full pool leaves the timer expired, so the spawn is attempted again every frame
            // until space frees up.
            if (pool.GetActiveItems().Count >= maxItems) return;
                
            // x spans topLeft.x to bottomRight.x, y spans bottomRight.y to topLeft.y, and z is
            // fixed at 1.
            var position = new Vector3(Random.Range(topLeft.x, bottomRight.x), Random.Range(bottomRight.y, topLeft.y), 1f);
            var obj = pool.GetObject();
            if (obj == null) return;
           
            obj.transform.position = position;
            obj.transform.rotation = Quaternion.identity;
            // ResetOnSpawn runs before SetActive, so the object is enabled already in its reset
            // state.
            obj.GetComponent<ObjectPool.PoolableMonoBehaviour>().ResetOnSpawn();

            obj.SetActive(true);
            _timer = Random.Range(minSpawnTime, maxSpawnTime);
        }
        
    }
}
