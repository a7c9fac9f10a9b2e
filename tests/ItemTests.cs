/*
 * Tests using, throwing and casting items in a running game: potions, weapon properties, bombs,
 * traps, spells, explosions and bullets. xUnit builds a new instance for every test, so each one
 * starts a fresh game, waits half a second and puts the player in the standing state that item use
 * needs. Helpers build a potion-style item, a physics bomb, a spell attached to the player and a
 * self-destroying explosion. Most checks advance time with Run or RunUntil and then look for the
 * objects that should have spawned or gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs P8-P10: items, spells, explosions and bullets.
public class ItemTests : Game
{
    public ItemTests() { StartNewGame(); Run(0.5f); ThePlayer.m_Animator.Play("Grounded"); }

    static SubItem Item(string name, SubItem.PortionType type, float recovery = 30, int count = 2)
    {
        var item = Scenes.Asleep(name).AddComponent<SubItem>();
        item.name = name;
        item.portionType = type;
        item.recovery = recovery;
        item.count = count;
        item.gameObject.SetActive(true);
        // The item joins the user's list before the HUD is rebound, so the HUD's item view
        // includes it.
        ManagerClass.Instance.GetComponent<User>().addItem(item);
        Hud.setPlayer();
        return item;
    }

    static Bomb BombPrefab(Bomb.BombStyle style)
    {
        var go = Scenes.Prefab("Bomb");
        // A collider and a rigidbody let the thrown bomb fall and land. The explosion prefab is
        // what it spawns when it goes off.
        go.AddComponent<SphereCollider>().radius = 0.2f;
        go.AddComponent<Rigidbody>();
        var bomb = go.AddComponent<Bomb>();
        bomb.bombStyle = style;
        bomb.explosion = Places.ExplosionPrefab().gameObject;
        return bomb;
    }

    [Fact]
    public void PotionsRecoverAndTheCountGoesDown()
    {
        var hp = Item("hp potion", SubItem.PortionType.hp);
        ThePlayer.current_hp = 50;
        // Each use adds the 30-point recovery: 50 to 80, then 80 to 100, which is the expected
        // cap. The second use empties the stack, so the potion leaves the user's list.
        Hud.ItemUse();
        Assert.Equal(80, ThePlayer.current_hp);
        Assert.Equal(1, hp.count);
        Hud.ItemUse();
        Assert.Equal(100, ThePlayer.current_hp);
        Assert.DoesNotContain(hp, ManagerClass.Instance.GetComponent<User>().UserItemList);

        Item("mp potion", SubItem.PortionType.mp);
        Hud.setPlayer();
        ThePlayer.current_mp = 10;
        Hud.ItemUse();
        Assert.Equal(40, ThePlayer.current_mp);

        Item("stamina potion", SubItem.PortionType.stamina);
        ThePlayer.tired_stamina = 50;
        // The hp potion is gone and the mp potion still has one left, so the stamina potion is
        // second in the view. Stepping once selects it, and using it lowers tired_stamina by 30,
        // from 50 to 20.
        Hud.itemViewNext(1);
        Hud.ItemUse();
        Assert.Equal(20, ThePlayer.tired_stamina);
    }

    [Fact]
    public void ItemsAreOnlyUsedStanding()
    {
        var hp = Item("hp potion", SubItem.PortionType.hp);
        ThePlayer.current_hp = 50;
        // In the jump state the use does nothing: hp stays at 50 and both potions remain.
        ThePlayer.m_Animator.Play("jump");
        Hud.ItemUse();
        Assert.Equal(50, ThePlayer.current_hp);
        Assert.Equal(2, hp.count);
    }

    [Fact]
    public void AWeaponPropertyLastsItsTime()
    {
        var weapon = ThePlayer.current_rightHand_weapon;
        weapon.gameObject.SetActive(true); // in hand, its flame shows
        weapon.weaponProperty_Effect_fire = Scenes.Effect("fire");
        var oil = Item("oil", SubItem.PortionType.wepon_property);
        oil.weaponProperty = Weapon.WeaponProperty.fire;
        oil.weaponProperty_damage = 7;
        oil.weaponProperty_time = 2;
        // The two uses come 0.3 s apart. The checks then fall at 0.9 s (fire, damage 7, one
        // flame), at 2.65 s (still fire) and at 2.95 s (gone), all counted from the first use.
        Hud.ItemUse();
        Run(0.3f);
        Hud.ItemUse(); // again before the first takes: one flame, one timer
        Run(0.6f);
        Assert.Equal(Weapon.WeaponProperty.fire, weapon.weaponProperty);
        Assert.Equal(7, weapon.weaponProperty_damage);
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "fire(Clone)");
        Run(1.75f);
        Assert.Equal(Weapon.WeaponProperty.fire, weapon.weaponProperty);
        Run(0.3f);
        Assert.Equal(Weapon.WeaponProperty.none, weapon.weaponProperty);

        // a monster's flame ends on the weapon that took it
        var monster = Places.Monster(new Vector3(0, 0, 5));
        monster.gameObject.SetActive(true);
        Run(0.1f);
        var claw = monster.current_weapon.GetComponent<Weapon>();
        claw.weaponProperty_Effect_fire = weapon.weaponProperty_Effect_fire;
        // With the monster's weapon field cleared, the test expects the property to land on the
        // claw taken from current_weapon, and to end there about two seconds later.
        monster.weapon = null;
        monster.SetWeaponProperty(oil);
        Run(0.6f);
        Assert.Equal(Weapon.WeaponProperty.fire, claw.weaponProperty);
        Run(2);
        Assert.Equal(Weapon.WeaponProperty.none, claw.weaponProperty);
    }

    [Fact]
    public void AThrownBombExplodesAfterItsTime()
    {
        var bomb = Item("bomb", SubItem.PortionType.bomb);
        bomb.bomb = BombPrefab(Bomb.BombStyle.normal).gameObject;
        // With a one-second fuse, the bomb is still in the air and unexploded at 0.5 s. By 1.1 s
        // it has exploded and the bomb object is destroyed.
        bomb.time = 1;
        bomb.damage = 50;
        Hud.ItemUse();
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("throw"));
        Run(0.5f);
        var thrown = Object.FindObjectOfType<Bomb>();
        Assert.True(thrown.transform.position.y > 1);
        Assert.Null(Object.FindObjectOfType<Explosion>());
        Run(0.6f);
        Assert.NotNull(Object.FindObjectOfType<Explosion>());
        Assert.False(thrown);
    }

    [Fact]
    public void ATrapWaitsForSomeoneNear()
    {
        // The trap lies about 28 m from the player, so two seconds pass with no explosion. Moving
        // the player to 2 m away sets it off within 0.2 s.
        var trap = Object.Instantiate(BombPrefab(Bomb.BombStyle.trap));
        trap.player = ThePlayer.gameObject;
        trap.time = 0.5f;
        trap.transform.position = new Vector3(20, 0.2f, 20);
        Run(2);
        Assert.Null(Object.FindObjectOfType<Explosion>());
        ThePlayer.transform.position = trap.transform.position + new Vector3(2, 0, 0);
        Run(0.2f);
        Assert.NotNull(Object.FindObjectOfType<Explosion>());
    }

    Spell GiveSpell(Spell.BulletStyle style)
    {
        // Created inactive under the player and activated only after every field is set. The shot
        // point sits 1 m above the spell, and each cast costs 10 mp.
        var spell = Scenes.Asleep("spell", ThePlayer.transform).AddComponent<Spell>();
        spell.player = ThePlayer.gameObject;
        spell.bulletStyle = style;
        spell.bullet = Scenes.BulletPrefab();
        spell.bomb = BombPrefab(Bomb.BombStyle.normal);
        spell.shotPos = Scenes.Child("shotPos", spell.transform, new Vector3(0, 1, 0));
        spell.mp = 10;
        spell.gameObject.SetActive(true);
        return spell;
    }

    static int Shoot(Spell spell)
    {
        ThePlayer.m_Animator.Play("Grounded"); // back from the last shot
        // The first call readies the bow. After 0.2 s the animator must be in preBowReady, and the
        // second call fires.
        spell.shot();
        Run(0.2f);
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("preBowReady"));
        spell.shot();
        System.Func<int> count = () => Object.FindObjectsOfType<Bullet>().Length + Object.FindObjectsOfType<Bomb>().Length;
        int before = count();
        // Waits at most 0.3 s for the first new bullet or bomb. Whatever has spawned by then is
        // counted, so a spell that cannot fire yields 0.
        RunUntil(() => count() > before, 0.3f);
        return count() - before; // counted as they spawn
    }

    [Fact]
    public void SpellsShootByTheirStyleAndSpendMp()
    {
        var monster = Places.Monster(new Vector3(0, 0, 20));
        monster.gameObject.SetActive(true);
        Girl.transform.position = Girl.MovePosition = Girl.save_pos = new Vector3(-5, 2, 0); // out of the line of sight
        Run(0.1f);
        Assert.Equal(1, Shoot(GiveSpell(Spell.BulletStyle.normal)));
        // Starting from 100 mp, one cast leaves 90. Five casts of 10 each leave 50.
        Assert.Equal(90, ThePlayer.current_mp);
        Assert.True(Object.FindObjectOfType<Bullet>().transform.forward.z > 0.9f); // aimed down the camera
        // A shotgun spell is expected to spawn six projectiles at once; every other style spawns
        // one.
        Assert.Equal(6, Shoot(GiveSpell(Spell.BulletStyle.shotgun)));
        Assert.Equal(1, Shoot(GiveSpell(Spell.BulletStyle.bomb)));
        Assert.Equal(1, Shoot(GiveSpell(Spell.BulletStyle.rocket_launcher)));
        Assert.Equal(1, Shoot(GiveSpell(Spell.BulletStyle.emanation)));
        Assert.Equal(50, ThePlayer.current_mp);
        Assert.True(monster.m_view.IsLook()); // told to look
    }

    [Fact]
    public void WithoutMpNoSpell()
    {
        ThePlayer.current_mp = 5;
        // 5 mp is below the cost of 10, so nothing fires and Shoot times out with 0.
        Assert.Equal(0, Shoot(GiveSpell(Spell.BulletStyle.normal)));
    }

    static Explosion Explode(Vector3 at)
    {
        var explosion = Object.Instantiate(Places.ExplosionPrefab());
        explosion.transform.position = at;
        // The field name is used as it stands. The test expects an explosion with it set to remove
        // itself once its particles finish.
        explosion.destory = true;
        return explosion;
    }

    [Fact]
    public void AnExplosionKillsWithinFiveMetresAndGoesWhenItsParticlesEnd()
    {
        // At 6 m the player survives, and 1.2 s later the explosion object is gone. A second blast
        // at 4 m kills the player and turns the ragdoll on.
        var far = Explode(new Vector3(6, 0, 0));
        Run(0.2f);
        Assert.False(ThePlayer.IsDead);
        Run(1);
        Assert.False(far);
        Explode(new Vector3(4, 0, 0));
        Run(0.05f);
        Assert.True(ThePlayer.IsDead);
        Assert.True(ThePlayer.GetComponent<RagDollManager>().on);
    }

    [Fact]
    public void WhileFlyingAnExplosionReachesTenMetres()
    {
        // With skill3 active the player counts as flying, and a blast 8 m away, beyond the usual 5
        // m, is expected to kill.
        Hud.SkillUi.GetComponent<SkillMenu>().skill3.gameObject.SetActive(true);
        var late = Explode(new Vector3(8, 0, 0));
        Run(0.05f);
        Assert.True(ThePlayer.IsDead);
    }

    [Fact]
    public void AnExplosionAfterItsFirstTenthHarmsNoOne()
    {
        var explosion = Explode(new Vector3(20, 0, 0));
        // The blast is moved onto the player only after 0.15 s, when it is expected to do no more
        // harm.
        Run(0.15f);
        explosion.transform.position = ThePlayer.transform.position;
        Run(0.1f);
        Assert.False(ThePlayer.IsDead);
    }

    [Fact]
    public void ATrackingBulletTurnsToItsTargetAndExplodes()
    {
        var target = Scenes.Child("target", null, new Vector3(30, 1, 30));
        var bullet = Object.Instantiate(Scenes.BulletPrefab());
        bullet.transform.position = new Vector3(0, 1, 10);
        // The bullet starts heading diagonally across x and z toward the target's direction. It
        // must explode within 3 s at most 5.5 m from the target, and be destroyed 0.1 s after
        // that.
        bullet.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 1));
        bullet.Vx = 20;
        bullet.time = 10;
        bullet.w = new Weapon();
        bullet.shot_player = ThePlayer.gameObject;
        bullet.trackingTarget = target.transform;
        bullet.OnTrackingTarget = true;
        bullet.explosion = Places.ExplosionPrefab();
        Assert.True(RunUntil(() => Object.FindObjectOfType<Explosion>() != null, 3));
        Assert.InRange(Vector3.Distance(Object.FindObjectOfType<Explosion>().transform.position, target.transform.position), 0, 5.5f);
        Run(0.1f);
        Assert.False(bullet);
    }

    [Fact]
    public void ABulletVanishesAfterItsTime()
    {
        var bullet = Object.Instantiate(Scenes.BulletPrefab());
        bullet.transform.position = new Vector3(0, 50, 0);
        // Alive at 0.4 s and gone by 0.6 s. It starts 50 m up, so it can only vanish because its
        // time runs out.
        bullet.time = 0.5f;
        Run(0.4f);
        Assert.True(bullet);
        Run(0.2f);
        Assert.False(bullet);

        var bomb = Object.Instantiate(Scenes.BulletPrefab()); // explosive, timing out 2 m above the ground while diving at it
        bomb.transform.position = new Vector3(20, 12, 0);
        bomb.transform.rotation = Quaternion.LookRotation(Vector3.down);
        bomb.Vx = 20;
        bomb.time = 0.5f;
        bomb.w = new Weapon();
        bomb.shot_player = ThePlayer.gameObject;
        bomb.explosion = Places.ExplosionPrefab();
        // Only one explosion may exist 0.4 s after the first, so running out of time and reaching
        // the ground do not both set it off.
        Assert.True(RunUntil(() => Object.FindObjectOfType<Explosion>() != null, 0.6f));
        Run(0.4f);
        Assert.Single(Object.FindObjectsOfType<Explosion>());
        Assert.False(bomb);
    }
}
