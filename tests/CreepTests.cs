/*
 * Places creeps and the other creep-like enemies in a running game and checks what touching them
 * or waiting on their timers does to the player and the girl. Most outcomes depend on her mp: a
 * low value lets the hazard kill the player, and a high value makes it vanish, shield the player
 * or teleport the player. The fields of the doctor and the original are filled by reflection from
 * lists of public field names before the objects are activated.
 */
using UnityEngine;
using Xunit;

// Job C10: creeps, clones, the doctor, the original, ufos.
public class CreepTests : Game
{
    public CreepTests() { StartNewGame(); Run(0.5f); }

    Creep PlaceCreep()
    {
        // The creep stands 3 units ahead so that walking forward runs into it. Its body, inactive
        // extinction effect and one vessel are child objects that the tests inspect.
        var creep = Places.Box("creep", new Vector3(0, 1, 3), new Vector3(1, 2, 1)).AddComponent<Creep>();
        creep.obj = Scenes.Child("body", creep.transform);
        creep.extinctionEffect = Scenes.Child("extinction", creep.transform);
        creep.extinctionEffect.SetActive(false);
        creep.blood_vesselList = new[] { Scenes.Child("vessel", creep.transform) };
        // The vessel needs a renderer so that swapping to the reaction material can be seen.
        creep.blood_vesselList[0].AddComponent<MeshRenderer>();
        creep.blood_vessel_def_mat = new Material();
        creep.blood_vessel_reaction_mat = new Material();
        return creep;
    }

