/*
 * Checks movement by the deplace script on units built by the World harness: walking by input, a
 * bot chasing its target, boosting, jumping, a NavMesh agent following its target, ground
 * detection and turning. Movement runs over a flat box whose top face lies at y 0.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class MoveTests : World
{
    /// <summary>
    /// Gives the unit a CharacterController centred 1 m up, an Animator and a deplace.
    /// </summary>
    static deplace Walker(info inf)
    {
        inf.gameObject.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        inf.gameObject.AddComponent<Animator>();
        return inf.gameObject.AddComponent<deplace>();
    }

    /// <summary>
    /// A 200 by 1 by 200 box centred at y -0.5 puts its top face at y 0, where units stand.
    /// </summary>
    static void Ground() => Add<BoxCollider>("ground", 0, -0.5f, 0).size = new Vector3(200, 1, 200);

    [Fact]
    public void Player_walks_by_input_and_a_bot_chases_its_target()
    {
        Easy();
        MainCamera();
        Ground();
        info player = Unit("P", 0), bot = Unit("B", 1, 0, 20);
        Walker(player);
        Walker(bot);
        bot.gameObject.AddComponent<cible>();
        bot.transform.eulerAngles = new Vector3(0, 180, 0);
        // The bot at z 20, turned 180° to face the player at the origin, is expected to walk with
        // Vertical 1 at first, then stop with 0 once within 5 m.
        Run(0.2f);
        Assert.Equal(1, bot.GetComponent<Animator>().GetFloat("Vertical"));
        Input.SetAxis("Vertical", 1);
        Run(1);
        Input.SetAxis("Vertical", 0);
        Assert.True(player.transform.position.z > 3);
        Assert.Equal(0, player.transform.position.y, 2);
        Assert.True(bot.transform.position.z < 19);
        Assert.InRange(Vector3.Angle(bot.transform.forward, player.transform.position - bot.transform.position), 0, 5);
        Assert.True(bot.GetComponent<cible>().target_distance < 5);
        Assert.Equal(0, bot.GetComponent<Animator>().GetFloat("Vertical"));
    }

    [Fact]
    public void Boost_jump_and_navmesh()
    {
        Easy();
        Sound();
        MainCamera();
        Ground();
        info player = Unit("P", 0), bot = Unit("B", 1, 10, 0);
        var dep = Walker(player);
        // A player without an Animator still jumps.
        Object.DestroyImmediate(player.GetComponent<Animator>());
        dep.can_boost = true;
        var agent = bot.gameObject.AddComponent<NavMeshAgent>();
        bot.gameObject.AddComponent<cible>().Target = player.gameObject;
        bot.gameObject.AddComponent<deplace>();
        Run(0.2f);
        dep.Set_Boost();
        Run(0.5f);
        Assert.True(player.transform.position.z > 2);
        ETCInput.SetButton("Jump", true);
        Run(0.1f);
        ETCInput.SetButton("Jump", false);
        // A tenth of a second of Jump lifts the player above 0.5 m; a second later it is back on
        // the ground.
        Assert.True(player.transform.position.y > 0.5f);
        Run(1);
        Assert.Equal(0, player.transform.position.y, 2);
        Assert.True(bot.transform.position.x < 9);
        Assert.True(agent.destination.z > 2);
    }

    [Fact]
    public void Ground_check_counts_from_the_feet()
    {
        Easy();
        MainCamera();
        Ground();
        var dep = Walker(Unit("P", 0));
        dep.ground.check_ground = true;
        // Mask value 1 selects layer 0.
        dep.ground.Layer_Ground = 1;
        Run(0.2f);
        Assert.True(dep.ground.OnGroud);
        // The check counts from the feet, so a unit standing on the top face at y 0 reads a
        // distance of 0.
        Assert.Equal(0, dep.ground.hit_ground_distance, 2);
    }

    [Fact]
    public void Turning_speeds_up_with_speed_rotation()
    {
        MainCamera().transform.rotation = Quaternion.identity;
        Step();
        var dep = Add<deplace>("P");
        Input.SetAxis("Horizontal", 1);
        for (int i = 0; i < 10; i++) dep.SendMessage("Rotate");
        Assert.Equal(1, dep.transform.forward.x, 2);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", -1);
        // Diagonal input aims at -45° from +z; from +90° ten Rotate calls are expected to reach
        // -35°, still short of the aim.
        for (int i = 0; i < 10; i++) dep.SendMessage("Rotate");
        Assert.Equal(-35, Mathf.Atan2(dep.transform.forward.x, dep.transform.forward.z) * Mathf.Rad2Deg, 0);
    }
}
