/*
 * Base fixture for every test class. Each constructor resets the shared EngineHost and seeds
 * Random to 1, so random picks repeat from run to run. Parallel runs are turned off because tests
 * share that static host and singletons such as GameManager.me. The helpers build objects,
 * components, teams, sound and units, and advance time by frames or seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world; these build the pieces that scenes share.</summary>
public abstract class World
{
    protected World()
    {
        EngineHost.Reset();
        Random.InitState(1);
    }

    protected static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        // Parenting comes before the position is set, so x, y and z are world coordinates even
        // under a parent.
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    protected static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component =>
        Obj(name, x, y, z).AddComponent<T>();

    protected static AudioSource Src(GameObject go, float length = 0.5f)
    {
        var s = go.AddComponent<AudioSource>();
        s.clip = new AudioClip(go.name, length);
        return s;
    }

    protected static easy Easy()
    {
        var e = Add<easy>("easy");
        e.inpot = new[] { new easy.input() };
        // Team indexes 0 and 1 get layer bits 8 and 9, so they match info.team values from Unit.
        e.team.Add(new easy.team_unit { layerMask = 1 << 8 });
        e.team.Add(new easy.team_unit { layerMask = 1 << 9 });
        return e;
    }

    /// <summary>GameManager with its music, and Sonman with one source per kind of sound.</summary>
    protected static Sonman Sound()
    {
        var gm = Add<GameManager>("GameManager");
        gm.perso.Add(new GameManager.item());
        // GameManager's own source gets a 100-second clip.
        Src(gm.gameObject, 100);
        var son = Add<Sonman>("Sonman");
        son.mix = new AudioMixer("Master", "sfx");
        foreach (Sonnore kind in System.Enum.GetValues(typeof(Sonnore)))
            son.All.Add(new Sonman.all_son { typ = kind, son = new List<AudioSource> { Src(Obj(kind.ToString(), 0, 0, 0, son.transform), 0.1f) } });
        // Four fields share one source, so plays through any of them add to the same timesPlayed.
        son.boost = son.son_push_bonus = son.buy = son.action = Src(Obj("ui", 0, 0, 0, son.transform));
        return son;
    }

    protected static info Unit(string name, int team, float x = 0, float z = 0)
    {
        var go = Obj(name, x, 0, z);
        var inf = go.AddComponent<info>();
        inf.team = team;
        // Team 0 is the player; any other team is a bot.
        inf.bot = team != 0;
        inf.critique = 0;
        return inf;
    }

    protected static Camera MainCamera(float z = -10)
    {
        var cam = Add<Camera>("Main Camera", 0, 5, z);
        cam.tag = "MainCamera";
        return cam;
    }

    protected static GameObject Named(string name) =>
        System.Array.Find(Object.FindObjectsOfType<Transform>(), t => t.name == name)?.gameObject;

    protected static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++) EngineHost.Step();
    }

    protected static void Run(float seconds) => EngineHost.Run(seconds);
}
