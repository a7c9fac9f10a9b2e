/*
 * Drives monsters and NPCs through the game's own update loop and checks their behaviour: seeing,
 * tracing and attacking, swapping weapon and spell, running away, taking damage, dying, being
 * captured, reviving and changing phase, plus the NPC talk prompt, lifting and ragdoll. Each test
 * builds its actors with Places and Scenes, activates them, advances time with Run or RunUntil and
 * asserts on state, animator parameters or the objects left in the scene. The constructor starts a
 * fresh game and runs half a second so the player and HUD exist before any actor is placed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs C5-C7: the other NPCs and monsters.
public class MonsterTests : Game
{
    public MonsterTests() { StartNewGame(); Run(0.5f); }

    /// <summary>
    /// Fixes the random choices so a monster always attacks and never dash-attacks or runs away,
    /// which keeps the state asserts deterministic; a test that wants running away raises
    /// runaway_probability itself.
    /// </summary>
    static Monster Place(Vector3 position, float hp = 100)
    {
        var monster = Places.Monster(position, hp);
        monster.attack_probability = 1;
        monster.dashAttack_probability = 0;
        monster.runaway_probability = 0;
        return monster;
    }

    /// <summary>
    /// Builds a blow with a given attack style and the collider object it landed on; the weak-point
    /// test passes the weak child here, and null means no particular collider.
    /// </summary>
    static Weapon Hit(float damage, GameObject at = null, Weapon.AttackStyle style = Weapon.AttackStyle.attack)
    {
        var w = Places.Hit(damage);
        w.attackStyle = style;
        w.coll_obj = at;
        return w;
    }

    [Fact]
    public void AMonsterIdlesUntilItSeesThePlayerThenTracesAndAttacks()
    {
        // The monster starts 11 units ahead with a traceDist of 12, and the test expects it to
        // stay idle until the player walks toward it.
        var monster = Place(new Vector3(0, 0, 11));
        monster.dialogues = new System.Collections.Generic.List<string> { "Grr" };
        monster.traceDist = 12;
        monster.gameObject.SetActive(true);
        Run(1);
        Assert.Equal(Monster.MonsterState.idle, monster.monsterState);
        Input.SetAxis("Vertical", 1);
        // Forward input moves the player toward the monster; the input is released once tracing
        // begins so the rest of the approach is the monster's own.
        Assert.True(RunUntil(() => monster.monsterState == Monster.MonsterState.trace, 4));
        Input.SetAxis("Vertical", 0);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Grr");
        Assert.True(RunUntil(() => monster.monsterState == Monster.MonsterState.attack, 8));
        // Attack being 1 within a second of entering the attack state is the monster's attack
        // animation parameter being set.
        Assert.True(RunUntil(() => monster.anim.GetInteger("Attack") == 1, 1));
    }

    [Fact]
    public void AMonsterSwapsWeaponAndSpellEveryFiveSeconds()
    {
        var monster = Place(new Vector3(0, 0, 5));
        // The spell is a sleeping child of the monster that points back at it as its owner, so
        // activating it later gives a working spell.
        var spell = Scenes.Asleep("spell", monster.transform).AddComponent<Spell>();
        spell.player = monster.gameObject;
        spell.attackDist = 10;
        spell.gameObject.SetActive(false);
        monster.spell = spell.gameObject;
        monster.gameObject.SetActive(true);
        // Deactivated again after the monster is activated so the test begins with the spell
        // hidden; the swap must then turn it on.
        spell.gameObject.SetActive(false);
        // the timer that swaps every 5 s in play: one timer, one swap
        Assert.True(RunUntil(() => monster.anim.GetBool("ChangeWeapon"), 6));
        // After the swap the spell is the current weapon and active while the claw is hidden;
        // changeMode then swaps straight back without waiting for the timer.
        Assert.True(monster.current_weapon == spell.gameObject && spell.gameObject.activeSelf);
        Assert.False(monster.weapon.activeSelf);
        monster.changeMode();
        Assert.True(monster.current_weapon == monster.weapon && monster.weapon.activeSelf);
    }

    [Fact]
    public void AMonsterMayRunAwayWhenHit()
    {
        var monster = Place(new Vector3(0, 0, 5));
        monster.runaway_probability = 1;
        monster.gameObject.SetActive(true);
        Run(0.5f);
        var w = Hit(10);
        // Setting the attacker to the player gives the monster someone to run from; the poison hit
        // below leaves it unset.
        w.player = ThePlayer.gameObject;
        monster.DeductPoints(w);
        Assert.Equal(Monster.MonsterState.runaway, monster.monsterState);
        // 100 hp less the blow's 10 damage.
        Assert.Equal(90, monster.current_hp);
        Run(0.5f);
        // The monster's health bar is spawned as a clone once it has been hit.
        Assert.NotNull(GameObject.Find("hp_bar_monster(Clone)"));
        Assert.True(RunUntil(() => monster.monsterState != Monster.MonsterState.runaway, 6)); // then it goes on
        monster.DeductPoints(Places.Hit(0, Weapon.WeaponProperty.poison));
        Run(0.6f);
        Assert.NotEqual(Monster.MonsterState.runaway, monster.monsterState); // poison is no attacker to run from
    }

    [Fact]
    public void WeakPointsTripleAndStylesAndPropertiesChangeTheDamage()
    {
        var monster = Place(new Vector3(0, 0, 5), 1000);
        var weak = Scenes.Child("weak", monster.transform);
        monster.weakPointList.Add(weak);
        monster.gameObject.SetActive(true);
        Run(0.1f);
        // A weak-point hit of 10 takes 30, 1000 to 970.
        monster.DeductPoints(Hit(10, weak));
        Assert.Equal(970, monster.current_hp);
        Run(3); // up from the knock
        // Switching the ragdoll off puts the monster back on its feet for the remaining hits.
        monster.GetComponent<RagDollManager>().on = false;
        // A collision hit of 10 takes 15, 970 to 955; a dash attack below does the same, 955 to
        // 940.
        monster.DeductPoints(Hit(10, null, Weapon.AttackStyle.collision));
        Assert.Equal(955, monster.current_hp);
        monster.DeductPoints(Hit(10, null, Weapon.AttackStyle.dash_attack));
        Assert.Equal(940, monster.current_hp);
        // In the defence state a block-style hit takes nothing, so the hp stays at 940.
        monster.anim.Play("defence");
        monster.DeductPoints(Hit(10, null, Weapon.AttackStyle.block));
        Assert.Equal(940, monster.current_hp);
        // A fire hit adds its property damage: 10 plus 5 takes 925. With fire_resistance the same
        // blow takes only the base 10, leaving 915.
        var fire = Places.Hit(10, Weapon.WeaponProperty.fire, 5);
        monster.DeductPoints(fire);
        Assert.Equal(925, monster.current_hp);
        monster.fire_resistance = true;
        monster.DeductPoints(fire);
        Assert.Equal(915, monster.current_hp);
    }

    [Fact]
    public void ARaisedShieldBlocksTheHit()
    {
        var monster = Place(new Vector3(0, 0, 5));
        var shield = Scenes.Child("shield", monster.transform).AddComponent<Shield>();
        shield.blockEffect = Scenes.Effect("block");
        monster.current_shield = shield.gameObject;
        monster.gameObject.SetActive(true);
        Run(0.1f);
        monster.anim.Play("GroundedBlock");
        var w = Hit(10, monster.gameObject);
        // The hit position lies two units along the monster's facing, so the raised shield is
        // between it and the blow and the hp stays at 100.
        w.hitPosition = monster.transform.position + monster.transform.forward * 2; // in front
        monster.DeductPoints(w);
        Assert.Equal(100, monster.current_hp);
    }

    [Fact]
    public void AtZeroAMonsterDiesDroppingItsWeaponAndItem()
    {
        var monster = Place(new Vector3(0, 0, 5));
        monster.DeadText = "Gone";
        monster.DeadEffect = Scenes.Effect("dead").gameObject;
        monster.dropItemPrefab = Scenes.ItemDrop("gem");
        monster.gameObject.SetActive(true);
        Run(0.1f);
        // 200 damage is twice the 100 hp, so one blow kills.
        monster.DeductPoints(Hit(200));
        Assert.True(monster.isDie);
        Run(0.2f);
        Assert.False(monster.weapon.activeSelf);
        // The dropped claw is a clone with its own Rigidbody, so it falls freely instead of
        // staying on the body.
        Assert.NotNull(GameObject.Find("claw(Clone)").GetComponent<Rigidbody>());
        Run(2);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Gone");
        Assert.NotNull(GameObject.Find("dead(Clone)"));
        // The drop prefab is expected as a child of the monster under the name monsterdrop_item.
        Assert.NotNull(monster.transform.Find("monsterdrop_item"));
        Assert.True(monster.GetComponent<RagDollManager>().on);
    }

    [Fact]
    public void ACapturedMonsterDiesOnceAndOneWithoutAWeaponDiesToo()
    {
        var captured = Place(new Vector3(0, 0, 5));
        captured.gameObject.SetActive(true);
        var unarmed = Place(new Vector3(5, 0, 5));
        // An unarmed monster has no current weapon to drop, and its death must still reach the
        // dead text and ragdoll.
        unarmed.current_weapon = null;
        unarmed.DeadText = "Gone";
        unarmed.gameObject.SetActive(true);
        Run(0.1f);
        // At 1 hp a paralysis hit of 0 damage leads to capture, not to a plain death.
        captured.current_hp = 1;
        captured.DeductPoints(Places.Hit(0, Weapon.WeaponProperty.paralysis));
        unarmed.DeductPoints(Hit(200));
        Run(2.3f);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Gone");
        Assert.True(unarmed.GetComponent<RagDollManager>().on);
        Run(10);
        Assert.True(captured.isCapture);
        Assert.Single(GameObject.FindGameObjectsWithTag("fragileGoodsEffect")); // its weapon dropped once
        // The single effect and the empty error list together check that capture does not run the
        // drop path twice.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARevivableMonsterComesBackAfterTenSecondsUnlessTheTrumpetEndsIt()
    {
        var monster = Place(new Vector3(0, 0, 5));
        monster.isRevivalEnable = true;
        monster.gameObject.SetActive(true);
        Run(0.1f);
        monster.DeductPoints(Hit(200));
        Assert.True(monster.isDie);
        // Ten seconds after death a revivable monster is back alive at its full 100 hp.
        Run(10.1f);
        Assert.False(monster.isDie);
        Assert.Equal(100, monster.current_hp);

        monster.DeductPoints(Hit(200));
        var skill1 = Scenes.Asleep("Skill1").AddComponent<Skill1>();
        skill1.effect = Scenes.Effect("trumpetEffect");
        skill1.effect2 = Scenes.Effect("restEffect");
        skill1.gameObject.SetActive(true);
        // The trumpet skill needs the player to hold a trumpet item, so one is placed as a child
        // of the player before UseSkill.
        Hud.player.trumpet = Scenes.Child("trumpet", ThePlayer.transform).AddComponent<Item>();
        skill1.UseSkill();
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Blow"));
        Run(3.1f);
        // After the three-second blow, revival is turned off on the dead monster and the skill
        // object deactivates itself.
        Assert.False(monster.isRevivalEnable);
        Assert.False(skill1.gameObject.activeSelf);
        // Ten more seconds pass the revival delay and the monster is still dead.
        Run(10);
        Assert.True(monster.isDie);
    }

    [Fact]
    public void AMonsterWithAnotherPhaseBecomesIt()
    {
        var monster = Place(new Vector3(0, 0, 5));
        // The next phase is made an asset with 300 hp, so the monster spawns a copy of it instead
        // of reusing the placed object.
        var next = Places.Monster(Vector3.zero, 300);
        Engine.MakeAsset(next.gameObject);
        next.gameObject.SetActive(true);
        monster.monsterPhase.Add(next);
        monster.gameObject.SetActive(true);
        Run(0.1f);
        monster.DeductPoints(Hit(200));
        // A 200 blow would kill a plain monster; one with another phase plays ChangePhase instead.
        Assert.False(monster.isDie);
        Assert.True(monster.anim.GetCurrentAnimatorStateInfo(0).IsName("ChangePhase"));
        Run(7.1f);
        // A destroyed Unity object compares false, so this checks that the first monster is gone
        // after the change.
        Assert.False(monster);
        Assert.Equal(300, Object.FindObjectOfType<Monster>().max_hp);
    }

    [Fact]
    public void Npc2LiftsThePlayerAndSetsThemDown()
    {
        // The 2×2×2 trigger box at (0, 1, 1) covers the player's start, so the Talk prompt appears
        // without moving.
        var npc = Places.Box("npc2", new Vector3(0, 1, 1), new Vector3(2, 2, 2)).AddComponent<Npc2>();
        npc.gameObject.AddComponent<Animator>().Play("stand");
        npc.wingObj = Scenes.Child("wings", npc.transform);
        npc.wingObj.AddComponent<Animator>();
        npc.hold_featherEffect = Scenes.Effect("feather");
        Run(0.1f);
        Assert.Equal("Talk", Hud.action_ui.GetComponent<TextMesh>().text);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        TapBetweenSteps("Fire1");
        // After Fire1 the player's hold transform is the NPC's, so the player follows the NPC
        // while lifted.
        Assert.Equal(ThePlayer.GetComponent<ThirdPersonUserControl>().holdTr, npc.holdTr);
        Run(2);
        Assert.InRange(Vector3.Distance(npc.transform.position, npc.holdTr.position), 0, 3);
        // Fire2 sets the player down, clearing holdTr and giving control back.
        TapBetweenSteps("Fire2");
        Assert.Null(npc.holdTr);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
    }

    [Fact]
    public void TalkShowsAboveNpcAndNpc3AndNpc3RagdollsAlone()
    {
        // The 8-unit wide trigger around (3, 1, 0) reaches the player at the origin, so Talk shows
        // at once.
        var npc = Places.Box("npc", new Vector3(3, 1, 0), new Vector3(8, 2, 2)).AddComponent<Npc>();
        Run(0.1f);
        Assert.True(Hud.action_ui.activeSelf);
        Assert.Equal("Talk", Hud.action_ui.GetComponent<TextMesh>().text);
        Object.Destroy(npc.gameObject);
        // The NPC is destroyed and the prompt hidden so the next asserts see only what Npc3 turns
        // on.
        Hud.action_ui.SetActive(false);
        var npc3 = Places.Monster(new Vector3(0, 0, 1));
        npc3.gameObject.AddComponent<Npc3>();
        npc3.gameObject.SetActive(true);
        Run(0.1f);
        Assert.True(Hud.action_ui.activeSelf);
        // Npc3 switches the ragdoll on by itself, without being hit.
        Assert.True(npc3.GetComponent<RagDollManager>().on);
    }
}
