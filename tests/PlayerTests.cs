/*
 * Plays the player through the game's own input and update loop: movement relative to the camera,
 * falls, stamina, fear, attacks and charged arts, damage and its properties, abnormal states,
 * shield blocks, dropping and picking up, and the slingshot. Tests set input axes, keys and
 * buttons, advance time with Run, RunUntil or single Engine steps, and assert on the player's
 * position, stats, animator parameters and the objects spawned by name. The helpers Walk, FallFrom
 * and InHand set up the common situations, and the constructor starts a fresh game and waits half
 * a second before each test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs P: the player, combat, items.
public class PlayerTests : Game
{
    public PlayerTests() { StartNewGame(); Run(0.5f); }

    static Rigidbody Body { get { return ThePlayer.GetComponent<Rigidbody>(); } }

    /// <summary>
    /// Holds forward for the given time, optionally with a key held down, then releases both and
    /// returns the straight-line distance moved, so speed modes can be compared.
    /// </summary>
    static float Walk(float seconds, KeyCode key = KeyCode.None)
    {
        var start = ThePlayer.transform.position;
        if (key != KeyCode.None) Input.SetKey(key, true);
        Input.SetAxis("Vertical", 1);
        Run(seconds);
        Input.SetAxis("Vertical", 0);
        if (key != KeyCode.None) Input.SetKey(key, false);
        return Vector3.Distance(start, ThePlayer.transform.position);
    }

    [Fact]
    public void MovementFollowsTheCameraRunsWalksAndJumps()
    {
        float walk = Walk(1);
        Assert.InRange(walk, 1, 3);
        Assert.True(ThePlayer.transform.position.z > 0.9f); // away from the camera behind
        // Holding C must cover more than one and a half times the plain walk, and Left Shift less
        // than seven tenths of it.
        Assert.True(Walk(1, KeyCode.C) > walk * 1.5f);
        Assert.True(Walk(1, KeyCode.LeftShift) < walk * 0.7f);
        Input.SetAxis("Vertical", 1);
        Run(0.1f);
        Assert.True(ThePlayer.m_Animator.GetFloat("Forward") > 0.9f);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        Run(0.1f);
        Assert.True(ThePlayer.m_Animator.GetFloat("Turn") > 0.5f);
        Input.SetAxis("Horizontal", 0);
        Run(0.5f);
        Press("Jump");
        Run(0.2f);
        Assert.True(ThePlayer.transform.position.y > 0.5f);
        // Jumping lifts the player above half a unit within 0.2 s, and the character must be
        // grounded again within 3 s.
        Assert.True(RunUntil(() => ThePlayer.GetComponent<ThirdPersonCharacter>().m_IsGrounded, 3));
    }

    [Fact]
    public void NothingMovesWithoutControl()
    {
        // With actionEnable off, neither walking nor jumping may move the player at all.
        ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable = false;
        Assert.Equal(0, Walk(1), 2);
        Press("Jump");
        Run(0.2f);
        Assert.Equal(0, ThePlayer.transform.position.y, 2);
    }

    // Walks off a tower of the given height and waits for the landing.
    static void FallFrom(float height)
    {
        // A solid tower whose top is at the given height; the player starts on it and walks
        // forward until they have dropped half a unit below the top, then waits for the landing.
        Places.Box("tower", new Vector3(0, height / 2, 0), new Vector3(2, height, 2), false);
        ThePlayer.transform.position = new Vector3(0, height, 0);
        Run(0.2f);
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => ThePlayer.transform.position.y < height - 0.5f, 2));
        Input.SetAxis("Vertical", 0);
    }

    [Fact]
    public void ALowFallStunsBrieflyWithALandingEffectOnConcrete()
    {
        FallFrom(2);
        // A two-unit fall switches the ragdoll on briefly and spawns the low landing effect.
        Assert.True(RunUntil(() => ThePlayer.GetComponent<RagDollManager>().on, 1));
        Assert.NotNull(GameObject.Find("low_landingEffect(Clone)"));
        Run(0.2f);
        Assert.False(ThePlayer.GetComponent<RagDollManager>().on);
        Assert.False(ThePlayer.IsDead);
    }

    [Fact]
    public void AHighFallStunsLongerAndAVeryLongFallKills()
    {
        FallFrom(10);
        Assert.True(RunUntil(() => ThePlayer.GetComponent<RagDollManager>().on, 2));
        Assert.NotNull(GameObject.Find("high_landingEffect(Clone)"));
        // After a ten-unit fall the ragdoll is still on after 1.5 s, so the stun lasts longer than
        // for a low fall.
        Run(1.5f);
        Assert.True(ThePlayer.GetComponent<RagDollManager>().on);
        Assert.False(ThePlayer.IsDead);

        // Put at height 40 away from the tower, the player falls freely and dies on landing.
        ThePlayer.transform.position = new Vector3(30, 40, 30);
        Run(2.3f);
        Assert.True(ThePlayer.IsDead);
    }

    [Fact]
    public void StaminaIsUsedByMovingAndRecoveredByRest()
    {
        ThePlayer.m_Animator.Play("Grounded");
        ThePlayer.tired_stamina = 20;
        Walk(2.5f);
        // Walking 2.5 s from full stamina is expected to leave it between 86 and 89, with a breath
        // sound playing.
        Assert.InRange(ThePlayer.current_stamina, 86, 89);
        Assert.Contains(Hud.breathSound, a => a.isPlaying);
        Run(3);
        Assert.Equal(80, ThePlayer.current_stamina, 1); // max less tired
        // With 5 stamina and the breath flag cleared, one short frame is enough to knock the
        // player down.
        ThePlayer.current_stamina = 5;
        ThePlayer.isBreath = false;
        Run(0.05f);
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("KnockDown"));
    }

    [Fact]
    public void FearFallsInTheLightAndMayStrikeWhenHigh()
    {
        ThePlayer.current_fear = 50;
        ThePlayer.lookLight = true;
        Run(1);
        // From 50 in the light, one second leaves about 30, so fear falls by about 20 a second.
        Assert.InRange(ThePlayer.current_fear, 29, 31);
        ThePlayer.lookLight = false;
        ThePlayer.current_fear = 90;
        int strikes = 0; // about 5% a second: a few in a minute
        for (int i = 0; i < 3000; i++)
        {
            // The trigger is reset before each step, so the flag being set after it means a strike
            // on that step.
            ThePlayer.m_Animator.ResetTrigger("fear");
            Engine.Step();
            if (ThePlayer.m_Animator.GetBool("fear")) strikes++;
        }
        Assert.InRange(strikes, 1, 10);
    }

    static Weapon InHand()
    {
        var weapon = ThePlayer.current_rightHand_weapon;
        weapon.gameObject.SetActive(true);
        ThePlayer.m_Animator.Play("Grounded"); // armed
        return weapon;
    }

    [Fact]
    public void Fire1AttacksAndTheWeaponHitsAMonsterInAnAttackState()
    {
        var weapon = InHand();
        var monster = Places.Monster(new Vector3(0, 0, 2));
        monster.gameObject.SetActive(true);
        Run(0.1f);
        TapBetweenSteps("Fire1");
        Assert.Equal(weapon.anim_attack, ThePlayer.m_Animator.GetInteger("Attack"));
        // One attack costs 30 stamina, 100 to 70.
        Assert.Equal(70, ThePlayer.current_stamina, 0);
        ThePlayer.m_Animator.Play("Attack1");
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => monster.current_hp < 100, 2));
        // The blow lands once the player moves into range during Attack1: 100 to 80, 20 damage.
        Assert.Equal(80, monster.current_hp);
        // one swing meeting two of its colliders: the extra damage counts once a blow
        ThePlayer.extraDamage = 5;
        weapon.SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        weapon.SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        // Two triggers take the monster from 80 to 30, 50 in all.
        Assert.Equal(30, monster.current_hp);
    }

    [Fact]
    public void WithoutStaminaTheAttackTires()
    {
        InHand();
        ThePlayer.current_stamina = 10;
        Press("Fire1");
        // With 10 stamina Fire1 starts no attack and sets the tired flag instead.
        Assert.Equal(0, ThePlayer.m_Animator.GetInteger("Attack"));
        Assert.True(ThePlayer.m_Animator.GetBool("tired"));
    }

    [Fact]
    public void HoldingFire4ChargesArtsWithAnEffect()
    {
        var weapon = InHand();
        Input.SetButton("Fire4", true);
        Run(0.5f);
        // Holding Fire4 raises the charge parameter above zero and shows the charge effect.
        Assert.True(ThePlayer.m_Animator.GetFloat("charge") > 0);
        Assert.NotNull(GameObject.Find("weapon_charge_Effect(Clone)"));
        Run(1.2f);
        Input.SetButton("Fire4", false);
        Run(0.1f);
        // Releasing after about 1.7 s starts the weapon's arts attack and removes the charge
        // effect.
        Assert.Equal(weapon.anim_arts_attack, ThePlayer.m_Animator.GetInteger("Attack"));
        Assert.InRange(ThePlayer.current_stamina, 40, 45); // 60 spent, resting since
        Assert.Null(GameObject.Find("weapon_charge_Effect(Clone)"));
        // released on a frame without a physics step: the charge ends there, no arts follow
        ThePlayer.m_Animator.SetInteger("Attack", 0);
        ThePlayer.current_stamina = 100;
        Input.SetButton("Fire4", true);
        Run(0.5f);
        // A frame of 0.005 s is shorter than the physics step, so the release falls on a frame
        // without one; the frame time is restored before waiting.
        Engine.frameTime = 0.005f;
        Input.SetButton("Fire4", false);
        Run(0.01f);
        Engine.frameTime = 0.02f;
        Run(1.5f);
        // A charge of -1 means the charge has ended, and Attack stays 0, so no arts attack was
        // started.
        Assert.Equal(-1, ThePlayer.m_Animator.GetFloat("charge"));
        Assert.Equal(0, ThePlayer.m_Animator.GetInteger("Attack"));
    }

    [Fact]
    public void ArtsHitAThingAndAnExplosionAttackSpawnsAnExplosion()
    {
        var weapon = InHand();
        weapon.explosion_attack_Effect = Places.ExplosionPrefab().gameObject;
        var thing = Places.Box("crate", new Vector3(0, 1, 1), new Vector3(1, 1, 1), false);
        thing.tag = "thing";
        var crate = thing.AddComponent<Thing>();
        crate.durability = 100;
        ThePlayer.current_stamina = 100;
        // An arts attack on a crate one unit ahead takes 40 durability, 100 to 60, and its
        // explosion spawns a copy of the Explosion prefab.
        weapon.arts_attack();
        ThePlayer.m_Animator.Play("Arts");
        Run(0.1f);
        Assert.Equal(60, crate.durability);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void DamageLessDefenceDownToZeroKills()
    {
        ThePlayer.defense = 5;
        ThePlayer.SendMessage("DeductPoints", Places.Hit(25));
        // Defence is taken off each hit: 25 less 5 takes 20, 100 to 80.
        Assert.Equal(80, ThePlayer.current_hp);
        ThePlayer.SendMessage("DeductPoints", Places.Hit(3));
        // A 3 hit is below the defence of 5 and leaves the hp at 80 instead of healing the player.
        Assert.Equal(80, ThePlayer.current_hp);
        ThePlayer.SendMessage("DeductPoints", Places.Hit(500));
        // A 500 hit stops the hp at 0, not below, marks the player dead and sets the Dead
        // parameter.
        Assert.Equal(0, ThePlayer.current_hp);
        Assert.True(ThePlayer.IsDead);
        Assert.NotEqual(0, ThePlayer.m_Animator.GetInteger("Dead"));
    }

    [Fact]
    public void FireAndLightningAddDamageUnlessResisted()
    {
        var control = ThePlayer.GetComponent<ThirdPersonUserControl>();
        ThePlayer.SendMessage("DeductPoints", Places.Hit(10, Weapon.WeaponProperty.fire, 5));
        // Fire adds its property damage: 10 plus 5 takes 15, 100 to 85. With fire_resistance only
        // the 10 counts, 85 to 75.
        Assert.Equal(85, ThePlayer.current_hp);
        control.fire_resistance = true;
        ThePlayer.SendMessage("DeductPoints", Places.Hit(10, Weapon.WeaponProperty.fire, 5));
        Assert.Equal(75, ThePlayer.current_hp);
        ThePlayer.SendMessage("DeductPoints", Places.Hit(10, Weapon.WeaponProperty.lightning, 5));
        // Lightning works the same way: 15 unresisted, 75 to 60, then 10 with
        // lightning_resistance, 60 to 50.
        Assert.Equal(60, ThePlayer.current_hp);
        control.lightning_resistance = true;
        ThePlayer.SendMessage("DeductPoints", Places.Hit(10, Weapon.WeaponProperty.lightning, 5));
        Assert.Equal(50, ThePlayer.current_hp);
    }

    [Fact]
    public void AbnormalStatesRunTheirCourse()
    {
        ThePlayer.SendMessage("DeductPoints", Places.Hit(0, Weapon.WeaponProperty.burn));
        Run(2.6f);
        Assert.Equal(55, ThePlayer.current_hp); // 15 a second from 0.5 s
        ThePlayer.current_hp = 100;
        // Stopping the burn's coroutines first means the 90 measured below comes from poison
        // alone.
        ThePlayer.GetComponent<ThirdPersonUserControl>().StopAllCoroutines();
        ThePlayer.SendMessage("DeductPoints", Places.Hit(0, Weapon.WeaponProperty.poison));
        Run(2.6f);
        Assert.Equal(90, ThePlayer.current_hp); // 5 every 2 s
        ThePlayer.SendMessage("DeductPoints", Places.Hit(0, Weapon.WeaponProperty.paralysis));
        Run(0.6f);
        // Paralysis plays Tired2, noise plays fear, and a black-out shows damage text, each within
        // 0.6 s.
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Tired2"));
        ThePlayer.SendMessage("DeductPoints", Places.Hit(0, Weapon.WeaponProperty.noise));
        Run(0.6f);
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("fear"));
        ThePlayer.SendMessage("DeductPoints", Places.Hit(0, Weapon.WeaponProperty.black_out));
        Run(0.6f);
        Assert.NotNull(GameObject.Find("DamageText(Clone)"));
    }

    [Fact]
    public void ARaisedShieldFacingTheHitBlocks()
    {
        ThePlayer.current_shield.gameObject.SetActive(true);
        ThePlayer.m_Animator.Play("GroundedBlock");
        var w = Places.Hit(30);
        w.coll_obj = ThePlayer.current_shield.gameObject;
        w.hitPosition = ThePlayer.transform.position + ThePlayer.transform.forward * 2; // in front
        ThePlayer.SendMessage("DeductPoints", w);
        Assert.Equal(100, ThePlayer.current_hp);
        // A blocked 30 hit leaves the hp at 100 and costs 30 stamina instead.
        Assert.Equal(70, ThePlayer.current_stamina, 0);

        w = Places.Hit(30);
        w.coll_obj = ThePlayer.current_shield.gameObject;
        // The same hit from behind the player is not blocked and takes the full 30.
        w.hitPosition = ThePlayer.transform.position - ThePlayer.transform.forward * 2; // from behind
        ThePlayer.SendMessage("DeductPoints", w);
        Assert.Equal(70, ThePlayer.current_hp);
    }

    [Fact]
    public void ShieldDownDoesNotBlock()
    {
        // The shield is active but the animator is not in a block state, so even a hit on the
        // shield takes the full 30.
        ThePlayer.current_shield.gameObject.SetActive(true);
        var w = Places.Hit(30);
        w.coll_obj = ThePlayer.current_shield.gameObject;
        w.hitPosition = ThePlayer.transform.position - ThePlayer.transform.forward * 2;
        ThePlayer.SendMessage("DeductPoints", w);
        Assert.Equal(70, ThePlayer.current_hp);
    }

    [Fact]
    public void Fire3DropsWhatIsInHandAndFire1PicksItUp()
    {
        var weapon = InHand();
        Press("Fire3");
        Assert.False(weapon.gameObject.activeSelf);
        // Fire3 hides the weapon and spawns its pickup, found by name; Fire1 near it picks it up,
        // plays PickUp and removes the pickup.
        var drop = GameObject.Find("drop iron_pipe(Clone)");
        Assert.NotNull(drop);
        Run(0.1f);
        Press("Fire1");
        Assert.True(weapon.gameObject.activeSelf);
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("PickUp"));
        Run(0.1f);
        Assert.False(drop);

        weapon.gameObject.SetActive(false);
        // A shield in hand is dropped and picked up by the same two buttons.
        ThePlayer.current_shield.gameObject.SetActive(true);
        Press("Fire3");
        Assert.False(ThePlayer.current_shield.gameObject.activeSelf);
        Run(0.1f);
        Press("Fire1");
        Assert.True(ThePlayer.current_shield.gameObject.activeSelf);
    }

    [Fact]
    public void TheSlingshotsStoneIsDroppedAndPickedUp()
    {
        // The sub-weapon drops as a stone pickup and comes back with Fire1 like the main weapon.
        var sling = ThePlayer.current_subWeapon_item;
        sling.gameObject.SetActive(true);
        Run(0.1f);
        Press("Fire3");
        Assert.False(sling.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("drop stone(Clone)"));
        Run(0.1f);
        Press("Fire1");
        Assert.True(sling.gameObject.activeSelf);
    }

    [Fact]
    public void TheSlingshotAimsWithTheGunCameraAndShoots()
    {
        var sling = ThePlayer.current_subWeapon_item;
        sling.gameObject.SetActive(true);
        var monster = Places.Monster(new Vector3(0, 0, 8));
        monster.gameObject.SetActive(true);
        Run(0.1f);
        Input.SetButton("Fire1", true);
        // Holding Fire1 for a second switches to the gun camera placed at the slingshot's camera
        // point and shows the front sight.
        Run(1);
        var cam = Hud.cam.GetComponent<SmoothFollow>();
        Assert.True(cam.gunCam);
        Assert.True(Hud.frontSight.activeSelf);
        Assert.Equal(sling.camTr.position, Hud.cam.transform.position);
        Input.SetButton("Fire1", false);
        Run(0.1f);
        // After release the bow state fires the bullet, the gun camera ends and the slingshot
        // hides; the bullet must hit the monster 8 units ahead and then disappear.
        ThePlayer.m_Animator.Play("bow");
        Assert.True(RunUntil(() => GameObject.Find("Bullet(Clone)") != null, 1));
        Assert.False(cam.gunCam);
        Assert.False(sling.gameObject.activeSelf);
        Assert.True(RunUntil(() => monster.current_hp < 100, 2));
        Assert.True(RunUntil(() => GameObject.Find("Bullet(Clone)") == null, 1));
    }

    [Fact]
    public void AWeakPullDoesNotShoot()
    {
        var sling = ThePlayer.current_subWeapon_item;
        sling.gameObject.SetActive(true);
        Run(0.1f);
        Input.SetButton("Fire1", true);
        // A 0.2 s pull is too weak: no bullet spawns, the gun camera stays off and the slingshot
        // stays in hand.
        Run(0.2f);
        Input.SetButton("Fire1", false);
        Run(0.1f);
        ThePlayer.m_Animator.Play("bow");
        Run(0.5f);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Assert.False(Hud.cam.GetComponent<SmoothFollow>().gunCam);
        Assert.True(sling.gameObject.activeSelf);
    }
}
