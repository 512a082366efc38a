using System;
using System.IO;
using Enemies;
using ObjectPool;
using Pathfinding;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a player starts it: the example host loads the main menu, Play loads the game, and
/// typed commands drive it. The engine's state is static, so each test starts afresh.
/// </summary>
public static class Play
{
    public static StringWriter Log;

    public static void Start(bool game = true)
    {
        Log = new StringWriter();
        Console.SetOut(Log);
        Program.Start();
        UnityEngine.Random.InitState(7);
        if (game)
        {
            Do("click Play", "wait 1");
        }
    }

    public static void Do(params string[] commands)
    {
        Array.ForEach(commands, Program.Execute);
    }

    public static GameObject Player => PlayerInventory.Instance.gameObject;

    public static GameObject Slot(int index)
    {
        return GameObject.FindWithTag("PlayerUI").GetChildByName("Items").transform.GetChild(index).gameObject;
    }

    public static Image Icon(int index)
    {
        return Slot(index).GetComponentsInChildren<Image>()[1];
    }

    public static Health.Health HealthOf(string name)
    {
        return GameObject.Find(name).GetComponent<Health.Health>();
    }

    public static int Count(string name)
    {
        int count = 0;
        foreach (GameObject g in Engine.Objects)
        {
            count += g.name == name && g.activeInHierarchy ? 1 : 0;
        }

        return count;
    }

    /// <summary>Takes an enemy from its pool as the spawner does; a still one does not walk.</summary>
    public static Enemy SpawnEnemy(float x, float y, bool still = true)
    {
        GameObject enemy = ObjectPoolManager.Instance.GetPoolByName("Enemy").GetObject();
        enemy.transform.position = new Vector3(x, y);
        enemy.GetComponent<Enemy>().ResetOnSpawn();
        enemy.SetActive(true);
        enemy.GetComponent<AIPath>().maxSpeed = still ? 0 : 1.5f;
        Engine.Frame();
        return enemy.GetComponent<Enemy>();
    }
}
