/*
 * Checks the world side of the same scene: enemies chasing and hitting, enemy death and reuse
 * through object pools, spawners, gem merging, the healing zone, the orbiter and the EnemyManager
 * singleton. Each test starts with Play.Start, advances time with Play.Do waits or Engine.Frame,
 * and reads state through pools fetched by name, components and Play.Log. Health figures are
 * traced from the player's starting 70.
 */
using System;
using System.Linq;
using Enemies;
using ObjectPool;
using Pathfinding;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class WorldTests
{
    [Fact]
    public void EnemyChasesFacesItsWayAndHitsThePlayerEachDelay()
    {
        Play.Start();
        Enemy enemy = Play.SpawnEnemy(3, 0, false);
        Play.Do("wait 30");
        // The enemy starts at x 3. Chasing must bring it to a smaller x with its sprite flipped.
        Assert.True(enemy.transform.position.x < 3);
        Assert.True(enemy.GetComponentInChildren<SpriteRenderer>().flipX);
        var health = Play.Player.GetComponent<Health.Health>();
        Play.Do("wait 60");
        // One hit takes 70 to 65. The next hit lands only after the further 60 and 30 waits,
        // taking health to 60.
        Assert.Equal(65, health.currentHealth);
        Play.Do("wait 60");
        Assert.Equal(65, health.currentHealth);
        Play.Do("wait 30");
        Assert.Equal(60, health.currentHealth);
    }

    [Fact]
    public void AHitEnemyStopsBlinksAndDiesBackIntoItsPool()
    {
        Play.Start();
        // Removing Spawner and Skull leaves this enemy alone in the Enemy pool, which the closing
        // Assert.Single relies on.
        Object.Destroy(GameObject.Find("Spawner"));
        Object.Destroy(GameObject.Find("Skull"));
        Enemy enemy = Play.SpawnEnemy(0, -3, false);
        Material material = enemy.GetComponentInChildren<SpriteRenderer>().material;
        // A hit stops path movement, sets the material's hit value to 1 and logs both sounds. Hit
        // returns to 0 after 12 waits, and movement resumes after 40 more.
        enemy.TakeDamage(10, Vector2.down);
        Assert.False(enemy.GetComponent<AIPath>().canMove);
        Assert.Equal(1, material.GetFloat(Shader.PropertyToID("hit")));
        Assert.Contains("Sound: slime-hit", Play.Log.ToString());
        Assert.Contains("Sound: slime-squish", Play.Log.ToString());
        Play.Do("wait 12");
        Assert.Equal(0, material.GetFloat(Shader.PropertyToID("hit")));
        Play.Do("wait 40");
        Assert.True(enemy.GetComponent<AIPath>().canMove);

        // Damage of 100 kills the enemy: it stops, fades below 100 and is deactivated after 120
        // waits.
        enemy.TakeDamage(100, Vector2.zero);
        Play.Do("wait 10");
        Assert.False(enemy.GetComponent<AIPath>().canMove);
        Assert.True(material.GetFloat(Shader.PropertyToID("Fade")) < 100);
        Play.Do("wait 120");
        Assert.False(enemy.gameObject.activeSelf);

        Pool pool = ObjectPoolManager.Instance.GetPoolByName("Enemy");
        // The next spawn hands back the same instance, reset to full health, movement, physics and
        // a Fade of 100.
        Assert.Same(enemy, Play.SpawnEnemy(0, -3, false));
        Assert.Equal(100, enemy.GetComponent<Health.Health>().currentHealth);
        Assert.True(enemy.GetComponent<AIPath>().canMove && enemy.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal(100, enemy.GetComponentInChildren<SpriteRenderer>().material.GetFloat(Shader.PropertyToID("Fade")));
        Assert.Single(pool.GetActiveItems());
    }

    [Fact]
    public void SpawnerAndSkullBringEnemiesFromThePools()
    {
        Play.Start();
        Play.Do("wait 122");
        Pool enemies = ObjectPoolManager.Instance.GetPoolByName("Enemy");
        Pool skulls = ObjectPoolManager.Instance.GetPoolByName("Skull");
        // After 122 waits, some enemy stands at or beyond (5.9, 4.9), and an enemy or skull lies
        // within 1.5 units of the skull.
        Assert.Contains(enemies.GetActiveItems(), e => e.transform.position.x >= 5.9f && e.transform.position.y >= 4.9f);
        Vector3 skull = GameObject.Find("Skull").transform.position;
        Assert.Contains(enemies.GetActiveItems().Concat(skulls.GetActiveItems()), e => ((Vector2)(e.transform.position - skull)).magnitude < 1.5f);

        Object.Destroy(GameObject.Find("Skull"));
        Play.Do("wait 1200");
        // With the skull gone, exactly 3 enemies are active after 1200 more waits.
        Assert.Equal(3, enemies.GetActiveItems().Count);
    }

    [Fact]
    public void AnEmptyPoolGivesNothingAndAMissingPoolRemovesTheSpawner()
    {
        Play.Start();
        Pool skulls = ObjectPoolManager.Instance.GetPoolByName("Skull");
        skulls.GetObject().SetActive(true);
        skulls.GetObject().SetActive(true);
        // Once two objects are taken and activated, the Skull pool returns null.
        Assert.Null(skulls.GetObject());
        Assert.Null(ObjectPoolManager.Instance.GetPoolByName("Bats"));
        // A spawner pointed at the missing Bats pool removes itself within 130 waits.
        GameObject.Find("Spawner").GetComponent<PrefabSpawner>().Set("poolName", "Bats");
        Play.Do("wait 130");
        Assert.Null(GameObject.Find("Spawner"));
    }

    [Fact]
    public void FiveGreenGemsMergeIntoOneBlueCarryingTheirDrops()
    {
        Play.Start();
        Assert.Equal(1, Play.Count("Green Gem"));
        GameObject blue = GameObject.Find("Blue Gem(Clone)");
        Assert.Equal(new Vector3(0, -8), blue.transform.position);
        Assert.Equal(10, blue.GetComponent<Inventory.GroundItem>().dropCount);
        for (int i = 0; i < 5; i++)
        {
            // The scene already holds one green gem and a blue at (0, -8) with dropCount 10. Five
            // more greens must merge into a second blue within two waits.
            Object.Instantiate(GameObject.Find("Green Gem"), new Vector3(-10, -10), Quaternion.identity);
        }

        Play.Do("wait 2");
        Assert.Equal(2, Play.Count("Blue Gem(Clone)"));
    }

    [Fact]
    public void GoldGemsNeverMerge()
    {
        Play.Start();
        GameObject blue = GameObject.Find("Blue Gem(Clone)");
        for (int i = 0; i < 5; i++)
        {
            Object.Instantiate(blue, new Vector3(-10, -10), Quaternion.identity).GetComponent<ExpItem>().type = ExpType.Gold;
        }

        Play.Do("wait 2");
        // Each instantiated copy of the blue gem gets another (Clone) on its name, so all five
        // gold copies are counted here. None of them merged, and nothing logged an exception.
        Assert.Equal(5, Play.Count("Blue Gem(Clone)(Clone)"));
        Assert.DoesNotContain("Exception", Play.Log.ToString());
    }

    [Fact]
    public void TheHealingZoneHealsEachIntervalWhileInside()
    {
        Play.Start();
        var health = Play.Player.GetComponent<Health.Health>();
        Play.Do("hold a 45");
        // Walking left into the zone heals 70 to 75, and one more interval reaches 80. After
        // walking back out, 120 waits add nothing.
        Assert.Equal(75, health.currentHealth);
        Play.Do("wait 60");
        Assert.Equal(80, health.currentHealth);
        Play.Do("hold d 60", "wait 120");
        Assert.Equal(80, health.currentHealth);
    }

    [Fact]
    public void HealingStopsAtMax()
    {
        Play.Start();
        var health = Play.Player.GetComponent<Health.Health>();
        health.currentHealth = 98;
        Play.Do("hold a 45");
        // 98 plus 5 would be 103, but health stops at 100.
        Assert.Equal(100, health.currentHealth);
    }

    [Fact]
    public void TheOrbiterCirclesTheSkullAtItsSpeed()
    {
        Play.Start();
        Transform orbiter = GameObject.Find("Orbiter").transform;
        Vector3 skull = GameObject.Find("Skull").transform.position;
        Vector3 before = orbiter.position - skull;
        Play.Do("wait 60");
        Vector3 after = orbiter.position - skull;
        // The orbiter keeps a 1.5 radius around the skull and turns by -30 degrees, clockwise,
        // over 60 waits.
        Assert.Equal(1.5f, after.magnitude, 3);
        float turned = (float)Math.Atan2(after.y, after.x) - (float)Math.Atan2(before.y, before.x);
        Assert.Equal(-30 * Mathf.Deg2Rad, turned, 2);
    }

    [Fact]
    public void OneEnemyManagerIsKeptAcrossLoads()
    {
        Play.Start();
        EnemyManager first = EnemyManager.Instance;
        var second = new GameObject("Second").AddComponent<EnemyManager>();
        Engine.Frame();
        // Unity equality reports the destroyed duplicate as null, yet the GameObject named Second
        // survives, so only the component is removed.
        Assert.True(second == null);
        Assert.NotNull(GameObject.Find("Second"));
        Engine.LoadScene("MainMenu");
        // Loading MainMenu keeps the first instance and its EnemyManager object.
        Assert.Same(first, EnemyManager.Instance);
        Assert.NotNull(GameObject.Find("EnemyManager"));
    }
}
