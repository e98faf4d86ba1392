/*
 * Builds both scenes from code when Application loads them. The menu gets a store manager with two
 * in-app items. The stage gets the player, shared bullet and particle templates, ten stage roots
 * with spawns, storyboards and enemies, the GameLogic dialogs and texts, and sound clips. Register
 * must run before any LoadLevel, because scenes are looked up by index. Each stage build
 * overwrites the static logic, manager and enemies fields that Program and the tests read;
 * enemies[k] holds stage k+1's scripts in creation order, so the index given to Hit is a position
 * in that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as a level designer would lay them out.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Enemy count per stage, with stage 1 at index 0: stage 2 has targets[1] = 9 enemies, the
    /// value the test expects in maxen.
    /// </summary>
    public static readonly int[] targets = { 4, 9, 8, 10, 13, 13, 15, 16, 14, 16 };
    public static GameLogic logic;
    public static LevelManager manager;
    public static List<MonoBehaviour>[] enemies;

    public static void Register()
    {
        Application.AddScene(0, "MainMenu", MainMenu);
        Application.AddScene(1, "Stage", Stage);
    }

    static void MainMenu()
    {
        new GameObject("SoomlaManager").AddComponent<SoomlaManager>().inAppItem = new[]
        {
            new Items { itemName = "Remove Ads", purchaseId = "remove_ads", description = "No more ads", price = 0.99 },
            new Items { itemName = "Coins", purchaseId = "coins_1000", description = "1000 coins", price = 1.99 },
        };
    }

    static void Stage()
    {
        var character = new GameObject("Character01");
        character.AddComponent<TPSA_PlayerController>();
        // The player controller sits on Character01, but manager.player is the Ch01 child 1.5
        // units up, so callers reach the controller through player.parent.
        var ch01 = Child("Ch01", character, new Vector3(0, 1.5f, 0));
        ch01.AddComponent<SphereCollider>();

        // Both templates stay inactive, so the engine neither starts their scripts nor puts the
        // bullet's trigger into physics; every gunman gets this same bullet.
        var particle = Inactive("BodyParticle");
        var bullet = Inactive("EnemyBullet");
        bullet.AddComponent<EnemyBullet1>().BodyParticle = particle;
        bullet.AddComponent<Rigidbody>();
        Trigger(bullet, 0.2f);

        manager = new GameObject("LevelManager").AddComponent<LevelManager>();
        manager.player = ch01.transform;
        manager.playerSpown = new Transform[10];
        manager.storyBoard = new GameObject[10];
        enemies = new List<MonoBehaviour>[10];
        for (int stage = 0; stage < 10; stage++)
        {
            // Roots start inactive and lie 500 units apart on x (stage 3 at x = 1000), far beyond
            // any trigger radius used here.
            var root = Inactive("Stage" + (stage + 1));
            root.transform.position = new Vector3(stage * 500, 0, 0);
            manager.Levels.Add(root);
            manager.playerSpown[stage] = Child("Spawn" + (stage + 1), root, Vector3.zero).transform;
            // Each spawn turns 30 degrees more than the one before, so stage 3's spawn faces 60
            // degrees.
            manager.playerSpown[stage].eulerAngles = new Vector3(0, stage * 30, 0);
            manager.storyBoard[stage] = Inactive("StoryBoard" + (stage + 1));
            enemies[stage] = new List<MonoBehaviour>();
            for (int i = 0; i < targets[stage]; i++)
            {
                enemies[stage].Add(Enemy(i, root, ch01.transform, bullet, particle));
            }
        }

        logic = new GameObject("GameLogic").AddComponent<GameLogic>();
        logic.pausedDial = Inactive("PausedDialog");
        logic.GameOverDial = Inactive("GameOverDialog");
        logic.LevelCompleteDial = Inactive("LevelCompleteDialog");
        // As a child of the level-complete dialog, the next button counts as shown only while that
        // dialog is also active.
        logic.nxtBtn = Child("NextButton", logic.LevelCompleteDial, Vector3.zero);
        logic.pleasewait = Inactive("PleaseWait");
        logic.gpSound = new GameObject("GameplaySound");
        logic.maxen = new GameObject("MaxEnemies").AddComponent<Text>();
        logic.kilene = new GameObject("KilledEnemies").AddComponent<Text>();

        var sounds = new GameObject("Sounds").AddComponent<TPSA_Sounds>();
        // Every public AudioClip[] field of TPSA_Sounds gets two named clips; for example, HitWood
        // holds HitWood1 and HitWood2.
        foreach (var field in typeof(TPSA_Sounds).GetFields())
        {
            if (field.FieldType == typeof(AudioClip[]))
            {
                field.SetValue(sounds, new[] { new AudioClip { name = field.Name + "1" }, new AudioClip { name = field.Name + "2" } });
            }
        }
    }

    /// <summary>
    /// Enemy i of a stage: the first stands 8 units ahead of the spawn, within sight, the others every 20
    /// units beyond it, taking turns as gunman, knife and sword.
    /// </summary>
    static MonoBehaviour Enemy(int i, GameObject root, Transform player, GameObject bullet, GameObject particle)
    {
        // Enemy 3 of a stage thus stands at z = 8 + 60 = 68 from the root.
        var body = Child("Enemy" + i, root, new Vector3(0, 0, 8 + 20 * i));
        body.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        // A 12-unit trigger against Ch01's non-trigger sphere of default radius 0.5 touches when
        // the centres are under 12.5 apart.
        Trigger(body, 12);
        // Types cycle by i mod 3, so stage 1's four enemies are gunman, knife, sword and gunman.
        if (i % 3 == 0)
        {
            Child("FirePosition", body, new Vector3(0, 1.5f, 0.5f)).AddComponent<Point>();
            var gunman = body.AddComponent<EnemyScript>();
            gunman.bullet = bullet;
            gunman.firerate = 0.5f;
            gunman.player = player;
            return gunman;
        }
        if (i % 3 == 1)
        {
            var knife = body.AddComponent<KnifeEnemyScript>();
            knife.player = player;
            return knife;
        }
        // The sword is a child with its own 2.5 trigger; it never touches the body's trigger,
        // since the engine skips pairs of triggers.
        var sword = Child("Sword", body, new Vector3(0, 1.5f, 0));
        sword.AddComponent<SwardScript>().BodyParticle = particle;
        Trigger(sword, 2.5f);
        var swordsman = body.AddComponent<SwardEnemyScript>();
        swordsman.player = player;
        return swordsman;
    }

    /// <summary>
    /// A shot of the player's landing on enemy n of the shown stage, on a collider tagged tag.
    /// </summary>
    public static void Hit(int n, float damage, string tag)
    {
        // The shot's collider is a plain Collider rather than a SphereCollider, so physics ignores
        // it and it only carries the tag; dynamic resolves ReceiveDamage on whichever enemy script
        // sits at n.
        var collider = new GameObject("Shot") { tag = tag }.AddComponent<Collider>();
        ((dynamic)enemies[manager.Levels.FindIndex(level => level.activeSelf)][n]).ReceiveDamage(new TPSA_Damage { Damage = damage, collider = collider });
        // Destroy only queues the Shot object, and the engine removes it at the end of the next
        // frame that runs.
        Object.Destroy(collider.gameObject);
    }

    static GameObject Child(string name, GameObject parent, Vector3 offset)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        // The parent is set first; because the parent setter keeps the world position, this line
        // then puts the child at parent + offset, and the child moves with the parent afterwards.
        child.transform.position = parent.transform.position + offset;
        return child;
    }

    static GameObject Inactive(string name)
    {
        var inactive = new GameObject(name);
        // New objects start active, so inactivity must be set explicitly.
        inactive.SetActive(false);
        return inactive;
    }

    static void Trigger(GameObject owner, float radius)
    {
        var sphere = owner.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = true;
    }
}
