/*
 * Checks the weapon scripts: ray guns fired by button, by name or by a bot that sees its enemy,
 * magazines and reloads, missiles that home and hit, explosions, grenades on an arc and particle
 * collisions. Each test advances simulated time and reads the number of shots from the gun's
 * particle count and damage from the life of the units hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : World
{
    /// <summary>
    /// Places the gun as a child of the owner, 1 m up and 0.6 m ahead in z, in ray mode; each shot
    /// adds one particle, so particleCount counts shots.
    /// </summary>
    static gWeapon Gun(info owner, int atk, float fireRate)
    {
        var gun = Obj("gun", owner.transform.position.x, 1, owner.transform.position.z + 0.6f, owner.transform).AddComponent<gWeapon>();
        gun.use_ray = true;
        gun.CanUse = true;
        gun.atk = atk;
        gun.fireRate = fireRate;
        gun.particle = gun.gameObject.AddComponent<ParticleSystem>();
        return gun;
    }

    /// <summary>
    /// The capsule centred 1 m up is what a ray from the gun's height hits.
    /// </summary>
    static info Target(float z)
    {
        var t = Unit("B", 1, 0, z);
        t.gameObject.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        return t;
    }

    [Fact]
    public void Fire_button_shoots_at_its_rate_the_ray_damages_and_a_missile_leaves()
    {
        Easy();
        Sound();
        info player = Unit("P", 0), bot = Target(10);
        bot.life = 20;
        var gun = Gun(player, 3, 0.5f);
        gun.speed = 40;
        var missile = new GameObject("missile");
        missile.AddComponent<Rigidbody>().useGravity = false;
        missile.AddComponent<gMissile>();
        gun.missile = EngineHost.MakePrefab(missile);
        // Shot sounds play on the gun's own AudioSource, or on one added to a gun that has none,
        // here a gun with no owner info.
        gun.gameObject.AddComponent<AudioSource>();
        var loose = Obj("loose", 5, 1, 0).AddComponent<gWeapon>();
        loose.CanUse = true;
        foreach (var g in new[] { gun, loose }) g.sound = new[] { new AudioClip("bang", 0.1f) };
        Run(0.3f);
        ETCInput.SetButton("fire", true);
        Run(1);
        ETCInput.SetButton("fire", false);
        Assert.Equal(2, gun.particle.particleCount);
        // Holding fire for 1 s at a rate of 0.5 gives two shots, and two hits of 3 take life 20 to
        // 14.
        Assert.Equal(14, bot.life);
        // Each gun must end with exactly one AudioSource playing bang: the gun keeps its own and
        // the loose gun gets one added.
        foreach (var g in new[] { gun, loose }) Assert.Equal("bang", g.GetComponentsInChildren<AudioSource>().Single().clip.name);
        var flying = Object.FindObjectsOfType<gMissile>();
        Assert.Equal(2, flying.Length);
        // Each missile is expected to carry the gun's speed and atk and to name the player as root
        // and mono.
        Assert.True(flying.All(m => m.speed == 40 && m.atk == 3 && m.root == player.gameObject && m.mono == player));
        gun.use_by_name("shoot");
        Run(0.2f);
        // The shot ordered by name is expected between 0.2 and 0.4 s later.
        Assert.Equal(2, gun.particle.particleCount);
        Run(0.2f);
        Assert.Equal(3, gun.particle.particleCount);
    }

    [Fact]
    public void An_empty_magazine_reloads_and_refills_until_the_end()
    {
        var game = Easy();
        Sound();
        var gun = Gun(Unit("P", 0), 1, 0.1f);
        gun.munition_max = 2;
        gun.timeRecharge = 1;
        Run(0.1f);
        ETCInput.SetButton("fire", true);
        Run(1);
        // With two rounds and a 0.1 s rate the magazine empties at once, then a 1 s reload allows
        // two more, giving 4.
        Assert.Equal(2, gun.particle.particleCount);
        Run(1);
        Assert.Equal(4, gun.particle.particleCount);
        // Once the game is finished the gun must neither reload nor fire.
        game.isfinish = true;
        Run(2);
        Assert.Equal(4, gun.particle.particleCount);
    }

    [Fact]
    public void Bot_gun_fires_only_when_its_ray_sees_the_enemy()
    {
        Easy();
        Sound();
        info bot = Target(0), player = Unit("P", 0, 0, -10);
        player.gameObject.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        var gun = Gun(bot, 1, 0.5f);
        gun.CanUse = false;
        gun.TryUse = true;
        Run(0.5f);
        // The player stands 10 m behind the bot, so the ray sees nothing and no shot is fired.
        Assert.Equal(0, gun.particle.particleCount);
        bot.transform.eulerAngles = new Vector3(0, 180, 0);
        Run(0.5f);
        // After the bot turns 180° the ray meets the player and the gun fires by itself.
        Assert.True(gun.shoot);
        Assert.True(player.life < 5);
    }

    [Fact]
    public void Missile_flies_homes_a_quarter_second_and_hurts_the_other_team_once()
    {
        Easy();
        Sound();
        info owner = Unit("P", 0), enemy = Unit("E", 1, 10, 0);
        var col = enemy.gameObject.AddComponent<BoxCollider>();
        owner.pow_atk = 2;
        var go = Obj("missile");
        go.AddComponent<Rigidbody>().useGravity = false;
        var m = go.AddComponent<gMissile>();
        m.speed = 100;
        m.homming = true;
        m.target = enemy.gameObject;
        m.mono = owner;
        Run(0.1f);
        // A tenth of a second of homing turns the missile from +z to face the enemy at x 10, with
        // a body speed of 2.
        Assert.Equal(1, m.transform.forward.x, 2);
        Assert.Equal(2, go.GetComponent<Rigidbody>().velocity.magnitude, 2);
        Run(0.2f);
        // Homing is expected to be off by 0.3 s, within the quarter second in the test's name.
        Assert.False(m.homming);
        // The owner's own collider must leave the enemy's life at 5.
        m.OnTriggerEnter(owner.gameObject.AddComponent<BoxCollider>());
        Assert.Equal(5, enemy.life);
        // The hit with pow_atk 2 takes life to 2 or 3 and leaves the missile active.
        m.OnTriggerEnter(col);
        Assert.True(m.active);
        Assert.InRange(enemy.life, 2, 3);
        Run(0.2f);
        // A second trigger 0.2 s later must not hurt again, and by then the missile is destroyed.
        m.OnTriggerEnter(col);
        Assert.InRange(enemy.life, 2, 3);
        Assert.True(m == null);

        info struck = Unit("S", 1, 0, 5), mate = Unit("M", 0, 0, 8);
        var byMessage = Obj("missile2").AddComponent<gMissile>();
        byMessage.mono = owner;
        byMessage.colli = byMessage.Send_takedmg = true;
        // With colli and Send_takedmg both the struck unit and mate, made with the owner's Unit
        // argument 0, are expected to lose life.
        byMessage.OnCollisionEnter(new Collision(struck.gameObject.AddComponent<BoxCollider>()));
        byMessage.OnTriggerEnter(mate.gameObject.AddComponent<BoxCollider>());
        Assert.InRange(struck.life, 2, 3);
        Assert.InRange(mate.life, 2, 3);
    }

    [Fact]
    public void Missile_explosion_hurts_and_pushes_each_body_once()
    {
        Easy();
        Sound();
        var enemy = Unit("E", 1, 3, 0);
        enemy.gameObject.AddComponent<BoxCollider>();
        enemy.gameObject.AddComponent<SphereCollider>();
        var body = enemy.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        var go = Obj("missile");
        go.AddComponent<Rigidbody>().useGravity = false;
        var m = go.AddComponent<gMissile>();
        m.Explo_send_takedmg = true;
        m.atk = 2;
        Step();
        m.Explosion();
        // The enemy has two colliders yet atk 2 takes life from 5 to 3 only once.
        Assert.Equal(3, enemy.life);
        // The body at x 3 is pushed away from the missile at the origin, in +x.
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void Grenade_jumps_to_its_target_and_explodes_with_its_own_effect()
    {
        var game = Easy();
        Sound();
        game.particule = new[] { Add<ParticleSystem>("fx0"), Add<ParticleSystem>("fx1") };
        var enemy = Unit("E", 1, 5, 0);
        enemy.gameObject.AddComponent<BoxCollider>();
        var body = enemy.gameObject.AddComponent<Rigidbody>();
        body.isKinematic = true;
        var go = Obj("grenade");
        go.AddComponent<BoxCollider>().enabled = false;
        go.AddComponent<Rigidbody>().useGravity = false;
        var g = go.AddComponent<ggrenade>();
        g.target = new Vector3(5, 0, 0);
        g.hauteur = 2;
        g.durer = 1;
        g.easyparty = 1;
        g.tagg = Tagg.GameController;
        g.send_dmg_info = g.add_force_to_rig = true;
        Run(0.5f);
        // Halfway through the 1 s flight to x 5 the grenade is near x 2.5 and above 1.5 m on its
        // arc of height 2.
        Assert.InRange(go.transform.position.x, 2, 3);
        Assert.True(go.transform.position.y > 1.5f);
        Run(0.55f);
        Assert.True(go.GetComponent<BoxCollider>().enabled);
        // The explosion enables the grenade's collider, kills the enemy and brings money to 250.
        Assert.True(enemy.dead);
        Assert.Equal(250, GameManager.me.money);
        Assert.Equal(0, game.particule[0].particleCount);
        // easyparty 1 plays particule[1] and leaves particule[0] idle.
        Assert.Equal(1, game.particule[1].particleCount);
        // A kinematic body is made dynamic and pushed; the grenade is destroyed afterwards.
        Assert.True(body.velocity.magnitude > 0 && !body.isKinematic);
        Assert.True(g == null);
    }

    [Fact]
    public void Particle_hits_apply_the_mask_damage_and_push()
    {
        Easy();
        var go = Obj("spray");
        go.SetActive(false);
        var ps = go.AddComponent<ParticleSystem>();
        var pc = go.AddComponent<Parcticule_Collision>();
        pc.layerMask = 1 << 9;
        pc.dmg = 2;
        pc.rig_boost = true;
        go.SetActive(true);
        // The mask is set while the object is inactive and is expected in the collision module
        // once it activates.
        Assert.Equal(1 << 9, (int)ps.collision.collidesWith);
        var enemy = Unit("E", 1, 0, 5);
        var body = enemy.gameObject.AddComponent<Rigidbody>();
        Step();
        // A hit with dmg 2 takes life from 5 to 3 and pushes the body along the event's +z
        // velocity.
        ps.Collide(enemy.gameObject, new ParticleCollisionEvent(new Vector3(0, 1, 5), new Vector3(0, 0, 3)));
        Assert.Equal(3, enemy.life);
        Assert.True(body.velocity.z > 0);
    }
}
