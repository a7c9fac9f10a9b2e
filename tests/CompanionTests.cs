/*
 * Drives the girl companion through the running game and checks her flight, her reactions to
 * calls, holding and gliding, aircraft flight, healing, teleport, death and her charging spots.
 * Each test starts from a new game that has run for half a second. Input is applied through
 * Input.SetButton, Input.SetAxis and Press, and then game time is run. HeldOffATower and
 * StartFlight bring a test into the glide or the flight and return the running skill.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs C1-C4: the girl.
public class CompanionTests : Game
{
    public CompanionTests() { StartNewGame(); Run(0.5f); }

    [Fact]
    public void GirlFliesToHerTargetFasterAndFasterThenIdlesAtHerPost()
    {
        // MovePosition is her target, and save_pos is the post that she returns to afterwards.
        Girl.MovePosition = Girl.save_pos = new Vector3(6, 2, -3);
        Run(0.5f);
        // Her acceleration must be above 1 at 0.5 s and higher still at 1 s. It must drop to 0
        // within 3 s more, which is when she has arrived within 1.5 units.
        float early = Girl.acceleration;
        Run(0.5f);
        Assert.True(early > 1);
        Assert.True(Girl.acceleration > early);
        Assert.True(RunUntil(() => Girl.acceleration == 0, 3));
        Assert.InRange(Vector3.Distance(Girl.transform.position, new Vector3(6, 2, -3)), 0, 1.5f);
        Run(6);
        Assert.InRange(Vector3.Distance(Girl.transform.position, Girl.save_pos), 0, 2.5f); // back near her post
        Assert.Contains(Girl.GetComponents<AudioSource>(), a => a.isPlaying); // wings
    }

    [Fact]
    public void GirlTurnsToANearPlayerBreathesWhenTiredAndDrainsMp()
    {
        // With fly points left and the restriction necklace on, her horizontal forward must lie
        // within 5° of the direction from the player to her.
        Girl.currentFlypoint = 50;
        Girl.onRestrictionNecklace = true;
        Run(1);
        var away = Girl.transform.position - ThePlayer.transform.position;
        away.y = 0;
        var forward = Girl.transform.forward;
        forward.y = 0;
        Assert.InRange(Vector3.Angle(forward, away), 0, 5);
        // Starting from a full mp, one second must drain between 0.8 and 2 points.
        Assert.InRange(Girl.current_mp, 98, 99.2f);
        Assert.True(Girl.onNecklace.activeSelf);
        Assert.False(Girl.offNecklace.activeSelf);
    }

    [Fact]
    public void CalledFromAfarSheComesWhenSheSeesThePlayer()
    {
        Girl.transform.position = new Vector3(0, 1, -10);
        Girl.MovePosition = Girl.save_pos = Girl.transform.position;
        // Calling from afar must first turn the player toward her, which is along −z, since she is
        // 10 units behind.
        Run(0.2f);
        Press("Fire3");
        Assert.Equal(1, ThePlayer.transform.forward.magnitude, 3);
        Assert.True(ThePlayer.transform.forward.z < -0.99f); // turned to her
        Run(0.6f);
        Assert.Contains(Hud.reactionSound, a => a.isPlaying);
        // About 0.6 s later she must react and aim 3 units above the player, reaching within 4
        // units of the player in under 5 s.
        Assert.Equal(ThePlayer.transform.position + new Vector3(0, 3, 0), Girl.MovePosition);
        Assert.True(RunUntil(() => Vector3.Distance(Girl.transform.position, ThePlayer.transform.position) < 4, 5));
        Assert.Contains(Hud.callSound, a => a.isPlaying);
    }

    [Fact]
    public void CalledBehindAWallSheStays()
    {
        Girl.transform.position = new Vector3(0, 1, -10);
        Girl.MovePosition = Girl.save_pos = Girl.transform.position;
        // The wall sits between the player and her at z −5, so the call must not reach her: she
        // stays within 2 units of her start and does not react.
        Places.Box("wall", new Vector3(0, 1, -5), new Vector3(4, 4, 1), false);
        Run(0.2f);
        Press("Fire3");
        Run(2);
        Assert.InRange(Vector3.Distance(Girl.transform.position, new Vector3(0, 1, -10)), 0, 2);
        Assert.DoesNotContain(Hud.reactionSound, a => a.isPlaying);
    }

    [Fact]
    public void NearHerFire3HoldsAndReleases()
    {
        Run(0.5f);
        Input.SetButton("Fire3", true);
        Run(0.1f);
        Assert.True(Girl.isHold);
        Assert.True(Hud.holdSound.isPlaying);
        Assert.True(ThePlayer.m_Animator.GetBool("hold"));
        Run(1.5f);
        // After 1.5 s of holding she must have moved to within 1.5 units of the player's hold
        // point.
        Assert.InRange(Vector3.Distance(Girl.transform.position, ThePlayer.GetComponent<ThirdPersonUserControl>().holdTr.position), 0, 1.5f);
        Input.SetButton("Fire3", false);
        Run(0.1f);
        Assert.False(Girl.isHold);
    }

    // Holding her (Fire3), the player walks off a tower: she glides with them.
    static Skill2 HeldOffATower(float height)
    {
        // The tower's top is at the given height, with the player on it and the girl 2 units above
        // and 2 behind.
        Places.Box("tower", new Vector3(0, height / 2, 0), new Vector3(4, height, 4), false);
        ThePlayer.transform.position = new Vector3(0, height, 0);
        Girl.transform.position = Girl.MovePosition = new Vector3(0, height + 2, -2);
        Run(0.5f);
        Input.SetButton("Fire3", true);
        Run(0.5f);
        Assert.True(Girl.isHold);
        // The animator is forced into the held-grounded state so that walking forward off the edge
        // starts the glide. The glide must become active within 3 s, and Vertical is reset before
        // the caller takes over.
        ThePlayer.m_Animator.Play("GroundedHold"); // where the hold trigger leads
        Input.SetAxis("Vertical", 1);
        var glide = Hud.SkillUi.GetComponent<SkillMenu>().skill2;
        Assert.True(RunUntil(() => glide.gameObject.activeSelf, 3));
        Input.SetAxis("Vertical", 0);
        return glide;
    }

    [Fact]
    public void HeldWhileFallingSheCarriesThePlayerUntilFire3IsReleased()
    {
        var glide = HeldOffATower(10);
        Assert.True(Girl.isFly);
        float y = ThePlayer.transform.position.y;
        Run(1);
        // Falling freely for a second would drop about 4.9 m. The glide must instead drop about 2
        // m, with the player kept exactly at her hand.
        Assert.InRange(y - ThePlayer.transform.position.y, 1.5f, 2.5f); // 2 m/s, not a fall
        Assert.Equal(Girl.hand.position, ThePlayer.transform.position);
        Input.SetButton("Fire3", false);
        Run(0.1f);
        Assert.False(glide.gameObject.activeSelf);
        Assert.False(Girl.isHold);
        // Releasing Fire3 must restore gravity and the player's actions as well as ending the
        // glide.
        Assert.True(ThePlayer.GetComponent<Rigidbody>().useGravity);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
    }

    [Fact]
    public void GlideEndsWhenHerFlyPointsRunOut()
    {
        var glide = HeldOffATower(20);
        // One fly point must run out within 2 s, leaving exactly 0 and not a negative count.
        Girl.currentFlypoint = 1;
        Assert.True(RunUntil(() => !glide.gameObject.activeSelf, 2));
        Assert.Equal(0, Girl.currentFlypoint);
    }

    // A jump while she dives fast past the player with Fire3 held: the aircraft takes them.
    Skill3 StartFlight()
    {
        // She starts 6.5 units up, 2 ahead, and is sent down near the ground, so she dives past
        // the player. Jumping with Fire3 held must start the aircraft flight within 3 s.
        Girl.transform.position = new Vector3(0, 6.5f, 2);
        Girl.originPos = Girl.transform.position;
        Girl.MovePosition = new Vector3(0, 0.5f, 2); // as a Star or a call from below sets it
        Input.SetButton("Fire3", true);
        Run(0.1f);
        Press("Jump");
        var flight = Hud.SkillUi.GetComponent<SkillMenu>().skill3;
        Assert.True(RunUntil(() => flight.gameObject.activeSelf, 3));
        return flight;
    }

    [Fact]
    public void AircraftFlightSteersAndEndsWhenFlyPointsRunOut()
    {
        var flight = StartFlight();
        Assert.True(Girl.isFly);
        Assert.True(CurrentMap.instance_aircraft.activeSelf);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Girl.currentFlypoint = 50;
        // Fire3 is let go to show that the flight continues without it.
        Input.SetButton("Fire3", false);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        float yaw = CurrentMap.instance_aircraft.transform.eulerAngles.y;
        Vector3 start = CurrentMap.instance_aircraft.transform.position;
        Run(1);
        Assert.True(Vector3.Distance(start, CurrentMap.instance_aircraft.transform.position) > 2);
        // At Skill3's turn_speed of 60° a second, full Horizontal for one second must give a turn
        // of between 30° and 90°.
        Assert.InRange(Mathf.DeltaAngle(yaw, CurrentMap.instance_aircraft.transform.eulerAngles.y), 30, 90);
        Assert.InRange(Vector3.Distance(CurrentMap.instance_aircraft.transform.position, ThePlayer.transform.position), 0, 0.3f);
        Assert.Contains(Hud.breathSound_girl, a => a.isPlaying);
        float points = Girl.currentFlypoint;
        Run(1);
        // Skill3 spends one point a second, so a further second must cost between 0.9 and 1.1
        // points.
        Assert.InRange(points - Girl.currentFlypoint, 0.9f, 1.1f);

        // Half a point must run out within the next second, and ending the flight must hand
        // control, gravity and her flying state back.
        Girl.currentFlypoint = 0.5f;
        Run(1);
        Assert.False(flight.gameObject.activeSelf);
        Assert.False(Girl.isFly);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Assert.True(ThePlayer.GetComponent<Rigidbody>().useGravity);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATeleportTakesTheAircraftsSteeringAwayForAWhile()
    {
        var flight = StartFlight();
        Input.SetAxis("Horizontal", 1);
        // The lockout lasts 2 s: the yaw must stay within 1° for the first second even with
        // Horizontal held, and must have changed by 2.5 s.
        flight.OnFlyTeleportOutOfControl();
        float yaw = CurrentMap.instance_aircraft.transform.eulerAngles.y;
        Run(1);
        Assert.Equal(yaw, CurrentMap.instance_aircraft.transform.eulerAngles.y, 1);
        Run(1.5f);
        Assert.NotEqual(yaw, CurrentMap.instance_aircraft.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ATimePortalTakesTheAircraftThrough()
    {
        var portal = Scenes.Child("portal", null, new Vector3(0, 0, 15)).AddComponent<TimePortal>();
        portal.newTr = Scenes.Child("target", null, new Vector3(-50, 10, -50)).transform;
        var flight = StartFlight();
        var body = CurrentMap.instance_aircraft.GetComponent<Rigidbody>();
        // The portal stands 15 units ahead. Within 0.1 s of the flight starting, the aircraft must
        // turn kinematic while the portal sound plays. 0.3 s later it must be physical again,
        // within 1 unit of newTr, with the camera out of cinematic mode.
        Assert.True(RunUntil(() => body.isKinematic, 0.1f));
        Assert.True(Hud.timePortalSound.isPlaying);
        Run(0.3f);
        Assert.False(body.isKinematic);
        Assert.InRange(Vector3.Distance(CurrentMap.instance_aircraft.transform.position, portal.newTr.position), 0, 1);
        Assert.False(Hud.cam.GetComponent<SmoothFollow>().isCinematic);
    }

    [Fact]
    public void FlyEventNearTheAircraftLoadsItsNextScene()
    {
        var flyEvent = Scenes.Child("flyEvent", null, new Vector3(0, 0, 12)).AddComponent<FlyEvent>();
        flyEvent.nextScene = 9;
        StartFlight();
        // A nextScene of 9 must load the scene named Map9 within 2 s.
        Assert.True(RunUntil(() => Scene == "Map9", 2));
    }

    [Fact]
    public void CureHealsThePlayerForHerMp()
    {
        ThePlayer.current_hp = 40;
        // Healing 30 must raise hp from 40 to 70 and take about 20 mp. With only 10 mp, the same
        // call must leave hp at 70.
        Girl.SendMessage("Cure", 30f);
        Assert.Equal(70, ThePlayer.current_hp);
        Assert.InRange(Girl.current_mp, 79, 80);
        Girl.current_mp = 10;
        Girl.SendMessage("Cure", 30f);
        Assert.Equal(70, ThePlayer.current_hp);
    }

    [Fact]
    public void TeleportBringsThePlayerToHer()
    {
        Girl.transform.position = new Vector3(10, 2, 10);
        Girl.MovePosition = Girl.transform.position;
        Girl.Teleport();
        Run(3);
        // The player must land within 2.5 units of the point 5 units behind her facing, with the
        // necklace's teleport effect on.
        Assert.InRange(Vector3.Distance(ThePlayer.transform.position, Girl.transform.position - Girl.transform.forward * 5), 0, 2.5f);
        Assert.True(ThePlayer.necklace.teleport_effect.activeSelf);
    }

    [Fact]
    public void HerDeathEndsTheGame()
    {
        // Her hp starts at 100: a loss of 30 leaves 70, and a further 100 must kill the player,
        // stop the player's actions and bring up the loading screen within 3.5 s.
        Girl.DeductPoints(30);
        Assert.Equal(70, Girl.current_hp);
        Girl.DeductPoints(100);
        Assert.True(ThePlayer.IsDead);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Run(1.5f);
        Assert.True(RunUntil(() => Hud.loading_ui.activeSelf, 2));
    }

    [Fact]
    public void SpotsStarsAndLightPointsFillHer()
    {
        var spot = Places.Box("spot", new Vector3(0, 2, -3), new Vector3(2, 2, 2)).AddComponent<Spot>();
        // An mp spot charging 30 must lift her mp from 20 to about 50 once, and not again while
        // she stays inside it. The 48 lower bound allows for her normal drain.
        spot.spotStyle = Spot.SpotStyle.mp_point;
        spot.chargeMp = 30;
        spot.effect = Scenes.Effect("spotEffect");
        Girl.current_mp = 20;
        Girl.anim.Play("stand");
        Run(0.1f);
        Assert.InRange(Girl.current_mp, 49, 50);
        Assert.True(spot.on);
        Run(0.5f);
        Assert.InRange(Girl.current_mp, 48, 50); // once

        // A light point on the same place must then fill her mp to max_mp.
        var light = Places.Box("lightPoint", new Vector3(0, 2, -3), new Vector3(2, 2, 2)).AddComponent<LightPoint>();
        Run(0.1f);
        Assert.Equal(Girl.max_mp, Girl.current_mp, 0);

        var star = Places.Box("star", new Vector3(0, 1, 2), new Vector3(1, 1, 1)).AddComponent<Star>();
        star.on = true;
        star.onEffect = Scenes.Effect("onEffect");
        star.CollisionEffect = Scenes.Effect("CollisionEffect");
        Girl.current_hp = 10;
        // Walking into the lit star 2 units ahead must switch it off and add 50 to her hp, from 10
        // to 60.
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => !star.on, 3));
        Assert.Equal(60, Girl.current_hp);
    }
}
