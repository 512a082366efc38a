// The game's two scenes, built in code as the Unity scenes hold them, with blank placeholder
// sprites and clips named for what they show.
using System.Collections.Generic;
using System.Linq;
using Enemies;
using HierarchyDecorator;
using Inventory;
using Items;
using Menu;
using ObjectPool;
using Pathfinding;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Holds the templates built for the current scene. The last line of BuildPlayerUI hands each
    /// one to Engine.Prefab. BuildPlayerUI clears it first, so a rebuild does not hand over the
    /// previous build's templates again.
    /// </summary>
    private static readonly List<GameObject> Prefabs = new List<GameObject>();

    public static void Register()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("PlayerUI", BuildPlayerUI);
    }

    private static void BuildMainMenu()
    {
        // This template is passed to Engine.Prefab directly rather than through Prefabs, because
        // only BuildPlayerUI hands that list over.
        GameObject loadingScreen = Engine.Prefab(Make("LoadingScreen"));
        loadingScreen.AddComponent<Image>().sprite = Art("loading-screen");
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>().Set("loadingScreen", loadingScreen);
        AddButton("Play", menu.PlayGame);
        AddButton("Quit", menu.QuitGame);

        // The fields M, P and E receive the sliders named Music, SoundEffects and Player, in that
        // order. Each slider calls its setter with no argument whenever its value changes.
        var settings = Make("AudioSettings").AddComponent<changeAudioMixer>();
        settings.soundMixer = new AudioMixer { name = "Mixer" };
        settings.M = AddSlider("Music", settings.SetMusic);
        settings.P = AddSlider("SoundEffects", settings.SetEffect);
        settings.E = AddSlider("Player", settings.SetPlayer);
        AddButton("SettingsQuit", settings.OnQuitPressed);
    }

    private static void BuildPlayerUI()
    {
        Prefabs.Clear();
        // Looked up once and used for both the slime and the skull.
        int enemiesLayer = LayerMask.NameToLayer("Enemies");
        var dissolve = new Material { name = "Dissolve" };

        // Not drawn, because HitText.SetText looks for its TextMeshProUGUI in children and so
        // finds it on the Text child.
        GameObject hitText = Prefab("HitText", false);
        hitText.AddComponent<HitText>();
        Make("Text", parent: hitText).AddComponent<TextMeshProUGUI>();
        GameObject blood = Prefab("Blood");
        blood.AddComponent<Choose_Blood_sprite>().BloodTypes = new[] { Art("blood-1"), Art("blood-2"), Art("blood-3") };

        // Items: the player's eight, held in slots 1 to 8, and those lying on the ground.
        var items = new[] { "Club", "Axe", "Bomb", "Crystal", "Wand", "Prisma", "Sword", "Torch" }.Select(n => Item(n, n)).ToList();
        // items[7] is the Torch, the last of the eight. Being consumable, it goes down by one each
        // time PlayerMovement uses it, starting from 3. A pickup gives exactly 2, since the
        // minimum and maximum drop counts are equal.
        ItemDetails torch = items[7];
        torch.isStackable = true;
        torch.isConsumable = true;
        torch.count = 3;
        torch.minDropCount = torch.maxDropCount = 2;
        // A ninth, empty entry, so the list matches the nine keys Item1 to Item9 of
        // InventoryActions.
        items.Add(null);
        // No behaviour name is given, so itemBehaviour stays null.
        ItemDetails potion = Item("Health Potion");
        potion.isInstantUse = true;
        potion.instantType = InstantType.Health;
        potion.minDropCount = potion.maxDropCount = 20;

        var gems = new List<ExpItemState>();
        // One gem template per ExpType. Each is a ground item carrying the details "<type> XP", on
        // the Gems layer with a 0.25 radius. The gems list pairs each type with its template for
        // ExpManager.
        foreach (ExpType type in new[] { ExpType.Green, ExpType.Blue, ExpType.Red, ExpType.Gold })
        {
            ItemDetails xp = Item(type + " XP");
            xp.isInstantUse = true;
            xp.minDropCount = xp.maxDropCount = 2;
            // Placed at the origin, which does not matter for a template.
            GameObject gem = Ground(xp, 0, 0);
            gem.name = type + " Gem";
            gem.layer = LayerMask.NameToLayer("Gems");
            gem.GetComponent<CircleCollider2D>().radius = 0.25f;
            gem.AddComponent<ExpItem>().type = type;
            Prefabs.Add(gem);
            gems.Add(new ExpItemState { Type = type, obj = gem });
        }

        // Enemies: a slime that chases the player, and a skull that summons from the pools.
        GameObject enemy = Prefab("Enemy", false);
        enemy.layer = enemiesLayer;
        SpriteRenderer enemySprite = Draw(Make("Sprite", parent: enemy), "slime");
        enemySprite.sharedMaterial = dissolve;
        enemySprite.gameObject.AddComponent<Animator>();
        // A trigger of radius 0.6. NormalProjectile.HitEnemy ignores trigger colliders, so a shot
        // touching only this trigger deals no damage.
        var attackTrigger = Make("AttackTrigger", parent: enemy).AddComponent<CircleCollider2D>();
        attackTrigger.isTrigger = true;
        attackTrigger.radius = 0.6f;
        enemy.AddComponent<Enemy>().Set("damage", 5f).Set("attackDelay", 1.5f).Set("hitSounds", new List<AudioClip> { Clip("slime-hit") });
        Wound(enemy.GetComponent<Health.Health>(), blood, hitText);
        enemy.GetComponent<Rigidbody2D>().drag = 5;
        enemy.GetComponent<Rigidbody2D>().gravityScale = 0;
        enemy.GetComponent<AIPath>().maxSpeed = 1.5f;
        enemy.GetComponent<DissolveOnDeath>().Set("spriteRenderer", enemySprite);
        enemy.AddComponent<BlinkOnDamage>().Set("spriteRenderer", enemySprite);
        enemy.AddComponent<PlayAudioOnDamage>().Set("audioClips", new List<AudioClip> { Clip("slime-squish") });

        // Unlike the slime, the skull gets its Rigidbody2D, collider and Health added here. Its
        // pool names match the two pools set up below.
        GameObject skull = Prefab("Skull", false);
        skull.layer = enemiesLayer;
        SpriteRenderer skullSprite = Draw(Make("Sprite", parent: skull), "skull");
        skullSprite.sharedMaterial = dissolve;
        skull.AddComponent<Rigidbody2D>().gravityScale = 0;
        skull.AddComponent<CircleCollider2D>();
        Wound(skull.AddComponent<Health.Health>(), blood, hitText);
        skull.AddComponent<DissolveOnDeath>().Set("spriteRenderer", skullSprite);
        skull.AddComponent<SkullBahaviour>().Set("enemyPools", new List<string> { "Enemy", "Skull" });

        // What the items spawn.
        GameObject bomb = Prefab("BombPlacement");
        // GetMask returns an int, hence the cast to LayerMask. The mask includes the Player layer
        // as well as Enemies and Trees.
        bomb.AddComponent<Explosion>().Set("explosionSound", Clip("explosion"))
            .Set("layerMask", (LayerMask)LayerMask.GetMask("Enemies", "Trees", "Player"));
        GameObject meteor = Shot<NormalProjectile>("Meteor");
        GameObject axeThrow = Shot<NormalProjectile>("AxeThrow");
        // The meteor gets gravityScale 0 and flies straight. The thrown axe keeps Rigidbody2D's
        // default gravity scale of 1, so it falls as it flies.
        meteor.AddComponent<Rigidbody2D>().gravityScale = 0;
        axeThrow.AddComponent<Rigidbody2D>();

        // The scene.
        GameObject manager = Make("Item-Manager");
        // Keyed uses each object's name as its key, so lookups use names such as "Axe",
        // "PrismaShot" or "SwordSwing".
        manager.AddComponent<LoadPrefabs>()
            .Set("prefabs", Keyed(Prefab("Club"), Prefab("Axe"), Prefab("BombWeapon"), Prefab("Crystal"), Prefab("Prisma"),
                Prefab("Wand"), Prefab("Torch"), bomb, Shot<BezierProjectile>("PrismaShot"), axeThrow))
            .Set("audioClips", Keyed(Clip("SwordSwing")))
            .Set("particles", Keyed(Prefab("Leaf"), Prefab("Random"), Prefab("Wood"), Prefab("Explosion"), meteor));
        // These names match the SkullBahaviour list above and the spawner's poolName below. The
        // pool sizes are 6 slimes and 2 skulls.
        manager.AddComponent<ObjectPoolManager>().Set("pools", new List<Pool>
        {
            new Pool { name = "Enemy", prefab = enemy, size = 6 },
            new Pool { name = "Skull", prefab = skull, size = 2 }
        });
        manager.AddComponent<ExpManager>().Set("expItemPrefabs", gems).Set("collapseCount", 5)
            .Set("expLayer", (LayerMask)LayerMask.GetMask("Gems"));

        GameObject canvas = Make("Canvas");
        // Program.Show finds the slot bar through this tag and the child named Items.
        canvas.tag = "PlayerUI";
        Make("Items", parent: canvas);
        GameObject pauseMenu = Make("PauseMenu", parent: canvas);
        GameObject resume = Make("Resume", parent: pauseMenu);
        // Deactivated after Resume is made under it, so GameObject.Find misses the menu until it
        // is shown.
        pauseMenu.SetActive(false);
        GameObject slot = Prefab("Slot", false);
        // The frame's Image is added before the Icon child's, which is the order Program.Show
        // relies on when it reads index 1.
        slot.AddComponent<Image>().sprite = Art("slot-frame");
        slot.AddComponent<Outline>();
        Make("Icon", parent: slot).AddComponent<Image>();
        Make("Count", parent: slot).AddComponent<TextMeshProUGUI>();

        GameObject eventSystem = Make("EventSystem");
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<EventSystemManager>();
        Make("EscMenu").AddComponent<EscMenu>().Set("firstSelection", resume).escShowItem = pauseMenu;
        Make("PlayerCam").AddComponent<PlayerCam>();
        Make("EnemyManager").AddComponent<EnemyManager>();

        GameObject player = Make("Player");
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        Draw(player, "player");
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        Health.Health playerHealth = Wound(player.AddComponent<Health.Health>(), blood, hitText);
        // Starts below full, so healing shows. With disableOnDeath on and destroyOnDeath off, the
        // player object remains at death and Show marks it "(dead)".
        playerHealth.currentHealth = 70;
        playerHealth.disableOnDeath = true;
        playerHealth.destroyOnDeath = false;
        player.AddComponent<PlayerStats>().Set("stats", new[] { ("DamageMultiplier", 1f), ("CrystalBalls", 3f), ("CrystalCooldown", 1f),
            ("AxeCount", 3f), ("AxeCooldown", 0.5f) }.Select(s => new PlayerStats.Stat { name = s.Item1, value = s.Item2 }).ToList());
        player.AddComponent<PlayerMovement>();
        // PlayerMovement requires a Rigidbody2D, so Unity adds one with it. Gravity is switched
        // off for top-down movement.
        player.GetComponent<Rigidbody2D>().gravityScale = 0;
        GameObject slashAnchor = Make("SlashAnchor", parent: player);
        GameObject slash = Make("SlashEffect", parent: slashAnchor);
        Draw(slash, "slash").gameObject.AddComponent<Animator>();
        slash.SetActive(false);
        // The order of the items list sets the slot order, with Club in slot 1 and the empty entry
        // in slot 9.
        player.AddComponent<PlayerInventory>().Set("items", items).Set("itemPrefab", slot)
            .Set("mainHand", Make("MainHand", 0.4f, -0.2f, player)).Set("slashAnchor", slashAnchor);

        var spawner = Make("Spawner").AddComponent<PrefabSpawner>().Set("poolName", "Enemy").Set("maxItems", 3);
        // The two corners of the area the spawner uses, with up to 3 slimes from the Enemy pool.
        spawner.topLeft = new Vector3(6, 8);
        spawner.bottomRight = new Vector3(10, 5);
        GameObject sceneSkull = Object.Instantiate(skull, new Vector3(-8, 6), Quaternion.identity);
        // Instantiate appends "(Clone)" to the name, so it is renamed to plain "Skull".
        sceneSkull.name = "Skull";
        Make("Orbiter", -6.5f, 6).AddComponent<RotateAround>().Set("offset", new Vector3(1.5f, 0))
            .Set("speed", 3f).Set("axis", Vector3.forward).target = sceneSkull;

        GameObject tree = Make("Tree", 0, 2);
        tree.layer = LayerMask.NameToLayer("Trees");
        Draw(tree, "tree");
        tree.AddComponent<BoxCollider2D>();
        // No blood prefab is given, so the tree has hit text but no blood.
        Wound(tree.AddComponent<Health.Health>(), null, hitText);
        GameObject healZone = Make("HealZone", -4, 0);
        healZone.AddComponent<HealOnStay>().Set("healAmount", 5f);
        healZone.GetComponent<CircleCollider2D>().isTrigger = true;
        healZone.GetComponent<CircleCollider2D>().radius = 1.5f;
        GameObject decorated = Make("Decorated", 3, -3);
        decorated.AddComponent<ExampleScript>();
        decorated.AddComponent<ExampleScript2>();
        decorated.AddComponent<ExampleScriptWithIcon>();

        // On the ground to the right of the start: in slot order, a gem, a potion, more torches, a new
        // ring, a sword that is held already, and an amulet that finds the bar full.
        Object.Instantiate(gems[0].obj, new Vector3(2.5f, 0), Quaternion.identity).name = "Green Gem";
        Ground(potion, 4, 0);
        Ground(torch, 5.5f, 0);
        Ground(Item("Ring"), 7, 0);
        // items[6] is the Sword, the same ItemDetails as the held one.
        Ground(items[6], 8.5f, 0);
        Ground(Item("Amulet"), 10, 0);

        // Below the start: five green gems, of which only the middle one has all five within reach,
        // so they merge into one blue gem.
        foreach (Vector3 at in new[] { Vector3.zero, Vector3.right * 3.9f, Vector3.right * -3.9f, Vector3.up * 3.9f, Vector3.up * -3.9f })
        {
            // The outer gems are 3.9 from the middle one, about 5.5 (3.9 × √2) from their
            // neighbours and 7.8 from the opposite gem.
            Object.Instantiate(gems[0].obj, new Vector3(0, -8) + at, Quaternion.identity).name = "Green Gem";
        }

        // Runs last, once every template of this scene has been made.
        Prefabs.ForEach(p => Engine.Prefab(p));
    }

    private static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent != null ? parent.transform : null;
        // Set after parenting, so x and y are relative to the parent; for example, MainHand sits
        // 0.4 right of and 0.2 below the player.
        gameObject.transform.localPosition = new Vector3(x, y);
        return gameObject;
    }

    // Taken out of the scene once the scene is built.
    private static GameObject Prefab(string name, bool drawn = true)
    {
        // When drawn is true, the name is used as the art name as well.
        GameObject prefab = Make(name);
        if (drawn)
        {
            Draw(prefab, name);
        }

        Prefabs.Add(prefab);
        return prefab;
    }

    private static GameObject Shot<T>(string name) where T : Component
    {
        GameObject shot = Prefab(name);
        // A trigger collider, so the projectile's OnTriggerEnter2D handles its hits.
        shot.AddComponent<CircleCollider2D>().isTrigger = true;
        shot.AddComponent<T>();
        return shot;
    }

    private static GameObject Ground(ItemDetails details, float x, float y)
    {
        GameObject ground = Make(details.name, x, y);
        ground.tag = "GroundItem";
        // The GroundItem draws through a SpriteRenderer on the same object and carries the given
        // details.
        ground.AddComponent<GroundItem>().Set("spriteRenderer", ground.AddComponent<SpriteRenderer>()).itemDetails = details;
        return ground;
    }

    private static ItemDetails Item(string name, string behaviour = null)
    {
        var item = ScriptableObject.CreateInstance<ItemDetails>();
        item.name = name;
        item.sprite = Art(name);
        // A bare Object named for the behaviour; items with no behaviour get null.
        item.itemBehaviour = behaviour != null ? new Object { name = behaviour } : null;
        return item;
    }

    private static Health.Health Wound(Health.Health health, GameObject blood, GameObject hitText)
    {
        // Every wounded object shares the same hit text and blood templates; blood may be null, as
        // for the tree.
        return health.Set("spawnHitText", true).Set("hitText", hitText).Set("bloodPrefab", blood);
    }

    private static SpriteRenderer Draw(GameObject gameObject, string art)
    {
        var spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = Art(art);
        return spriteRenderer;
    }

    private static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static List<LoadPrefabs.Entry<T>> Keyed<T>(params T[] values) where T : Object
    {
        // The key is the object's name, so two objects with the same name would share a key, and
        // Find returns the first.
        return values.Select(v => new LoadPrefabs.Entry<T> { key = v.name, value = v }).ToList();
    }

    private static void AddButton(string name, System.Action onClick)
    {
        Make(name).AddComponent<Button>().onClick.AddListener(onClick);
    }

    private static Slider AddSlider(string name, System.Action onChange)
    {
        var slider = Make(name).AddComponent<Slider>();
        // The slider's value is discarded; the handler is called with no argument.
        slider.onValueChanged.AddListener(value => onChange());
        return slider;
    }
}