    [Fact]
    public void TouchingACreepKillsWhenTheGirlHasNoMp()
    {
        Girl.current_mp = 5;
        var creep = PlaceCreep();
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => ThePlayer.IsDead, 3));
        // With only 5 mp the touch must kill the player, pin the player at the creep's position
        // and switch the ragdoll on.
        Assert.Equal(creep.transform.position, ThePlayer.transform.position);
        Assert.True(ThePlayer.GetComponent<RagDollManager>().on);
    }

    [Fact]
    public void WithHerMpTheCreepVanishesForFifteenSeconds()
    {
        Girl.current_mp = 50;
        var creep = PlaceCreep();
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => !creep.on, 3));
        Input.SetAxis("Vertical", 0);
        Assert.False(ThePlayer.IsDead);
        Assert.False(creep.obj.activeSelf);
        Assert.True(creep.extinctionEffect.activeSelf);
        Assert.True(Hud.creepExtinctionSound.isPlaying);
        Assert.Same(creep.blood_vessel_reaction_mat, creep.blood_vesselList[0].GetComponent<Renderer>().material);
        // The player is moved 20 units away so the creep cannot be touched again while its 15 s
        // absence is timed.
        ThePlayer.transform.position = new Vector3(20, 0, 0);
        Run(15.1f);
        Assert.True(creep.on);
        Assert.True(creep.obj.activeSelf);
    }

    [Fact]
    public void APurifiedCloneLoadsTheNextMap()
    {
        Girl.current_mp = 50;
        // A purified clone with nextScene 4 must play the teleport sound, show the fade panel and
        // load Map4 within a second.
        Places.Box("clone", new Vector3(0, 1, 2), new Vector3(1, 2, 1)).AddComponent<CreepClone>().nextScene = 4;
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => Hud.teleportSound.isPlaying, 3));
        Assert.True(Hud.fade_panel.activeSelf);
        Assert.True(RunUntil(() => Scene == "Map4", 1));
    }

    [Fact]
    public void TheDoctorSummonsThePlayerOnItsTimer()
    {
        var doctor = Scenes.Asleep("doctor").AddComponent<CreepDoctor>();
        doctor.delayTime = 8;
        doctor.telePort = Scenes.Child("telePort", null, new Vector3(30, 0, 30)).transform;
        foreach (var name in new[] { "effectObject", "ready_effectObject", "ufo_summon_off", "ufo_summon_on", "ufo_summon_on_effect" })
            typeof(CreepDoctor).GetField(name).SetValue(doctor, Scenes.Child(name, doctor.transform));
        // A half-second clip lets the check at the end see the teleport sound finish.
        Hud.teleportSound.clip = new AudioClip { length = 0.5f };
        doctor.gameObject.SetActive(true);
        // With delayTime 8, the ready effect and summon sound must be on by 4 s. The player must
        // be taken to the far teleport point, beyond x 20, within 5 s more.
        Run(4);
        Assert.True(doctor.ready_effectObject.activeSelf);
        Assert.True(Hud.summonPlayerSound.isPlaying);
        Assert.True(RunUntil(() => ThePlayer.transform.position.x > 20, 5));
        Assert.True(doctor.ufo_summon_on.activeSelf);
        Run(2);
        Assert.False(Hud.teleportSound.isPlaying); // one ready effect a cycle, one teleport sound
    }

    CreepOriginal Original()
    {
        var original = Scenes.Asleep("original").AddComponent<CreepOriginal>();
        foreach (var name in new[] { "attackEffect", "attackReadyEffect", "shieldEffect", "telepathyEffect" })
            typeof(CreepOriginal).GetField(name).SetValue(original, Scenes.Child(name, original.transform));
        original.gameObject.SetActive(true);
        return original;
    }

    [Fact]
    public void TheOriginalAttacksOnItsTimerAndHerMpShieldsThePlayer()
    {
        Girl.current_mp = 80;
        var original = Original();
        // Ready effects and blow must be up at 29.1 s. Her mp is then refilled to 80, because her
        // drain has lowered it by then. The attack must fire by 35.2 s, spend all 80 mp on the
        // shield and leave the player alive.
        Run(29.1f);
        Assert.True(CurrentMap.blow);
        Assert.True(original.attackReadyEffect.activeSelf);
        Girl.current_mp = 80;
        Run(6.1f);
        Assert.True(original.attackEffect.activeSelf);
        Assert.Equal(0, Girl.current_mp);
        Assert.True(original.shieldEffect.activeSelf);
        Assert.False(ThePlayer.IsDead);
    }

    [Fact]
    public void TheOriginalsAttackKillsWithoutHerMp()
    {
        Girl.current_mp = 0;
        Original();
        // With 0 mp, the same 35.2 s must end in the player's death.
        Run(35.2f);
        Assert.True(ThePlayer.IsDead);
    }

    [Fact]
    public void CloneAndUfoTeleportThePlayer()
    {
        Girl.current_mp = 80;
        var clone = Places.Box("clone", new Vector3(0, 1, 2), new Vector3(1, 2, 1)).AddComponent<Clone>();
        clone.telePort = Scenes.Child("telePort", null, new Vector3(-30, 0, 0)).transform;
        Input.SetAxis("Vertical", 1);
        // With 80 mp, walking into the clone must move the player past x −20, toward its teleport
        // point at x −30.
        Assert.True(RunUntil(() => ThePlayer.transform.position.x < -20, 3));
        Assert.True(ThePlayer.necklace.teleport_effect.activeSelf);
        Input.SetAxis("Vertical", 0);

        Girl.transform.position = Girl.MovePosition = Girl.save_pos = new Vector3(0, 2, 40);
        // Her post is moved 40 units away before a ufo is placed just above the player. Within 0.1
        // s the player must be within 3 units of her.
        var ufo = Places.Box("ufo", ThePlayer.transform.position + new Vector3(0, 1, 0), new Vector3(1, 2, 1)).AddComponent<Ufo>();
        Run(0.1f);
        Assert.InRange(Vector3.Distance(ThePlayer.transform.position, Girl.transform.position), 0, 3);
    }

    [Fact]
    public void CloneThrowsTheAircraftBackWhileFlying()
    {
        Girl.current_mp = 80;
        var flight = Hud.SkillUi.GetComponent<SkillMenu>().skill3;
        // The flight skill is switched on without calling Use, so its girlNpc stays null and its
        // FixedUpdate does nothing. Only the aircraft reference is filled in.
        flight.gameObject.SetActive(true);
        flight.aircraft = CurrentMap.instance_aircraft;
        var clone = Places.Box("clone", new Vector3(0, 1, 10), new Vector3(1, 2, 1)).AddComponent<Clone>();
        clone.telePort = Scenes.Child("telePort", null, new Vector3(-30, 5, 0)).transform;
        Run(0.05f);
        // Within 0.05 s the clone must put the aircraft exactly at its teleport point.
        Assert.Equal(clone.telePort.position, CurrentMap.instance_aircraft.transform.position);
    }
}
