/*
 * Runs one volleyball rally. There are two single-player teams at x -5 and 5, each standing in a 4
 * by 4 zone. Pos marks where the ball is sent. The test checks the serve, a return, a blocked
 * repeat touch, where a player runs after a hit point, and reset.
 */
using UnityEngine;
using Xunit;

public class VolleyTests : World
{
    [Fact]
    public void Rally_serves_returns_by_another_player_and_sends_the_nearest_to_the_hit_point()
    {
        Easy();
        Sound();
        var go = Obj("Ball", 0, 1, 0);
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>();
        var ball = go.AddComponent<Ballon>();
        // Both b1 and b2 point at one collider, which is enough for a rally on a single net.
        ball.b1 = ball.b2 = Add<BoxCollider>("b");
        var volley = Add<VolleyTeam>("volley");
        volley.Pos = ball.lookat = Obj("Pos").transform;
        var players = new VolleyPlayer[2];
        volley.tt = new VolleyTeam.team[2];
        for (int i = 0; i < 2; i++)
        {
            float x = i == 0 ? -5 : 5;
            players[i] = Add<VolleyPlayer>("p" + i, x, 0, 0);
            players[i].team = i;
            players[i].Target = Obj("target" + i, x, 0, 0).transform;
            Obj("model", x, 0, 0, players[i].transform).AddComponent<Animator>();
            var zone = Add<BoxCollider>("zone" + i, x, 0, 0);
            zone.size = new Vector3(4, 1, 4);
            volley.tt[i] = new VolleyTeam.team { obj = new[] { players[i].gameObject }, Zone = zone };
        }
        volley.WhoPlay = players[0];
        // players[0] serves, so after 0.6 seconds Pos lies in team 1's zone around x 5, at ground
        // height.
        Run(0.6f);
        Assert.True(ball.ready);
        Assert.InRange(volley.Pos.position.x, 3, 7);
        Assert.Equal(0, volley.Pos.position.y);

        players[1].OnTriggerEnter(ball.collide);
        // The return from team 1 moves Pos to team 0's side and records p1 as the last shooter.
        Assert.InRange(volley.Pos.position.x, -7, -3);
        Assert.Same(players[1].gameObject, ball.Last_Player_Shoot);
        volley.Pos.position = Vector3.zero;
        players[1].OnTriggerEnter(ball.collide);
        // The same player touching twice in a row does not send the ball, so Pos stays where the
        // test put it.
        Assert.Equal(Vector3.zero, volley.Pos.position);

        ball.hit_point = new Vector3(4, 0, 1);
        Step();
        // p1 at (5, 0, 0) is nearest to the hit point (4, 0, 1), so its Target moves there.
        Assert.Equal(ball.hit_point, players[1].Target.position);
        volley.reset();
        Assert.Null(ball.Last_Player_Shoot);
        // Reset clears the last shooter and puts p1 back at its start.
        Assert.Equal(new Vector3(5, 0, 0), players[1].transform.position);
    }
}
