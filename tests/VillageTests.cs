/*
 * Tests the villager's round trip between resources and town, and the Iwant wish shown by an NPC.
 * The villager is driven by direct OnTriggerEnter calls rather than physics. The wish tests cover
 * both sources of images: loot icons from invo's food list, or the spr array.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VillageTests : World
{
    [Fact]
    public void Villager_gathers_delivers_to_town_and_credits_the_manager()
    {
        Sound();
        GameManager.me.wood = 5;
        var go = Obj("villager");
        go.AddComponent<Animator>();
        go.AddComponent<cible>();
        var v = go.AddComponent<paysan>();
        v.town = Obj("town");
        v.gold = Obj("gold");
        v.wood = Obj("wood");
        Step();
        Assert.Same(v.wood, v.cib.Target);
        // Touching wood sends the villager to town.
        v.OnTriggerEnter(v.wood.AddComponent<BoxCollider>());
        Assert.Same(v.town, v.cib.Target);
        v.OnTriggerEnter(v.town.AddComponent<BoxCollider>());
        // Delivering at town adds 10 wood (5 to 15), leaves money at 0, and sends the villager
        // back to wood.
        Assert.Equal((15, 0), (GameManager.me.wood, GameManager.me.money));
        Assert.Same(v.wood, v.cib.Target);
        v.OnTriggerEnter(v.gold.AddComponent<BoxCollider>());
        v.OnTriggerEnter(v.town.GetComponent<BoxCollider>());
        // A gold trip adds 10 money, and the villager then heads back to gold rather than wood.
        Assert.Equal((15, 10), (GameManager.me.wood, GameManager.me.money));
        Assert.Same(v.gold, v.cib.Target);
    }

    static GameObject Food(string name)
    {
        var food = new GameObject(name);
        food.AddComponent<Loot>().icon = new Sprite(name);
        // The test later expects the instance under ChangeLook to carry this prefab's name plus
        // "(Clone)".
        return EngineHost.MakePrefab(food);
    }

    [Fact]
    public void Wish_picks_any_food_shows_its_icon_and_its_model()
    {
        Add<invo>("invo").all_food.AddRange(new[] { Food("apple"), Food("bread") });
        var want = Add<Iwant>("npc");
        want.Check_loot = true;
        want.img = want.gameObject.AddComponent<Image>();
        var look = Obj("look", 0, 0, 0, want.transform).AddComponent<ChangeLook>();
        Run(0.2f);
        Assert.Same(invo.me.all_food[want.need].GetComponent<Loot>().icon, want.img.sprite);
        // With Random seeded to 1 by World, twenty calls to change are expected to pick index 1 at
        // least once.
        var picked = Enumerable.Range(0, 20).Select(i => { want.change(); return want.need; }).ToList();
        Assert.Contains(1, picked);
        Assert.Same(invo.me.all_food[want.need].GetComponent<Loot>().icon, want.img.sprite);
        Step();
        // One frame later, ChangeLook holds exactly one child: the model of the wished food.
        Assert.Equal(1, look.transform.childCount);
        Assert.Equal(invo.me.all_food[want.need].name + "(Clone)", look.transform.GetChild(0).name);
    }

    [Fact]
    public void Wish_without_loot_shows_sprite_4_then_cycles_the_first_four()
    {
        var want = Add<Iwant>("npc");
        want.img = want.gameObject.AddComponent<Image>();
        want.spr = Enumerable.Range(0, 5).Select(i => new Sprite("s" + i)).ToArray();
        Run(0.2f);
        // Without Check_loot, the wish image comes from spr, indexed by need.
        Assert.Same(want.spr[want.need], want.img.sprite);
        want.change();
        // Calling change shows spr[4].
        Assert.Same(want.spr[4], want.img.sprite);
        Run(5.1f);
        // After about five seconds, the image has moved back to one of the first four sprites.
        Assert.Contains(want.img.sprite, want.spr.Take(4));
    }
}
