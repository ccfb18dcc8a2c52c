/*
 * Drives the menu, HUD, button, cross-promotion, animation-override and render-texture scripts
 * through the World harness. Each test builds a small scene of GameObjects, advances frames with
 * Step or simulated seconds with Run, and asserts on visible state. Scenes are registered with
 * EngineHost and loaded by index, so several tests check which objects outlive a load. The
 * cross-promo tests write their downloads to the temp folder and pass file URIs as the addresses.
 */
using System;
using Object = UnityEngine.Object;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    [Fact]
    public void Icon_bars_follow_life_and_energy_and_icons_the_selected_item()
    {
        var game = Easy();
        Sound();
        game.scriptplayer = Unit("P", 0);
        game.scriptplayer.life = 3;
        var bar = Add<GroupUi>("life");
        bar.gameObject.AddComponent<Image>();
        var icons = Enumerable.Range(0, 5).Select(i => Obj("i" + i, 0, 0, 0, bar.transform).AddComponent<Image>()).ToArray();
        var energy = Add<GroupUi>("energy");
        energy.doo = GroupUi.Do.energie;
        Obj("e", 0, 0, 0, energy.transform).AddComponent<Image>();
        Step(2);
        // With life 3 and five child icons, three icons are expected white and the other two fully
        // transparent; life 7 later lights all five, as no more icons exist.
        Assert.Equal(3, icons.Count(i => i.color == Color.white));
        Assert.Equal(2, icons.Count(i => i.color.a == 0));
        game.scriptplayer.life = 7;
        game.scriptplayer.Energie = 1;
        Step();
        Assert.Equal(5, icons.Count(i => i.color == Color.white));
        // An energy bar whose doo is energie is expected to take its max from Energie, here 1.
        Assert.Equal(1, energy.max);

        GameManager.me.weapon.AddRange(new[] { new GameManager.item { texture_sprite = new Sprite("gun") }, new GameManager.item { texture_sprite = new Sprite("bow") } });
        GameManager.me.inweapon = 1;
        var help = Obj("icon");
        help.SetActive(false);
        help.AddComponent<Image>();
        var icon = help.AddComponent<Help_icon>();
        icon.doo = Help_icon.Do.weapon;
        // The icon is configured while its object is inactive and only then activated; with
        // inweapon 1 the expected sprite is the second weapon's, bow.
        icon.Set_iam(0);
        help.SetActive(true);
        Step();
        Assert.Equal("bow", icon.img.sprite.name);
    }

    [Fact]
    public void Auto_hide_shows_its_object_while_the_menu_has_it_and_hides_itself_later()
    {
        var menu = Add<Menu>("menu");
        var hide = Add<AutoHide>("hint");
        hide.obj = Obj("panel");
        hide.after = 0.5f;
        menu.igot = true;
        Step();
        Assert.True(hide.obj.activeSelf);
        // While menu.igot is set the panel shows; once the menu reports loading, the panel must
        // hide.
        menu.isloading = true;
        Step();
        Assert.False(hide.obj.activeSelf);
        // After its after delay of 0.5 s, AutoHide deactivates its own object, not just the panel.
        Run(0.5f);
        Assert.False(hide.gameObject.activeSelf);
    }

    /// <summary>
    /// doo picks the button's action and by picks how the argument is read; the tests pass the
    /// level argument through the object's name.
    /// </summary>
    static bouton Button(string name, bouton.Do doo, bouton.Make by)
    {
        var b = Add<bouton>(name);
        b.doo = doo;
        b.by = by;
        return b;
    }

    [Fact]
    public void Menu_buttons_boost_and_load_levels_by_name_and_number()
    {
        Sound();
        GameManager.me.perso[0].speed = 2;
        // Scene 0 is the menu with a GameManager, scene 1 is named Level, so loading by name or by
        // number both end at index 1.
        EngineHost.AddScene("Menu", () => { Add<GameManager>("GameManager"); Add<Menu>("menu"); });
        EngineHost.AddScene("Level", () => Add<Camera>("level"));
        EngineHost.LoadScene(0);
        Step();
        Button("b", bouton.Do.Boost, bouton.Make.boost).OnPointerDown(new PointerEventData());
        // A speed of 2 is expected to become 3 after one boost press.
        Assert.Equal(3, GameManager.me.perso[0].speed);
        Button("4", bouton.Do.GolevelNumber, bouton.Make.intt).OnPointerDown(new PointerEventData());
        Assert.True(Menu.me.isloading);
        Step();
        // The number 4 taken from the button's name becomes inlevel; the Menu is gone after the
        // load while the GameManager survives it.
        Assert.Equal((1, 4), (EngineHost.loadedScene, GameManager.me.inlevel));
        Assert.True(Menu.me == null && GameManager.me != null);
        EngineHost.LoadScene(0);
        Button("Level", bouton.Do.Golevel, bouton.Make.stringg).OnPointerDown(new PointerEventData());
        Step();
        Assert.Equal(1, EngineHost.loadedScene);
        EngineHost.LoadScene(0);
        Button("2", bouton.Do.GolevelNumber, bouton.Make.routine).OnPointerDown(new PointerEventData());
        Step();
        Assert.Equal((1, 2), (EngineHost.loadedScene, GameManager.me.inlevel));
        EngineHost.LoadScene(0);
        // Reloading scene 0 runs its setup, which adds another GameManager, yet only one may
        // remain.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        // With Make.intt the name Play cannot be parsed as a number, so the press throws
        // FormatException.
        Assert.Throws<FormatException>(() => Button("Play", bouton.Do.GolevelNumber, bouton.Make.intt).OnPointerDown(new PointerEventData()));
    }

    [Fact]
    public void Cooldown_button_clicks_sounds_and_locks_until_filled()
    {
        var son = Sound();
        MainCamera();
        var go = Obj("skill");
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        var bt = go.AddComponent<btevent>();
        bt.son = Sonnore.click;
        int clicks = 0;
        go.GetComponent<Button>().onClick.AddListener(() => clicks++);
        // The button is expected to be interactable after 1.1 s, before any click.
        Run(1.1f);
        Assert.True(bt.bt.interactable);
        bt.OnPointerDown(null);
        Assert.Equal(1, clicks);
        Assert.True(son.All[(int)Sonnore.click].son[0].isPlaying);
        // Half a second into the cooldown the button is locked and its fill is about half,
        // matching a cooldown near one second.
        Run(0.5f);
        Assert.False(bt.bt.interactable);
        Assert.InRange(bt.img.fillAmount, 0.4f, 0.6f);
        // A press while locked must not invoke onClick again; by 1.1 s after the first click it
        // unlocks.
        bt.OnPointerDown(null);
        Assert.Equal(1, clicks);
        Run(0.6f);
        Assert.True(bt.bt.interactable);
    }

    /// <summary>
    /// Writes text to a temp file named promo-test plus name and returns its file URI, so the promo
    /// code downloads a local file.
    /// </summary>
    static string Data(string name, string text)
    {
        string path = Path.Combine(Path.GetTempPath(), "promo-test-" + name);
        File.WriteAllText(path, text);
        return new Uri(path).AbsoluteUri;
    }

    /// <summary>
    /// Builds the promo object inactive, registers it with Resources as Promo, and makes two scenes
    /// that each add a MyCrossLoad; three frames are then stepped for the downloads to finish.
    /// </summary>
    static void Promo(string descriptor, string image)
    {
        var promo = new GameObject("Promo");
        promo.SetActive(false);
        promo.AddComponent<Canvas>();
        promo.AddComponent<RawImage>();
        promo.AddComponent<Button>();
        var cross = promo.AddComponent<MyCrossPromo>();
        cross.DescriptorUrl = descriptor;
        cross.ImageUrl = image;
        Resources.Register("Promo", promo);
        for (int i = 0; i < 2; i++) EngineHost.AddScene("s" + i, () => Add<MyCrossLoad>("loader"));
        EngineHost.LoadScene(0);
        Step(3);
    }

    [Fact]
    public void Cross_promo_keeps_one_loader_shows_on_scene_0_and_opens_the_link()
    {
        Promo(Data("link", "https://example.org/game"), Data("image", "png"));
        var promo = Object.FindObjectOfType<MyCrossPromo>();
        Assert.True(promo.img.enabled);
        // The shown promo canvas is expected at sorting order 10.
        Assert.Equal(10, promo.GetComponent<Canvas>().sortingOrder);
        promo.bt.onClick.Invoke();
        Assert.Equal("https://example.org/game", Application.openedURLs.Single());
        // The promo is shown only on scene 0: loading scene 1 hides it and returning shows it
        // again.
        EngineHost.LoadScene(1);
        Assert.False(promo.gameObject.activeSelf);
        EngineHost.LoadScene(0);
        Step();
        Assert.True(promo.gameObject.activeSelf);
        // Scene 0's setup adds a second loader on each return, but only one loader and one promo
        // may remain.
        Assert.Single(Object.FindObjectsOfType<MyCrossLoad>());
        Assert.Single(Object.FindObjectsOfType<MyCrossPromo>());
    }

    [Fact]
    public void Cross_promo_stays_hidden_when_a_download_fails()
    {
        // The descriptor URI names a file that is never written, so its download fails and the
        // promo must stay hidden.
        Promo(new Uri(Path.Combine(Path.GetTempPath(), "promo-test-missing")).AbsoluteUri, Data("image", "png"));
        var promo = Object.FindObjectOfType<MyCrossPromo>();
        Assert.False(promo.AdShown);
        Assert.False(promo.img.enabled);
    }

    [Fact]
    public void Clip_overrides_replace_the_named_clips()
    {
        var anim = Add<Animator>("model");
        var original = new RuntimeAnimatorController();
        anim.runtimeAnimatorController = original;
        var go = Obj("overrides");
        var over = go.AddComponent<AnimationClipOverrides>();
        // The entry type and the clipOverrides field are non-public, so reflection builds a
        // one-entry list mapping idle to the dance clip.
        var type = typeof(AnimationClipOverrides).GetNestedType("AnimationClipOverride", BindingFlags.NonPublic);
        var entry = Activator.CreateInstance(type, true);
        var clip = new AnimationClip { name = "dance" };
        type.GetField("clipNamed").SetValue(entry, "idle");
        type.GetField("overrideWith").SetValue(entry, clip);
        var list = Array.CreateInstance(type, 1);
        list.SetValue(entry, 0);
        typeof(AnimationClipOverrides).GetField("clipOverrides", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(over, list);
        // Init is expected to swap in an override controller that wraps the original and maps idle
        // to the dance clip.
        over.Init(anim);
        var result = (AnimatorOverrideController)anim.runtimeAnimatorController;
        Assert.Same(clip, result["idle"]);
        Assert.Same(original, result.runtimeAnimatorController);
    }

    [Fact]
    public void Render_texture_is_drawn_ten_times_a_second()
    {
        var cam = Add<Camera>("cam");
        var fake = cam.gameObject.AddComponent<UpdateFake_RenderTexture>();
        fake.cam = cam;
        fake.tex = new RenderTexture(64, 64, 0);
        // 1.05 s at ten renders a second gives 10 renders, with the texture assigned as the
        // camera's target.
        Run(1.05f);
        Assert.Same(fake.tex, cam.targetTexture);
        Assert.Equal(10, cam.renderCount);
    }
}
