/*
 * Tests the info unit component and two aiming components. The first test walks one bot from setup
 * through guarded damage to a single death and a win. The second covers self-hits and a boss that
 * stays alive after death. The last two check LookAt's choice of target and LookAtCloseTarget's
 * 50-degree limit.
 */
using UnityEngine;
using Xunit;

public class UnitTests : World
{
    [Fact]
    public void Stats_come_from_the_tables_damage_is_guarded_and_a_bot_dies_once_for_the_win()
    {
        var game = Easy();
        Sound();
        // With ilvl 2, setup gives the player 30 life and 7 attack, and the bot 14 life.
        GameManager.me.ilvl = 2;
        info player = Unit("P", 0), bot = Unit("B", 1, 0, 10);
        player.dosetup = bot.dosetup = true;
        // The arm hangs under the bot. On death it must come loose and gain a Rigidbody.
        var arm = Obj("arm", 0, 1, 10, bot.transform);
        arm.AddComponent<MeshRenderer>();
        int deaths = 0;
        bot.ondead.AddListener(() => deaths++);
        // This 0.2 seconds lets dosetup run for both units.
        Run(0.2f);
        Assert.Equal(30, player.life);
        Assert.Equal(30, player.max_life);
        Assert.Equal(7, player.pow_atk);
        Assert.Equal(14, bot.life);
        Assert.Equal("Player", player.tag);
        // Layer 9 matches the second team's layerMask of 1 << 9 set in Easy.
        Assert.Equal(9, bot.gameObject.layer);

        var txt = new GameObject("txt_dmg");
        txt.AddComponent<UnityEngine.UI.Text>();
        txt.AddComponent<txtdmg>();
        // With this registration and see_txt set, takethis can spawn the damage text.
        Resources.Register("txt_dmg", txt);
        player.see_txt = true;
        player.takethis(5);
        // The second hit lands inside the guard window and is ignored: 30 goes to 25, not 20.
        player.takethis(5);
        Assert.Equal(25, player.life);
        Step();
        Assert.Equal("5", Object.FindObjectOfType<txtdmg>().GetComponent<UnityEngine.UI.Text>().text);
        Assert.InRange(game.dmg_total, 5, 5.5f);
        Run(0.12f);
        // After 0.12 seconds the guard has lapsed, so this hit lands: 25 goes to 20.
        player.takethis(5);
        Assert.Equal(20, player.life);
        Assert.Equal(10, game.score);

        // takedmg uses the attacker's pow_atk of 7, so 14 goes to 7.
        bot.takedmg(player);
        Assert.Equal(7, bot.life);
        Run(0.12f);
        bot.Hit(100);
        // Hitting a dead bot again must not raise ondead a second time.
        bot.Hit(100);
        Assert.True(bot.dead);
        Assert.Equal(1, deaths);
        Assert.Null(arm.transform.parent);
        Assert.NotNull(arm.GetComponent<Rigidbody>());
        Assert.InRange(game.score, 260, 510);
        Assert.Equal(1, GameManager.me.perso[0].level);
        Assert.True(game.youwin && game.isfinish);
        Step();
        // The destroy takes effect after one frame, and Unity's null comparison then reports the
        // bot as gone.
        Assert.True(bot == null);
    }

    [Fact]
    public void Self_hits_dead_units_and_bosses()
    {
        var game = Easy();
        Sound();
        info player = Unit("P", 0), boss = Unit("Boss", 1, 0, 5);
        boss.boss = true;
        // With destroy_after at -1, the boss is kept after death, as the last assertion checks.
        boss.destroy_after = -1;
        Run(0.2f);
        player.takedmg(player);
        Assert.Equal(5, player.life);
        boss.Hit(50);
        Assert.True(boss.dead);
        Run(0.2f);
        float life = boss.life;
        boss.Hit(50);
        // Once dead, the boss ignores further hits.
        Assert.Equal(life, boss.life);
        Assert.True(game.youwin);
        // A boss death sets youwin without finishing the game.
        Assert.False(game.isfinish);
        Assert.Equal(1, GameManager.me.ilvl);
        Assert.True(boss != null);
    }

    [Fact]
    public void LookAt_faces_the_nearest_living_enemy_and_falls_back_to_the_player()
    {
        var game = Easy();
        // The dead unit at z 5 is nearer than far at x 10. It is skipped because it is dead.
        info player = Unit("P", 0), far = Unit("far", 1, 10, 0), dead = Unit("dead", 1, 0, 5);
        dead.dead = true;
        game.iam = player.gameObject;
        var look = player.gameObject.AddComponent<LookAt>();
        Step();
        look.Check_target();
        Assert.Same(far.gameObject, look.target);
        Step();
        // Facing far at x 10 turns the player's forward to about (1, 0, 0).
        Assert.Equal(1, player.transform.forward.x, 3);
        Object.Destroy(far.gameObject);
        Step(2);
        // With no living enemy left, the target falls back to game.iam, the player.
        Assert.Same(player.gameObject, look.target);
    }

    [Fact]
    public void Bone_aims_within_50_degrees_and_hands_itself_to_the_ik()
    {
        var root = Obj("root");
        var ik = root.AddComponent<Myik>();
        var target = root.AddComponent<cible>();
        target.Target = Obj("enemy", 2, 1, 10);
        var bone = Obj("hand", 0, 1, 0, root.transform).AddComponent<LookAtCloseTarget>();
        Step();
        Assert.Same(bone.transform, ik.hand_droite);
        // From the hand at y 1, the enemy at (2, 1, 10) lies along (2, 0, 10), well inside 50
        // degrees. The bone aims at it and sets itself as hand_droite.
        Assert.Equal(0, Vector3.Angle(bone.transform.forward, new Vector3(2, 0, 10)), 1);
        target.Target.transform.position = new Vector3(10, 0, -1);
        Step();
        // At (10, 0, -1) the target lies to the side and slightly behind, past the limit, so the
        // bone clears hand_droite.
        Assert.Null(ik.hand_droite);
    }
}
