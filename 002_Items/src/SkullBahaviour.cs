/*
 * Pooled enemy that spawns other enemies once a Player-tagged object is found: when its timer runs
 * out, it takes an object from a randomly named pool, places it nearby and activates it.
 * ResetOnSpawn restores health and physics when the skull itself is reused.
 */
using System.Collections.Generic;
using Enemies;
using Health;
using ObjectPool;
using UnityEngine;

public class SkullBahaviour : PoolableMonoBehaviour
{
    [SerializeField]
    private List<string> enemyPools;
    private float _timer = 2f;
    [HideInInspector]
    public bool turnoff = false;

    private GameObject _player;
    private Health.Health _health;
    private Rigidbody2D _rigidbody;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _health = GetComponent<Health.Health>();
    }

    void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        if (_player == null)
            return;

        if (turnoff == true)
            return;
        
        _timer -= Time.deltaTime;
        if (!(_timer <= 0)) return;
        if (enemyPools.Count <= 0) return;

        // With integer arguments, Random.Range excludes the upper bound, so it returns a valid
        // index.
        var nameEnemy = enemyPools[Random.Range(0, enemyPools.Count)];
        var pool = ObjectPoolManager.Instance.GetPoolByName(nameEnemy);
        if (pool == null) return;

        var obj = pool.GetObject();
        if (obj == null) return;

        var p = transform.position;
        // The spawn point is within one unit of the skull on x and y, at a fixed depth.
        var spawnPos = new Vector3(Random.Range(p.x - 1, p.x + 1), Random.Range(p.y - 1, p.y + 1), -2.35f);
        obj.transform.position = spawnPos;
        obj.transform.rotation = Quaternion.identity;
        obj.GetComponent<PoolableMonoBehaviour>().ResetOnSpawn();
        obj.SetActive(true);

        // Integer overload again, so the next delay is a whole number from 1 to 4 seconds.
        _timer = Random.Range(1, 5);
    }


    public override void ResetOnSpawn()
    {
        _health.currentHealth = _health.maxHealth;
        _rigidbody.simulated = true;
        GetComponent<DissolveOnDeath>().SetDone(false);
    }

}
