/*
 * Drives the player scene through Play and Engine and checks movement, the nine-slot item bar,
 * ground pickups, damage feedback and death. Each test calls Play.Start, feeds scripted input
 * through Play.Do, and then reads components, the PlayerInventory and PlayerStats singletons, and
 * objects found by name. Several checks rest on the scene's starting values, such as a player
 * health of 70, which the damage test works out.
 */
using Items;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void MoveKeysMoveAndTurnAndRunIsFaster()
    {
        Play.Start();
        var movement = Play.Player.GetComponent<PlayerMovement>();
        Play.Do("hold d 60");
        // This is taken as the walking distance, which holds only if the player starts at x 0.
        float walked = Play.Player.transform.position.x;
        Assert.Equal((Direction.Right, Vector2.right), (movement.GetPlayerDirection(), movement.GetVectorFromLookingDirection()));
        Play.Do("hold w 1");
        Assert.Equal(Vector2.up, movement.GetVectorFromLookingDirection());
        Play.Do("hold shift+a 60");
        // Running left for the same count must cover more than 1.4 times the walking distance,
        // measured back from the walked position.
        Assert.True(walked - Play.Player.transform.position.x > walked * 1.4f);
        Assert.Equal(Direction.Left, movement.GetPlayerDirection());
    }

    [Fact]
    public void SlotBarShowsTheItemsAndSelectsByNumber()
    {
        Play.Start();
        Assert.Equal(9, GameObject.FindWithTag("PlayerUI").GetChildByName("Items").transform.childCount);
        Assert.Equal("Club", Play.Icon(0).sprite.name);
        Assert.False(Play.Icon(8).enabled);
        // Key 4 selects index 3. Its outline turns white, slot 0 goes back to black, and the
        // item's behaviour is added to the player with its player and MainHand fields set.
        Play.Do("press 4");
        Assert.Equal(Color.white, Play.Slot(3).GetComponentInChildren<Outline>().effectColor);
        Assert.Equal(Color.black, Play.Slot(0).GetComponentInChildren<Outline>().effectColor);
        var crystal = Play.Player.GetComponent<Crystal>();
        Assert.Same(crystal, PlayerInventory.Instance.GetSelectedItemBehaviourReference());
        Assert.Same(Play.Player, crystal.player);
        Assert.Equal("MainHand", crystal.mainHand.name);
        Play.Do("press 5");
        Assert.Null(Play.Player.GetComponent<Crystal>());
        PlayerInventory.Instance.RemoveItemFromInventory("Sword");
        // After Sword is removed and one wait passes, the player carries a Wand behaviour instead.
        Play.Do("wait 1");
        Assert.NotNull(Play.Player.GetComponent<Wand>());
    }

    [Fact]
    public void NextPreviousAndScrollWrapBothWays()
    {
        Play.Start();
        Play.Do("press q");
        Assert.Equal(8, PlayerInventory.Instance.GetCurrentItemSlot());
        Play.Do("press e");
        Assert.Equal(0, PlayerInventory.Instance.GetCurrentItemSlot());
        // Scrolling wraps the same way: -1 from 0 gives 8, and 2 from 8 gives 10, which wraps to 1
        // over nine slots.
        Play.Do("scroll -1");
        Assert.Equal(8, PlayerInventory.Instance.GetCurrentItemSlot());
        Play.Do("scroll 2");
        Assert.Equal(1, PlayerInventory.Instance.GetCurrentItemSlot());
    }

    [Fact]
    public void WalkingOverGroundItemsPicksThemUp()
    {
        Play.Start();
        Play.Do("hold d 200");
        // Walking right collects the items in its way. Xp reaches 2 and health rises from 70 to
        // 90, while Sword and Amulet stay on the ground.
        Assert.Equal(2, PlayerStats.Instance.xp);
        Assert.Equal(90, Play.Player.GetComponent<Health.Health>().currentHealth);
        Assert.Equal("5", Play.Slot(7).GetChildComponentByName<TextMeshProUGUI>("Count").text);
        Assert.Equal("Ring", Play.Icon(8).sprite.name);
        Assert.Equal("Sword", Play.Icon(6).sprite.name);
        foreach (string ground in new[] { "Green Gem", "Health Potion", "Torch", "Ring" })
        {
            Assert.Null(GameObject.Find(ground));
        }

        Assert.NotNull(GameObject.Find("Sword"));
        Assert.NotNull(GameObject.Find("Amulet"));
    }

    [Fact]
    public void DamageTellsListenersShowsTheHitAndBleeds()
    {
        Play.Start();
        var health = Play.Player.GetComponent<Health.Health>();
        float told = 0;
        health.OnDamage += damage => told = damage;
        health.TakeDamage(12.6f);
        Assert.Equal(12.6f, told);
        // 57.4 is 70 minus 12.6, checked to three decimals. The hit text rounds 12.6 up to 13.
        Assert.Equal(57.4f, health.currentHealth, 3);
        Assert.Equal("13", GameObject.Find("HitText(Clone)").GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal(new Vector3(0, -0.2f), GameObject.Find("Blood(Clone)").transform.position);
    }

    [Fact]
    public void DeathDisablesOrDestroysAsTheFlagsSay()
    {
        Play.Start();
        Play.Player.GetComponent<Health.Health>().TakeDamage(100);
        Play.HealthOf("Tree").TakeDamage(100);
        // Destroy takes effect only at the end of a frame, so one frame runs before the checks.
        Engine.Frame();
        Assert.False(Play.Player.activeSelf);
        // This uses != rather than Assert.NotNull because Unity's overloaded equality reports a
        // destroyed object as null, so it shows the player was only disabled.
        Assert.True(Play.Player != null);
        Assert.Null(GameObject.Find("Tree"));
    }

    [Fact]
    public void ABloodSplatShowsOneOfItsSprites()
    {
        Play.Start();
        Play.Player.GetComponent<Health.Health>().TakeDamage(1);
        Engine.Frame();
        // Only the prefix is checked, so any of the blood sprites passes.
        Assert.StartsWith("blood-", GameObject.Find("Blood(Clone)").GetComponent<SpriteRenderer>().sprite.name);
    }
}
