/*
 * Drives the started game with typed commands: a number key press, then space to use, then waits.
 * It then checks enemy and Tree health, spawned clones by name, logged sounds and hotbar slot
 * state. Enemies come from Play.SpawnEnemy standing still, and Play.Start seeds Random with 7, so
 * the asserted numbers repeat from run to run.
 */
using Enemies;
using Items;
using Player;
using TMPro;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Enemies start at 100 health, as the untouched far enemy in the club test shows, so each
    /// value asserted is 100 less the damage.
    /// </summary>
    private static float HealthOf(Enemy enemy)
    {
        return enemy.GetComponent<Health.Health>().currentHealth;
    }

    [Fact]
    public void ClubHitsAheadWithKnockbackAndSlashes()
    {
        Play.Start();
        Enemy near = Play.SpawnEnemy(0, -1);
        Enemy far = Play.SpawnEnemy(0, -3);
        Play.Do("press space");
        // The enemy one unit below takes 20 and the one three units below takes none; knockback
        // then pushes the near one past its spawn point.
        Assert.Equal((80f, 100f), (HealthOf(near), HealthOf(far)));
        Assert.True(near.transform.position.y < -1);
        GameObject slash = Play.Player.GetChildByName("SlashAnchor").GetChildByName("SlashEffect");
        Assert.True(slash.activeSelf);
        Assert.Equal(new Vector3(0.1f, -0.81f), slash.transform.parent.localPosition);
        Assert.Contains("Sound: SwordSwing", Play.Log.ToString());
        Assert.Contains(Animator.StringToHash("attack"), Play.Player.GetComponent<Animator>().triggers);
        Play.Do("wait 40");
        Assert.False(slash.activeSelf);
    }

    [Fact]
    public void AxeHitsEnemiesAndFellsTrees()
    {
        Play.Start();
        Play.Do("press 2", "hold w 1");
        Enemy enemy = Play.SpawnEnemy(0.5f, 1);
        Play.Do("press space");
        Assert.Equal(85, HealthOf(enemy));
        Assert.Equal(65, Play.HealthOf("Tree").currentHealth);
        Assert.Equal(3, GameObject.Find("Tree").transform.childCount);
    }

    [Fact]
    public void BombIsPlacedOnceAndExplodes()
    {
        Play.Start();
        Play.Do("press 3");
        Enemy enemy = Play.SpawnEnemy(1.5f, 0);
        Play.Do("press space", "press space");
        Assert.Equal(1, Play.Count("BombPlacement(Clone)"));
        Explosion bomb = GameObject.Find("BombPlacement(Clone)").GetComponent<Explosion>();
        Assert.Equal((Vector2.down * 4, 30f, 2.5f, 3f), (bomb.explosionForce, bomb.explosionDamage, bomb.explosionRadius, bomb.explosionTime));
        Play.Do("wait 180");
        Assert.Null(GameObject.Find("BombPlacement(Clone)"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Contains("Sound: explosion", Play.Log.ToString());
        // Each loses the bomb's 30 damage: 100 - 30 = 70.
        Assert.Equal((70f, 70f), (HealthOf(enemy), Play.HealthOf("Tree").currentHealth));
    }

    [Fact]
    public void AnExplosionShakesTheCamera()
    {
        Play.Start();
        Play.Do("press 3", "press space", "wait 178");
        Transform cam = GameObject.Find("PlayerCam").transform;
        bool shook = false;
        // Sampled over ten frames because a shake can pass through the origin on any one frame;
        // any frame off zero counts.
        for (int frame = 0; frame < 10; frame++)
        {
            Engine.Frame();
            shook |= cam.position != Vector3.zero;
        }

        Assert.True(shook);
        Play.Do("wait 30");
        Assert.Equal(Vector3.zero, cam.position);
    }

    [Fact]
    public void CrystalFansMeteorsAndWaitsItsCooldown()
    {
        Play.Start();
        Play.Do("press 4");
        Enemy enemy = Play.SpawnEnemy(0, -3);
        Play.Do("press space");
        Assert.Equal(3, Play.Count("Meteor(Clone)"));
        Play.Do("wait 20", "press space");
        Assert.Equal(40, HealthOf(enemy));
        Assert.Equal(2, Play.Count("Meteor(Clone)"));
    }

    [Fact]
    public void WandThrowsItsAxesAndWaitsItsCooldown()
    {
        Play.Start();
        Play.Do("press 5", "hold d 1");
        Enemy enemy = Play.SpawnEnemy(2, 0.5f);
        Play.Do("press space", "press space");
        Assert.Equal(3, Play.Count("AxeThrow(Clone)"));
        Play.Do("wait 40");
        // Asserts only a loss in steps of 10, so the test holds however many of the thrown axes
        // land.
        Assert.True(HealthOf(enemy) < 100);
        Assert.Equal(0, (100 - HealthOf(enemy)) % 10);
        
    }

    [Fact]
    public void PrismaCurvesOneShotThatHurtsForFive()
    {
        Play.Start();
        Play.Do("press 6");
        Enemy enemy = Play.SpawnEnemy(1, -2.5f);
        Play.Do("press space");
        Assert.Equal(1, Play.Count("PrismaShot(Clone)"));
        Play.Do("wait 70");
        Assert.Equal(95, HealthOf(enemy));
        Assert.Equal(0, Play.Count("PrismaShot(Clone)"));
    }

    [Fact]
    public void SwordLogs()
    {
        Play.Start();
        Play.Do("press 7", "press space");
        Assert.Contains("Use Sword!", Play.Log.ToString());
    }

    [Fact]
    public void TorchesArePlacedUntilTheStackIsGone()
    {
        Play.Start();
        Play.Do("press 8", "press space");
        Assert.Equal(Vector3.zero, GameObject.Find("Torch(Clone)").transform.position);
        // Child index 7 is the eighth slot, the one that key 8 picked; its count reads 2 once one
        // torch is placed.
        GameObject slot = Play.Slot(7);
        Assert.Equal("2", slot.GetChildComponentByName<TextMeshProUGUI>("Count").text);
        Play.Do("press space", "press space");
        Assert.False(Play.Icon(7).enabled);
        Play.Do("press space");
        // Four presses leave three torches, so the press after the icon went blank placed none.
        Assert.Equal(3, Play.Count("Torch(Clone)"));
        Play.Do("hold d 200");
        Assert.Equal("2", slot.GetChildComponentByName<TextMeshProUGUI>("Count").text);
    }
}
