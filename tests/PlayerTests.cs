/*
 * Tests the player's button inputs, the panel groups of LinkUi and a mounted horse with its rider.
 * Buttons are pressed through ETCInput between steps. Panels builds three groups of two hidden
 * panels, and Horse sets up the horse, its gait sounds and its rider as the game's player and car.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : World
{
    static LinkUi Panels()
    {
        var link = Add<LinkUi>("ui");
        for (int i = 0; i < 3; i++)
        {
            var group = new LinkUi.control { list = new System.Collections.Generic.List<GameObject> { Obj("a" + i), Obj("b" + i) } };
            group.list.ForEach(p => p.SetActive(false));
            link.masque.Add(group);
        }
        return link;
    }

    [Fact]
    public void Player_attacks_calls_its_mount_cools_the_stone_down_and_shows_game_over()
    {
        var game = Easy();
        var son = Sound();
        var link = Panels();
        game.car = Obj("car", 50, 0, 0);
        var stone = Add<ETCButton>("stone");
        stone.tag = "Stone";
        var player = Add<MyPlayer>("P", 1, 0, 1);
        var anim = Obj("model", 1, 0, 1, player.transform).AddComponent<Animator>();
        Step();
        ETCInput.SetButton("Shoot", true);
        Step();
        Assert.True(anim.GetBool("atk"));
        ETCInput.SetButton("Shoot", false);
        Step();
        Assert.True(anim.GetBool("atka") && !anim.GetBool("atk"));
        ETCInput.SetButton("CallMount", true);
        Step();
        // The car starts 50 units away and is expected to be brought to the player at (1, 0, 1).
        Assert.Equal(player.transform.position, game.car.transform.position);
        Assert.True(son.boost.isPlaying);
        ETCInput.SetButton("CallMount", false);
        Step();
        Assert.False(stone.activated);
        Run(1.6f);
        // The stone is off right after the call and is back on after 1.6 s.
        Assert.True(stone.activated);
        game.finish("test");
        Step();
        // After finish, group 2 is fully shown and group 1 is not.
        Assert.True(link.masque[2].list.TrueForAll(p => p.activeSelf));
        Assert.False(link.masque[1].list[0].activeSelf);
    }

    [Fact]
    public void Panels_show_exactly_the_asked_groups()
    {
        var link = Panels();
        Step();
        link.mask_this(1);
        Assert.Equal("010", Shown(link));
        link.mask_active(0);
        Assert.Equal("110", Shown(link));
        // Starting from 110, hiding group 1 gives 100 and inverting group 2 gives 101.
        link.mask_hide(1);
        link.mask_inverse(2);
        Assert.Equal("101", Shown(link));
        link.mask_all();
        Assert.Equal("000", Shown(link));
    }

    /// <summary>
    /// Writes 1 for a fully shown group, 0 for a fully hidden one and ? for a mix.
    /// </summary>
    static string Shown(LinkUi link) =>
        string.Concat(link.masque.ConvertAll(g => g.list.TrueForAll(p => p.activeSelf) ? "1" : g.list.TrueForAll(p => !p.activeSelf) ? "0" : "?"));

    static (HorseSound, info, info) Horse(easy game)
    {
        var horse = Obj("horse", 0, 0, 0);
        var sound = horse.AddComponent<HorseSound>();
        sound.walk = Src(Obj("walk", 0, 0, 0, horse.transform));
        sound.trot = Src(Obj("trot", 0, 0, 0, horse.transform));
        sound.galop = Src(Obj("galop", 0, 0, 0, horse.transform));
        sound.fast = Src(Obj("fast", 0, 0, 0, horse.transform));
        horse.AddComponent<HorseController>().Mounted = true;
        horse.AddComponent<BoxCollider>();
        Obj("model", 0, 0, 0, horse.transform).AddComponent<Animator>();
        var horseInfo = horse.AddComponent<info>();
        horseInfo.destroy_after = -1;
        horseInfo.ondead.AddListener(sound.OnDead);
        var rider = Obj("rider", 0, 1, 0, horse.transform);
        rider.AddComponent<Rider>().Mounted = true;
        rider.AddComponent<CapsuleCollider>().enabled = false;
        // The rider is kinematic, so the physics step never moves it by gravity.
        rider.AddComponent<Rigidbody>().isKinematic = true;
        var riderInfo = rider.AddComponent<info>();
        riderInfo.meca = rider.AddComponent<Animator>();
        game.iam = game.player = rider;
        game.scriptplayer = riderInfo;
        game.car = horse;
        return (sound, horseInfo, riderInfo);
    }

    [Fact]
    public void Horse_plays_its_gait_throws_its_rider_on_death_and_revives()
    {
        var game = Easy();
        var (sound, horse, rider) = Horse(game);
        Step();
        // Speed 1.5 is expected to play walk alone, 2.5 to play trot alone and 0.4 to play
        // nothing.
        sound.meca.SetFloat("Speed", 1.5f);
        Step();
        Assert.Equal(new[] { 1f, 0, 0, 0 }, new[] { sound.walk.volume, sound.trot.volume, sound.galop.volume, sound.fast.volume });
        sound.meca.SetFloat("Speed", 2.5f);
        Step();
        Assert.Equal(new[] { 0f, 1, 0, 0 }, new[] { sound.walk.volume, sound.trot.volume, sound.galop.volume, sound.fast.volume });
        sound.meca.SetFloat("Speed", 0.4f);
        Step();
        Assert.Equal(new[] { 0f, 0, 0, 0 }, new[] { sound.walk.volume, sound.trot.volume, sound.galop.volume, sound.fast.volume });
        // 100 damage kills the horse. The rider is dropped free and unmounted with its collider
        // on, and the horse's collider becomes a trigger.
        horse.Hit(100);
        Assert.True(sound.GetComponent<HorseController>().Death);
        Assert.Null(rider.transform.parent);
        Assert.True(rider.enabled && rider.GetComponent<CapsuleCollider>().enabled);
        Assert.False(rider.GetComponent<Rider>().Mounted);
        Assert.True(sound.GetComponent<BoxCollider>().isTrigger);
        Assert.False(sound.enabled);
        Run(1.1f);
        Assert.False(horse.dead);
        // By 1.1 s the horse is alive again with life 10, with its sound and its solid collider
        // back.
        Assert.Equal(10, horse.life);
        Assert.True(sound.enabled);
        Assert.False(sound.GetComponent<BoxCollider>().isTrigger);
    }

    [Fact]
    public void Horse_is_recalled_only_when_far()
    {
        var game = Easy();
        var (sound, _, rider) = Horse(game);
        rider.transform.SetParent(null);
        rider.transform.position = new Vector3(10, 0, 0);
        Step();
        ETCInput.SetButton("CallMount", true);
        Step();
        // With the rider 10 away the call leaves the horse at the origin. With the rider 20 away
        // the horse comes to (21, 0, 1), one unit off the rider in x and in z.
        Assert.Equal(Vector3.zero, sound.transform.position);
        ETCInput.SetButton("CallMount", false);
        rider.transform.position = new Vector3(20, 0, 0);
        Step();
        ETCInput.SetButton("CallMount", true);
        Step();
        Assert.Equal(new Vector3(21, 0, 1), sound.transform.position);
    }
}
