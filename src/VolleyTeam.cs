/*
 * Runs a volley rally between teams. Start gathers every team's players, the ball and all
 * VolleyPlayer components, then after half a second aims the ball at a random spot in the next
 * team's zone and serves. Shoot lets any player except the last one to touch the ball send it to a
 * random point in the opposing zone. For bots the boost and angle come from random rolls, and for
 * others from GameManager.me.wood. While ready is set, Update moves the nearest player's target to
 * the ball's hit point and sends the other players' targets back to their starting spots.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VolleyTeam : MonoBehaviour {
    [System.Serializable]
    public class team {
        public GameObject[] obj;
        public Collider Zone;

    }
    public bool ready;
    public VolleyPlayer WhoPlay;
    public bool TeamPlay;
    /// <summary>
    /// Index into tt of the serving team; the aimed zone is always the next index, wrapping with
    /// modulo.
    /// </summary>
    public int teamplay;
    /// <summary>
    /// atk counts serves modulo 3. Starting from 3, successive steps give 1, 2, then 0, and when it
    /// reaches 0 the serve passes to the next team.
    /// </summary>
    public int atk = 3;
    public team[] tt;
    public Transform Pos;
    public Ballon ballon;
    List<GameObject> allplayer = new List<GameObject>();
    List<VolleyPlayer> volley_Player = new List<VolleyPlayer>();
    IEnumerator Start() {
        foreach (var t in tt) { foreach (var a in t.obj) { allplayer.Add(a); } }
        ballon = FindObjectOfType<Ballon>();
        volley_Player = FindObjectsOfType<VolleyPlayer>().ToList();
        yield return new WaitForSeconds(0.5f);
        // With two teams, teamplay 0 aims at tt[1] and teamplay 1 wraps to tt[0].
        var newpos = random_pos_in_bounds(tt[(teamplay + 1) % tt.Length].Zone);
        Pos.transform.position = newpos;

        ballon.Shoot();
        WhoPlay.meca.Play("start");
        atk = (atk + 1) % 3;
        if (atk == 0) {
            teamplay = (teamplay + 1) % tt.Length;
        }
    }

    public void Shoot(VolleyPlayer player) {
        Debug.Log("Shoot " + player.name);
        // Ignoring the last shooter stops one player from touching the ball twice in a row.
        if (ballon.Last_Player_Shoot != player.gameObject) {
            WhoPlay = player;
            ready = true;
            ballon.ready = true;
            player.meca.Play("HandsUp");
            ballon.follower = true;
            if (player.iambot) {
                Vector3 pos = player.transform.position;
                if (pos.y > 5) {
                    //up
                    ballon.boost = 5 + Random.Range(0, 3);
                    ballon.offset_rotation.y = 150 - Random.Range(50, 100);
                } else {
                    if (player.transform.position.y > 10) {
                        ballon.boost = 5 + Random.Range(0, 3);
                        ballon.offset_rotation.y = 100 - Random.Range(50, 100);
                    } else {

                        //down
                        ballon.boost = 5 + Random.Range(0, 3);
                        // Lower bots get a yaw offset of 150 plus 50 to 99, which gives 200 to
                        // 249.
                        ballon.offset_rotation.y = 150 + Random.Range(50, 100);
                    }
                }
            } else {
                Vector3 pos = player.transform.position;
                if (pos.y > 5) {
                    //up
                    ballon.boost = 5 + GameManager.me.wood / 25;
                    ballon.offset_rotation.y = 150 - GameManager.me.wood;
                } else {
                    if (player.transform.position.y > 10) {
                        ballon.boost = 5 + GameManager.me.wood / 25;
                        ballon.offset_rotation.y = 100 - GameManager.me.wood;
                    } else {
                        ballon.boost = 5 + GameManager.me.wood / 25;
                        ballon.offset_rotation.y = 150 + GameManager.me.wood;
                    }
                }
            }
            Debug.Log("Zone Shoot Name"+ tt[(player.team + 1) % tt.Length].Zone.name);

            var newpos = random_pos_in_bounds(tt[(player.team + 1) % tt.Length].Zone);
            Pos.transform.position = newpos;
            ballon.Last_Player_Shoot = player.gameObject;
            ballon.Shoot();
        }

    }
    public void reset() {
        // Clearing the last shooter lets anyone take the next touch. reset also returns the serve
        // to team 0 and advances atk, but does not serve.
        ballon.Last_Player_Shoot = null;
        ready = false;
        ballon.ready = false;
        teamplay= 0;
        atk = (atk + 1) % 3;
        var newpos = random_pos_in_bounds(tt[(teamplay + 1) % tt.Length].Zone);
        Pos.transform.position = newpos;
        ballon.simulatePath();
        foreach (var item in volley_Player)
        {
            item.Resest();
        }
    }
    /// <summary>
    /// Picks a random point inside the collider's world-space bounds; the result is flattened to
    /// ground level.
    /// </summary>
    public Vector3 random_pos_in_bounds(Collider c) {
        Vector3 point = c.transform.position;

        Bounds b = c.bounds;
        Debug.Log(b.max.x);
        point.x = Random.Range(b.min.x, b.max.x); //left/right
        point.y = Random.Range(b.min.y, b.max.y); //up/down
        point.z = Random.Range(b.min.z, b.max.z); //forward/back
        point.y = 0;
        return point;
    }
    // Update is called once per frame
    void Update() {
        if (ready) {
            foreach (var item in volley_Player) {
                // Players whose Ontime is false get their target sent back to start_pos every
                // frame.
                if(!item.Ontime)
                item.Target.transform.position = item.start_pos;
            }
            // The nearest of all team players to hit_point is found after the loop above, so that
            // player's target ends at the hit point even if it was just sent back.
            var nearest = easy.me.proche(allplayer, ballon.hit_point);
            nearest.GetComponent<VolleyPlayer>().Target.transform.position= ballon.hit_point;
        }
    }
}
