// The host's part: builds the game's two scenes from its own classes, registers the prefab that
// Resources.Load asks for, drives the engine stand-in's loop and prints what happens.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Parents first and then sets the world position, so a child lands on the given world point
    /// wherever its parent is; a null parent leaves it at the scene root.
    /// </summary>
    static GameObject Obj(string name, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    static AudioSource Source(GameObject go, float length)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(go.name, length);
        return source;
    }

    /// <summary>Scene 0: the menu, with its managers, the promo loader and the level button.</summary>
    static void BuildMenu()
    {
        var manager = Obj("GameManager", Vector3.zero);
        // One perso entry, because Menu.Boost indexes perso by inperso, which starts at 0.
        manager.AddComponent<GameManager>().perso.Add(new GameManager.item { speed = 1, nitro = 1 });
        Source(manager, 120);

        var sound = Obj("Sonman", Vector3.zero);
        var sonman = sound.AddComponent<Sonman>();
        sonman.mix = new AudioMixer("Master", "sfx");
        sonman.All = new List<Sonman.all_son>();
        // Enum.GetValues returns the kinds in value order, so All[i] holds the kind whose value is
        // i, the order Sonnore says Sonman.All follows; each kind gets one child AudioSource named
        // after it.
        foreach (Sonnore kind in Enum.GetValues(typeof(Sonnore)))
            sonman.All.Add(new Sonman.all_son { typ = kind, son = new List<AudioSource> { Source(Obj(kind.ToString(), Vector3.zero, sound.transform), 0.5f) } });
        sonman.son_push_bonus = Source(Obj("click", Vector3.zero, sound.transform), 0.2f);
        sonman.boost = Source(Obj("boost", Vector3.zero, sound.transform), 0.5f);

        Obj("Menu", Vector3.zero).AddComponent<Menu>();
        Obj("CrossLoad", Vector3.zero).AddComponent<MyCrossLoad>();

        // Main presses this button and then expects scene 1, the scene Menu.GolevelNumber loads.
        var button = Obj("1", Vector3.zero).AddComponent<bouton>();
        button.doo = bouton.Do.GolevelNumber;
        button.by = bouton.Make.intt;
    }

    static void RegisterPromo()
    {
        var promo = new GameObject("Promo");
        // Kept inactive so the registered object does not wake or run in the scene it was built
        // in.
        promo.SetActive(false);
        promo.AddComponent<Canvas>();
        promo.AddComponent<RawImage>();
        promo.AddComponent<Button>();
        var cross = promo.AddComponent<MyCrossPromo>();
        cross.DescriptorUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "promo.txt")).AbsoluteUri;
        cross.ImageUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "promo.png")).AbsoluteUri;
        Resources.Register("Promo", promo);
    }

    /// <summary>A unit of a team: info, a walking capsule, an animator and a ray gun in front.</summary>
    static info Unit(string name, int team, Vector3 position, float yaw, int atk, float fireRate, GameObject gunParticles)
    {
        var go = Obj(name, position);
        go.transform.eulerAngles = new Vector3(0, yaw, 0);
        var inf = go.AddComponent<info>();
        inf.team = team;
        // Team 0 is the player's side; every other team is marked as a bot.
        inf.bot = team != 0;
        inf.dosetup = true;
        go.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        go.AddComponent<Animator>();
        go.AddComponent<deplace>();
        // TransformPoint puts the gun 1 up and 0.6 ahead in the unit's own frame, facing where the
        // unit faces: the bot at (0,0,10) with yaw 180 gets its gun at (0,1,9.4).
        var gun = Obj(name + " gun", go.transform.TransformPoint(new Vector3(0, 1, 0.6f)), go.transform);
        gun.transform.rotation = go.transform.rotation;
        var weapon = gun.AddComponent<gWeapon>();
        weapon.use_ray = true;
        weapon.atk = atk;
        weapon.fireRate = fireRate;
        weapon.range = 50;
        // The shots' ParticleSystem sits on a separate named object, which Main finds by name to
        // read particleCount.
        weapon.particle = gunParticles.AddComponent<ParticleSystem>();
        return inf;
    }

    /// <summary>Scene 1: a shooter level, the player against one bot on a ground.</summary>
    static void BuildLevel()
    {
        var game = Obj("easy", Vector3.zero).AddComponent<easy>();
        game.inpot = new[] { new easy.input() };
        // Index 0 holds the player's team and index 1 the bots, matching info.team; Main reads the
        // bot back as team[1].unit[0].
        game.team.Add(new easy.team_unit { layerMask = 1 << LayerMask.NameToLayer("Player") });
        game.team.Add(new easy.team_unit { layerMask = 1 << LayerMask.NameToLayer("GameController") });

        var link = Obj("LinkUi", Vector3.zero).AddComponent<LinkUi>();
        link.masque = new List<LinkUi.control>();
        // The order fixes the indices 0 hud, 1 pause, 2 gameover, and Main reads masque[2] as the
        // game-over panel; only hud starts shown.
        foreach (string panel in new[] { "hud", "pause", "gameover" })
        {
            var p = Obj(panel, Vector3.zero);
            p.SetActive(panel == "hud");
            link.masque.Add(new LinkUi.control { list = new List<GameObject> { p } });
        }
        link.all = new List<GameObject>();

        var cam = Obj("Main Camera", new Vector3(0, 5, -10));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<MyFuckingCam>();

        // Centred at y = -0.5 with height 1, its top face is at y = 0, where the units start.
        Obj("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);

        info player = Unit("Player", 0, Vector3.zero, 0, 3, 0.3f, Obj("player shots", Vector3.zero));
        player.gameObject.AddComponent<MyPlayer>();
        player.GetComponentInChildren<gWeapon>().CanUse = true;
        // iam and player both point at the player object; scriptplayer is its info, which Main
        // reads for life and death.
        game.iam = game.player = player.gameObject;
        game.scriptplayer = player;

        // Placed 10 ahead and turned 180 degrees to face the player; cible then takes the nearest
        // living unit of another team as its target.
        info bot = Unit("Bot", 1, new Vector3(0, 0, 10), 180, 1, 0.75f, Obj("bot shots", Vector3.zero));
        bot.gameObject.AddComponent<cible>();
        bot.GetComponentInChildren<gWeapon>().TryUse = true;
    }

    static void Main()
    {
        // Reset first, then the scenes in build order: Menu is index 0 and Level index 1, the
        // index Menu.GolevelNumber loads.
        EngineHost.Reset();
        EngineHost.AddScene("Menu", BuildMenu);
        EngineHost.AddScene("Level", BuildLevel);
        RegisterPromo();
        EngineHost.LoadScene(0);
        EngineHost.Run(0.5f);

        var promo = UnityEngine.Object.FindObjectOfType<MyCrossPromo>();
        Console.WriteLine($"== menu: promo spawned {promo != null}, banner shown {promo != null && promo.img.enabled}");
        promo.bt.onClick.Invoke();
        Console.WriteLine($"== promo click opened {string.Join(", ", Application.openedURLs)}");

        // The press only requests scene 1; Step loads it at the start of a frame, and GameManager,
        // kept across loads, still holds inlevel for the printout.
        UnityEngine.Object.FindObjectOfType<bouton>().OnPointerDown(new PointerEventData());
        EngineHost.Step();
        EngineHost.Step();
        Console.WriteLine($"== level {EngineHost.loadedScene} loaded (inlevel {GameManager.me.inlevel}), promo active {promo.gameObject.activeSelf}");

        // Held in a local so the bot's life and death can be printed without indexing team[1].unit
        // again.
        info bot = easy.me.team[1].unit[0].GetComponent<info>();
        ETCInput.SetButton("fire", true);
        float start = Time.time;
        while (!easy.me.isfinish && Time.time - start < 20) EngineHost.Step();
        ETCInput.SetButton("fire", false);
        // A last 10 frames with fire released let pending destroys and timed calls run before the
        // counts are read.
        EngineHost.Run(0.2f);

        foreach (string name in new[] { "player shots", "bot shots" })
            Console.WriteLine($"== {name}: {Array.Find(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == name).particleCount} fired");
        info me = easy.me.scriptplayer;
        Console.WriteLine($"== player life {me.life}/{me.max_life}, dead {me.dead}; bot life {bot.life}, dead {bot.dead}; bots left {easy.me.team[1].unit.Count}");
        Console.WriteLine($"== after {Time.time - start:F2} s: score {easy.me.score}, finished {easy.me.isfinish}, won {easy.me.youwin}, " +
            $"game-over panel {LinkUi.me.masque[2].list[0].activeSelf}");
    }
}
