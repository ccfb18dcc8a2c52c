using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BallTests : World
{
    /// <summary>
    /// Gravity is off, so the ball holds its height between steps unless it is given velocity. b1
    /// and b2 sit fifty units ahead of it and fifty behind, and the look-at point is ten units
    /// ahead along +z, the direction the trajectory tests expect.
    /// </summary>
    static Ballon Ball(float z = 0)
    {
        var go = Obj("Ball", 0, 1, z);
        // Layer 9 lies outside bit 0, the only bit of the value 1 given to b.layer below.
        go.layer = 9;
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>();
        var b = go.AddComponent<Ballon>();
        b.lookat = Obj("lookat", 0, 1, 10).transform;
        b.b1 = Add<BoxCollider>("b1", 0, 0, 50);
        b.b2 = Add<BoxCollider>("b2", 0, 0, -50);
        b.T1 = Add<Text>("T1");
        b.T2 = Add<Text>("T2");
        b.Son_Goal = Src(Obj("goal"));
        b.Image_But = Obj("but image");
        b.layer = 1;
        b.speed = 1;
        return b;
    }

    static Collider Trigger(string name, string tag = "Untagged", float z = 0)
    {
        var c = Add<BoxCollider>(name, 0, 0, z);
        c.isTrigger = true;
        c.tag = tag;
        return c;
    }

    /// <summary>
    /// The slab is 1 deep and centred at z 5, so a ray along +z from the ball meets its near face
    /// at z 4.5 with normal (0, 0, -1).
    /// </summary>
    static void Wall() => Add<BoxCollider>("wall", 0, 0, 5).size = new Vector3(10, 100, 1);

    [Fact]
    public void Trajectory_bounces_off_the_wall_and_draws_up_to_the_bounce()
    {
        Wall();
        var ball = Ball();
        ball.sightLine = ball.gameObject.AddComponent<LineRenderer>();
        Step();
        ball.try_trajectoire();
        Assert.Equal(20, ball.segments.Length);
        Assert.Equal(new Vector3(0, 1, 4.5f), ball.hit_point);
        // The expected points fit one-unit steps along z: z 0 to 4 for points 0 to 4, the bounce
        // at 4.5 as point 5, then one unit back to 3.5 as point 6.
        Assert.Equal(3.5f, ball.segments[6].z, 3);
        Assert.Equal(4, ball.sightLine.positionCount);
    }

    [Fact]
    public void A_bounce_point_takes_the_curve_at_its_fraction_of_the_path()
    {
        Wall();
        var ball = Ball();
        ball.use_Curve = true;
        ball.CurveX = new AnimationCurve(new Keyframe(0, 0));
        ball.CurveZ = new AnimationCurve(new Keyframe(0, 0));
        ball.CurveY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 10));
        Step();
        ball.try_trajectoire();
        int b = System.Array.FindIndex(ball.segments, s => Mathf.Abs(s.z - 4.5f) < 1e-3f);
        Assert.Equal(5, b);
        // The bounce is point 5 of 20, so its rise over point 4 should equal CurveY at 0.25. The
        // flat X and Z curves add nothing.
        Assert.Equal(ball.CurveY.Evaluate(5 / 20f), ball.segments[b].y - ball.segments[b - 1].y, 3);
    }

    [Fact]
    public void Shot_ball_follows_its_path_then_falls_and_a_carrier_drags_it()
    {
        var ball = Ball();
        ball.segmentCount = 3;
        ball.speed = 250;
        Step();
        ball.Shoot();
        Step(5);
        // Gravity still being off after five steps shows the ball is still on its path. One second
        // later gravity is on and the ball has dropped below 0.9 from its start height of 1.
        Assert.True(ball.transform.position.z > 0.3f && !ball.rig.useGravity);
        Run(1);
        Assert.True(ball.rig.useGravity && ball.transform.position.y < 0.9f);
        ball.follow = Obj("carrier", 5, 1, 0);
        float x = ball.transform.position.x;
        Step(5);
        Assert.True(ball.transform.position.x > x);
    }

    [Fact]
    public void Zone_scores_and_a_tenth_goal_ends_the_match_as_a_win()
    {
        var game = Easy();
        var ball = Ball();
        Add<FootBall_Team>("team");
        Step();
        // The ball is moved away so that its reset to the start (0, 1, 0) can be seen.
        ball.transform.position = new Vector3(3, 3, 3);
        ball.OnTriggerEnter(Trigger("ZoneBot"));
        Assert.Equal(1, ball.scor1);
        Assert.Equal("1", ball.T1.text);
        Assert.Equal(10, game.score);
        Assert.Equal(new Vector3(0, 1, 0), ball.transform.position);
        ball.scor1 = 9;
        ball.OnTriggerEnter(Trigger("goal", "Goal2"));
        Assert.True(game.isfinish && game.youwin);
    }

    [Fact]
    public void Football_rules_restart_by_who_touched_last_and_a_goal_replaces_players()
    {
        Easy();
        var ball = Ball();
        var team = Add<FootBall_Team>("team");
        var player = Add<Fast_Replace>("player", 1, 0, 1);
        player.tag = "Player";
        Step();
        ball.follow = player.gameObject;
        Step();
        Assert.Same(player.gameObject, team.Last_Hit);
        ball.follow = null;
        ball.OnTriggerEnter(Trigger("Corner1"));
        Assert.Equal(foot.SixMetre, team.ff);
        // After each restart is read, time runs on so that play is back in Runne before the next
        // trigger.
        Run(0.1f);
        Assert.Equal(foot.Runne, team.ff);
        ball.OnTriggerEnter(Trigger("Corner2"));
        Assert.Equal(foot.Corner, team.ff);
        Run(0.1f);
        ball.OnTriggerEnter(Trigger("TOUCHE"));
        Assert.Equal(foot.Touche, team.ff);
        Run(0.1f);
        // The player is moved off so that the goal putting it back at its start (1, 0, 1) can be
        // seen.
        player.transform.position = new Vector3(9, 0, 9);
        ball.OnTriggerEnter(Trigger("goal", "Goal1"));
        Assert.Equal(new Vector3(1, 0, 1), player.transform.position);
        Assert.Equal(1, ball.scor2);
        Assert.Equal(foot.But, team.ff);
    }

    Basic_anim Carrier(string name, int team, float z = 0)
    {
        var c = Add<Basic_anim>(name, 0, 0, z);
        c.team = team;
        c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return c;
    }

    [Fact]
    public void Loose_ball_is_taken_stolen_by_the_other_team_and_a_goal_counts()
    {
        Easy();
        var ball = Ball();
        Add<FootBall_Team>("team");
        var sp = Add<sport>("sport");
        Basic_anim a = Carrier("a", 1), c = Carrier("c", 0);
        Step();
        ball.OnTriggerEnter(a.GetComponent<Collider>());
        Assert.Same(a.gameObject, ball.follow);
        ball.OnTriggerEnter(c.GetComponent<Collider>());
        Assert.Same(c.gameObject, ball.follow);
        Assert.Same(c, sp.pp);
        ball.OnTriggerEnter(Trigger("G1", "but"));
        Assert.Equal(1, sp.goals["G1"]);
        Assert.Null(sp.controler);
        Assert.Null(ball.follow);
    }

    [Fact]
    public void Same_team_cannot_steal_a_far_carrier_scores_nothing_and_out_resets()
    {
        Easy();
        var ball = Ball();
        Add<FootBall_Team>("team");
        var sp = Add<sport>("sport");
        // Both carriers stand at z 5, about five units from the ball, while the previous test put
        // its carriers at z 0 beside it.
        Basic_anim a = Carrier("a", 1, 5), b = Carrier("b", 1, 5);
        Step();
        ball.OnTriggerEnter(a.GetComponent<Collider>());
        ball.OnTriggerEnter(b.GetComponent<Collider>());
        Assert.Same(a.gameObject, ball.follow);
        ball.OnTriggerEnter(Trigger("G1", "but"));
        Assert.False(sp.goals.ContainsKey("G1"));
        Run(0.1f);
        ball.OnTriggerEnter(Trigger("o", "out"));
        Assert.Null(sp.controler);
        Assert.False(ball.ready);
    }
}
