/*
 * Drives the level scripts: parking checks, tagged trigger events, collision broadcasts, the
 * launcher, respawn filling, per-level layout and ground snapping. Each trigger is fed by calling
 * its handler directly with a collider from Col, and timed effects are checked after Run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class LevelTests : World
{
    /// <summary>
    /// Makes a trigger box with the given tag, optionally as a child of parent so that it can stand
    /// for one end of a car.
    /// </summary>
    static Collider Col(string name, string tag = "Untagged", GameObject parent = null)
    {
        var c = Obj(name, 0, 0, 0, parent ? parent.transform : null).AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.tag = tag;
        return c;
    }

    [Fact]
    public void Parking_wins_with_both_ends_inside_and_slow()
    {
        var game = Easy();
        var park = Add<Parking>("spot");
        park.obj = Obj("end");
        park.obj.SetActive(false);
        var car = Obj("car");
        car.AddComponent<Rigidbody>();
        Collider front = Col("frontcollider", "Player", car), rear = Col("rearcollider", "Player", car);
        Step();
        // A GameController collider is expected to show park.obj and register it as the game's end
        // object.
        park.OnTriggerStay(Col("marker", "GameController"));
        Assert.True(park.obj.activeSelf);
        Assert.Same(park.obj, game.objend);
        park.OnTriggerStay(front);
        Assert.False(game.youwin);
        // The win needs both the front and the rear collider of the car, whose velocity is zero
        // here.
        park.OnTriggerStay(rear);
        Assert.True(game.youwin && game.isfinish);
    }

    [Fact]
    public void Parking_crashes_on_ground_and_is_not_won_too_fast_or_half_in()
    {
        var game = Easy();
        var park = Add<Parking>("spot");
        var car = Obj("car");
        car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
        Collider front = Col("frontcollider", "Player", car), rear = Col("rearcollider", "Player", car);
        Step();
        park.OnTriggerStay(front);
        // At 3 along z the car is too fast. After the front leaves and the car stops, the rear
        // alone is still not enough.
        park.OnTriggerStay(rear);
        park.OnTriggerExit(front);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        park.OnTriggerStay(rear);
        Assert.False(game.youwin);
        park.OnTriggerEnter(Col("floor", "Ground"));
        Assert.False(game.isfinish);
        var ground = Col("ground", "Ground");
        ground.isTrigger = false;
        // A Ground trigger is ignored. Only a solid Ground collider ends the game, and it ends as
        // a loss.
        park.OnTriggerEnter(ground);
        Assert.True(game.isfinish);
        Assert.False(game.youwin);
    }

    [Fact]
    public void Trigger_event_by_tag_wins_ends_sounds_spawns_scores_and_destroys()
    {
        var game = Easy();
        var son = Sound();
        var trig = Add<Trigger_Envent>("trigger");
        trig.ontag = trig.ontag_exit = Tagg.Player;
        trig.YouWin = trig.end = true;
        trig.son = Sonnore.bonus;
        trig.score = 10;
        trig.destroy = 0.5f;
        trig.obj = EngineHost.MakePrefab(new GameObject("spawn"));
        int enter = 0, exit = 0;
        trig.onenter.AddListener(() => enter++);
        trig.onexit.AddListener(() => exit++);
        Step();
        // The collider is tagged Box, not Player, so onenter is not raised.
        trig.OnTriggerEnter(Col("other", "Box"));
        Assert.Equal(0, enter);
        var player = Col("P", "Player");
        trig.OnTriggerEnter(player);
        trig.OnTriggerExit(player);
        Assert.True(game.youwin && game.isfinish);
        Assert.True(son.All[(int)Sonnore.bonus].son[0].isPlaying);
        Assert.InRange(game.score, 10, 19);
        Assert.Equal((1, 1), (enter, exit));
        Assert.NotNull(Named("spawn(Clone)"));
        Run(0.6f);
        // Past the 0.5 s destroy delay the component compares equal to null. The spawned clone is
        // gone by 3.1 s in all.
        Assert.True(trig == null);
        Run(2.5f);
        Assert.Null(Named("spawn(Clone)"));
    }

    [Fact]
    public void Collision_message_reaches_the_hit_hierarchy_once()
    {
        var hit = Obj("root");
        var inf = Obj("unit", 0, 0, 0, hit.transform).AddComponent<info>();
        var oc = Add<OnCollider>("rock");
        oc.brodcast = "heal";
        inf.life = 1;
        oc.OnCollisionEnter(new Collision(hit.AddComponent<BoxCollider>()));
        // The first hit raises life from 1 to 5, and the same collision again changes nothing.
        Assert.Equal(5, inf.life);
        inf.life = 1;
        oc.OnCollisionEnter(new Collision(hit.GetComponent<BoxCollider>()));
        Assert.Equal(1, inf.life);
    }

    [Fact]
    public void Launcher_spawns_at_its_offset_and_ignores_its_own_collider()
    {
        var launcher = Add<Lanceur>("launcher", 1, 0, 0);
        launcher.gameObject.AddComponent<BoxCollider>();
        var ball = new GameObject("ball");
        ball.AddComponent<SphereCollider>();
        launcher.Obj = EngineHost.MakePrefab(ball);
        launcher.offset = new Vector3(0, 1, 2);
        launcher.Create_Obj();
        var copy = Named("ball(Clone)");
        // The launcher at (1, 0, 0) plus the offset (0, 1, 2) gives (1, 1, 2).
        Assert.Equal(new Vector3(1, 1, 2), copy.transform.position);
        Assert.True(Physics.GetIgnoreCollision(copy.GetComponent<SphereCollider>(), launcher.GetComponent<Collider>()));
    }

    [Fact]
    public void Respawn_markers_near_the_player_are_filled_once_every_20_seconds()
    {
        var game = Easy();
        Sound();
        game.iam = Obj("P");
        var filler = Add<Ginstance>("filler");
        filler.glist = new[] { EngineHost.MakePrefab(new GameObject("crate")) };
        GameObject near = Obj("near", 0, 0, 10), far = Obj("far", 0, 0, 1000), full = Obj("full");
        Obj("old", 0, 0, 0, full.transform);
        foreach (var m in new[] { near, far, full }) m.tag = "Respawn";
        Run(3.1f);
        // After 3.1 s the marker 10 units away holds one crate, the one 1000 away holds none, and
        // the one that already had a child keeps only that child.
        Assert.Equal((1, 0, 1), (near.transform.childCount, far.transform.childCount, full.transform.childCount));
        Assert.Equal("Box", near.tag);
        var late = Obj("late", 0, 0, 5);
        late.tag = "Respawn";
        Run(10);
        Assert.Equal(0, late.transform.childCount);
        Run(10.1f);
        // The late marker is still empty at 13.1 s but filled by 23.2 s, while near is not filled
        // a second time.
        Assert.Equal((1, 1), (near.transform.childCount, late.transform.childCount));
    }

    /// <summary>
    /// Resets the host, lays out 30 objects at x 0 to 29 for the given level and returns their
    /// heights after one step.
    /// </summary>
    static float[] Layout(int level)
    {
        EngineHost.Reset();
        Sound();
        GameManager.me.inlevel = level;
        var pos = Add<Position_by_level>("layout");
        pos.obj = Enumerable.Range(0, 30).Select(i => Obj("o" + i, i, 0, 0)).ToArray();
        Step();
        return pos.obj.Select(o => o.transform.position.y).ToArray();
    }

    [Fact]
    public void Level_layout_repeats_per_level_and_never_climbs()
    {
        float[] a = Layout(4), b = Layout(4);
        Assert.Equal(a, b);
        Assert.NotEqual(a, Layout(5));
        // Each height minus the one before it, with the first taken against 0: for heights (-1,
        // -1, -3) the steps are (-1, 0, -2).
        var steps = a.Zip(a.Prepend(0), (y, prev) => y - prev).ToArray();
        Assert.All(steps, s => Assert.InRange(s, -5, 0));
        Assert.Contains(0f, steps);
    }

    [Fact]
    public void Snap_puts_the_object_down_along_the_ground_normal()
    {
        Add<SphereCollider>("hill", 0, -10, 0).radius = 10;
        var go = Obj("tree", 1, 5, 0);
        // The object is kept inactive until canBuildLayers is set, and the snap is expected as
        // soon as it is activated.
        go.SetActive(false);
        var fix = go.AddComponent<MagicFix>();
        fix.canBuildLayers = 1;
        go.SetActive(true);
        // The ray down at x 1 meets the radius-10 hill where (y + 10)² = 99, so the normal there
        // is (1, √99, 0) / 10. The object is expected to sit 1.5 units into the ground along that
        // normal.
        var normal = new Vector3(1, Mathf.Sqrt(99), 0) / 10;
        Assert.Equal(0, Vector3.Angle(go.transform.up, normal), 2);
        Assert.True(Vector3.Distance(new Vector3(1, Mathf.Sqrt(99) - 10, 0) - normal * 1.5f, go.transform.position) < 1e-4f);
    }
}
