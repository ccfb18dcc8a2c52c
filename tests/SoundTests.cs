/*
 * Tests the sound hub that World.Sound builds, and the soundmaker component that triggers it. Each
 * test drives frames with Step or Run, then reads the per-kind AudioSource for timesPlayed,
 * isPlaying, pitch and mixer routing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : World
{
    [Fact]
    public void Hub_plays_a_source_of_the_kind_skips_busy_ones_and_routes_to_sfx()
    {
        var son = Sound();
        var atk = son.All[(int)Sonnore.atk].son[0];
        // The five-second clip keeps the source busy, so the second play_sound call finds it still
        // playing.
        atk.clip = new AudioClip("long", 5);
        Step();
        Assert.Equal("sfx", atk.outputAudioMixerGroup.name);
        son.play_sound(Sonnore.atk);
        Assert.True(atk.isPlaying);
        // A played source gets a pitch within about ten percent of normal.
        Assert.InRange(atk.pitch, 0.9f, 1.1f);
        son.play_sound(Sonnore.atk);
        Assert.Equal(1, atk.timesPlayed);
        son.force_play = true;
        // With force_play set, the busy source is played again.
        son.play_sound(Sonnore.atk);
        Assert.Equal(2, atk.timesPlayed);
        son.oneshot(sonone.buy);
        son.sound_click();
        // World.Sound puts buy and action on one shared source, so the oneshot and the click
        // together count two plays.
        Assert.Equal(2, son.buy.timesPlayed);
    }

    [Fact]
    public void Sound_maker_plays_on_start_on_change_and_on_disable_or_destroy()
    {
        var son = Sound();
        Add<easy>("easy");
        var go = Obj("counter");
        go.AddComponent<Text>().text = "1";
        var maker = go.AddComponent<soundmaker>();
        maker.son = Sonnore.bonus;
        maker.son_ondisable = Sonnore.hit;
        maker.son_ondestroy = Sonnore.atk;
        AudioSource Of(Sonnore k) => son.All[(int)k].son[0];
        // Two frames let the maker play once on start.
        Step(2);
        Assert.Equal(1, Of(Sonnore.bonus).timesPlayed);
        go.GetComponent<Text>().text = "2";
        Step();
        // A text change this soon after the first play does not replay.
        Assert.Equal(1, Of(Sonnore.bonus).timesPlayed);
        Run(1.1f);
        go.GetComponent<Text>().text = "3";
        Step();
        Assert.Equal(2, Of(Sonnore.bonus).timesPlayed);
        maker.enabled = false;
        // Disabling plays son_ondisable at once, with no frame needed.
        Assert.Equal(1, Of(Sonnore.hit).timesPlayed);
        Object.Destroy(go);
        // The destroy sound counts only after the frame in which the object is removed.
        Step();
        Assert.Equal(1, Of(Sonnore.atk).timesPlayed);
    }
}
