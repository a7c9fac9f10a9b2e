/*
 * Drives the game through scripted scenarios for interactive spots, machines, breakable things,
 * statue chains, camera cinematics, routes, motions and events, then checks the scene state after
 * fixed amounts of simulated time. Every test inherits Game, so it begins on a freshly started new
 * game. The helpers PlaceSpot, PlaceThing, PlaceStatue and Cam build configured components. The
 * tests then trigger them in one of three ways: by holding the Vertical axis so the player walks
 * into them, by tapping buttons between physics steps, or by direct calls such as DeductPoints,
 * RunCam and Action.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs W3-W8: spots and machines, things, the statue puzzle, cinematics, routes and motions, events.
public class EventTests : Game
{
    /// <summary>
    /// The extra half second of frames runs after the new game starts and before any test body
    /// places objects or reads ThePlayer and Girl.
    /// </summary>
    public EventTests() { StartNewGame(); Run(0.5f); }

    /// <summary>
    /// Builds a 2x2x2 box at the given position with a Spot of the requested style and both of its
    /// effects set. Callers pick the position relative to the girl or player to decide whether she
    /// starts inside it.
    /// </summary>
    Spot PlaceSpot(Spot.SpotStyle style, Vector3 at)
    {
        var spot = Places.Box("spot", at, new Vector3(2, 2, 2)).AddComponent<Spot>();
        spot.spotStyle = style;
        spot.effect = Scenes.Effect("spotEffect");
        spot.destructionsEffect = Scenes.Effect("crumble");
        return spot;
    }

    /// <summary>
    /// Covers three spot styles and checks that ResetSpot undoes the first two. The transform point
    /// sits on the girl, the destruction point is reached by walking, and the girl point is
    /// triggered with Fire5.
    /// </summary>
    [Fact]
    public void SpotsActOnceAndReset()
    {
        Girl.anim.Play("stand");
        var platform = Scenes.Child("platform", null);
        var mover = Scenes.Child("mover", null).AddComponent<MovingPlatforms>();
        mover.movingPlatform = platform.transform;
        mover.pos1 = Scenes.Child("pos1", null, new Vector3(5, 0, 0)).transform;
        mover.smooth = 2;
        // Placed exactly at the girl's position, so the spot is expected to be on after 0.1
        // seconds with no input at all.
        var transformSpot = PlaceSpot(Spot.SpotStyle.transform_point, Girl.transform.position);
        transformSpot.transformObjList.Add(mover.gameObject);
        Run(0.1f);
        Assert.True(transformSpot.on);
        // Once on, the spot has pointed the mover at pos1, (5, 0, 0). The girl is expected in the
        // pray state, and the effect instance exists.
        Assert.Equal(mover.pos1.position, mover.newPos);
        Assert.True(Girl.anim.GetCurrentAnimatorStateInfo(0).IsName("pray"));
        Assert.NotNull(transformSpot.instance_effect);
        transformSpot.ResetSpot();
        Run(0.02f);
        Assert.Null(GameObject.Find("spotEffect(Clone)"));
        Assert.False(transformSpot.on);
        Assert.Equal(Vector3.zero, mover.newPos);

        // The rock sits at (10, 3, 10) and starts kinematic, so it can only fall once the
        // destruction point frees it. ResetSpot must later put it back at that position and make
        // it kinematic again.
        var rock = Scenes.Box("rock", null, new Vector3(10, 3, 10), Vector3.one);
        rock.AddComponent<Rigidbody>().isKinematic = true;
        var destruction = PlaceSpot(Spot.SpotStyle.destruction_point, new Vector3(0, 1, 2));
        destruction.destructionObjList.Add(rock);
        // Holding Vertical at 1 walks the player toward the spot at (0, 1, 2). RunUntil gives up
        // after 2 seconds.
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => destruction.on, 2));
        Input.SetAxis("Vertical", 0);
        // 1.2 seconds after the spot turns on, the rock is expected to be non-kinematic. One
        // second later it should have fallen below y 2 from its start at y 3.
        Run(1.2f);
        Assert.False(rock.GetComponent<Rigidbody>().isKinematic);
        Run(1);
        Assert.True(rock.transform.position.y < 2);
        destruction.ResetSpot();
        Assert.Equal(new Vector3(10, 3, 10), rock.transform.position);
        Assert.True(rock.GetComponent<Rigidbody>().isKinematic);

        // One unit above the player, so the spot is within reach. Fire5 is tapped between physics
        // steps, and the girl is expected to end up exactly 5 units above the spot.
        var girlPoint = PlaceSpot(Spot.SpotStyle.girl_point, ThePlayer.transform.position + Vector3.up);
        Run(0.05f);
        TapBetweenSteps("Fire5");
        Assert.Equal(girlPoint.transform.position + new Vector3(0, 5, 0), Girl.transform.position);
    }

    /// <summary>
    /// Two DestroyedMachine boxes are placed in front of the player. A Fire1 tap on a machine with
    /// parts to assemble turns its output on and hides the parts and the machine. On a machine with
    /// a disassemble object, the tap shows that object and hides the machine.
    /// </summary>
    [Fact]
    public void AMachineAssemblesOrDisassemblesWithFire1()
    {
        var machine = Places.Box("machine", new Vector3(0, 1, 1), new Vector3(2, 2, 2)).AddComponent<DestroyedMachine>();
        machine.outputObject = Scenes.Child("output", null);
        // The output begins inactive, so activeSelf being true afterward shows that the tap turned
        // it on.
        machine.outputObject.SetActive(false);
        machine.need_assemble_Object = Scenes.Child("parts", null);
        Run(0.1f);
        TapBetweenSteps("Fire1");
        Assert.True(machine.outputObject.activeSelf);
        Assert.False(machine.need_assemble_Object.activeSelf);
        Assert.False(machine.gameObject.activeSelf);

        // Placed where the first machine was, which has already been asserted inactive, so the
        // second tap is checked against this machine.
        var broken = Places.Box("broken", new Vector3(0, 1, 1), new Vector3(2, 2, 2)).AddComponent<DestroyedMachine>();
        broken.outputObject = Scenes.Child("output2", null);
        broken.disassemble_Object = Scenes.Child("pieces", null);
        broken.disassemble_Object.SetActive(false);
        Run(0.1f);
        TapBetweenSteps("Fire1");
        Assert.True(broken.disassemble_Object.activeSelf);
        Assert.False(broken.gameObject.activeSelf);
    }

    /// <summary>
    /// Each thing is a 1x1x1 box at (3, 0.5, 3) with durability 20. The two flags decide whether it
    /// gets an explosion prefab and a drop item named nail.
    /// </summary>
    Thing PlaceThing(bool explodes, bool drops)
    {
        var go = Places.Box("barrel", new Vector3(3, 0.5f, 3), Vector3.one, false);
        var thing = go.AddComponent<Thing>();
        thing.durability = 20;
        thing.damageEffect = Scenes.Effect("splinters");
        if (explodes) thing.explosion = Places.ExplosionPrefab().gameObject;
        if (drops) thing.dropItemPrefab = Scenes.ItemDrop("nail");
        return thing;
    }

    [Fact]
    public void ThingsBreakBelowZeroWithDropAndExplosion()
    {
        var thing = PlaceThing(true, true);
        // A hit of 15 leaves 20 - 15 = 5 durability.
        thing.DeductPoints(Places.Hit(15));
        Assert.Equal(5, thing.durability);
        // The second hit is a fire hit of 5 with an extra argument of 5. It is expected to break
        // the barrel at once, spawning the drop before any frame runs and an explosion within 0.15
        // seconds.
        thing.DeductPoints(Places.Hit(5, Weapon.WeaponProperty.fire, 5));
        Assert.NotNull(GameObject.Find("barreldrop_item"));
        Run(0.15f);
        Assert.NotNull(Object.FindObjectOfType<Explosion>());
        // Assert.False on a Unity object passes once the object is destroyed, through
        // UnityEngine.Object's bool conversion.
        Assert.False(thing);

        var plain = PlaceThing(false, false);
        // A hit of 25 against durability 20 breaks the plain thing in one blow. With no drop
        // prefab set, no drop clone may appear.
        plain.DeductPoints(Places.Hit(25));
        Run(0.05f);
        Assert.False(plain);
        Assert.Null(GameObject.Find("barreldrop_item(Clone)"));
    }

    [Fact]
    public void HardCollisionsHurtCharactersAndEnteringSwapsObjects()
    {
        var thing = PlaceThing(false, false);
        thing.collisionAttackDamage = 30;
        thing.collisionImpulse = 1;
        thing.preEnterObj = Scenes.Child("closed", null);
        thing.AffterEnterObj = Scenes.Child("open", null);
        // A small arm box is parented to the player with gravity off. It starts still, so no hit
        // lands during the first 0.1 seconds and the open object stays hidden.
        var limb = Scenes.Box("arm", ThePlayer.transform, new Vector3(0, 1, 0), new Vector3(0.1f, 0.1f, 0.1f), false);
        limb.AddComponent<Rigidbody>().useGravity = false;
        limb.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        Run(0.1f);
        Assert.False(thing.AffterEnterObj.activeSelf);
        // Moved to z 1.5, one unit before the barrel's near face at z 2.5, and sent along z at 20,
        // the arm strikes it in about 0.05 seconds. With collisionAttackDamage 30, the player's hp
        // is expected to read 70.
        limb.transform.position = new Vector3(3, 0.5f, 1.5f);
        limb.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Run(0.2f);
        Assert.Equal(70, ThePlayer.current_hp);

        // A door thing stands in the player's path at (0, 1, 2). Walking into it is expected to
        // swap the closed object for the open one.
        var door = Places.Box("door", new Vector3(0, 1, 2), new Vector3(2, 2, 1)).AddComponent<Thing>();
        door.preEnterObj = Scenes.Child("closed door", null);
        door.AffterEnterObj = Scenes.Child("open door", null);
        Run(0.05f);
        Assert.False(door.AffterEnterObj.activeSelf);
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => door.AffterEnterObj.activeSelf, 2));
        Assert.False(door.preEnterObj.activeSelf);
    }

    /// <summary>
    /// Adds a Statue with the given wait_time to a fresh object from Scenes.Asleep. The default
    /// wait is 0.5 seconds.
    /// </summary>
    Statue PlaceStatue(string name, float wait = 0.5f)
    {
        var statue = Scenes.Asleep(name).AddComponent<Statue>();
        statue.wait_time = wait;
        return statue;
    }

    [Fact]
    public void StatuesChainWeakPointsOpenAndControlPointsWoundTheMainStatue()
    {
        var a = PlaceStatue("a");
        var b = PlaceStatue("b");
        var end = PlaceStatue("end");
        // The chain runs from a to b through nextStatueList, and the weak point under b leads on
        // to end.
        a.nextStatueList.Add(b);
        var weak = Scenes.Child("weak", b.transform).AddComponent<StatueWeakPoint>();
        weak.damageEffect = Scenes.Effect("chip");
        weak.nextStatueList.Add(end);
        // The main statue has 1 hp, so a single control point hit should kill it. Starting it
        // shows a, and killing it should show the dead statue and hide the chain.
        var main = Places.Box("main", new Vector3(0, 1, 3), new Vector3(2, 2, 2)).AddComponent<MainStatue>();
        main.current_hp = 1;
        main.startStatue = a.gameObject;
        main.AllStatue.AddRange(new[] { a, b, end });
        var dead = PlaceStatue("dead");
        main.DeadStatueList.Add(dead);
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => main.isStart, 2));
        Input.SetAxis("Vertical", 0);
        Assert.True(a.gameObject.activeSelf);
        // 0.6 seconds exceeds a's 0.5 second wait, after which a is hidden and b shown.
        Run(0.6f);
        Assert.False(a.gameObject.activeSelf);
        Assert.True(b.gameObject.activeSelf); // chained after its wait
        // A weak point hit of 1 hides b and shows end right away, with no frames run.
        weak.DeductPoints(Places.Hit(1));
        Assert.False(b.gameObject.activeSelf);
        Assert.True(end.gameObject.activeSelf);

        var control = Scenes.Child("control", null).AddComponent<StatueControlPoint>();
        control.mainStatue = main;
        control.Effect = Scenes.Effect("spark");
        // 1 hp minus a hit of 1 leaves 0, which is expected to mark the main statue dead.
        control.DeductPoints(Places.Hit(1));
        Assert.Equal(0, main.current_hp);
        Assert.True(main.isDie);
        Assert.True(dead.gameObject.activeSelf);
        Assert.False(end.gameObject.activeSelf);
    }

    /// <summary>
    /// A statue with an empty nextStatueList stays active a full second, twice its wait. A
    /// StatueAttack creates an explosion as soon as its object is activated, with no frames run.
    /// </summary>
    [Fact]
    public void AStatueWithoutANextOneStaysAndAStatueAttackExplodes()
    {
        var lone = PlaceStatue("lone");
        lone.gameObject.SetActive(true);
        Run(1);
        Assert.True(lone.gameObject.activeSelf);
        var attack = Scenes.Asleep("attack").AddComponent<StatueAttack>();
        attack.explosion_attack_Effect = Places.ExplosionPrefab().gameObject;
        attack.gameObject.SetActive(true);
        Assert.NotNull(Object.FindObjectOfType<Explosion>());
    }

    /// <summary>
    /// Sets up the CamMoveInfo on an inactive object, aims it at the player and activates it last,
    /// so every setting is in place before activation.
    /// </summary>
    CamMoveInfo Cam(string name, Vector3 at, float time)
    {
        var cam = Scenes.Asleep(name).AddComponent<CamMoveInfo>();
        cam.transform.position = at;
        cam.time = time;
        cam.camTarget = ThePlayer.transform;
        cam.gameObject.SetActive(true);
        return cam;
    }

    [Fact]
    public void ACinematicTakesTheCameraThenHandsControlBack()
    {
        var first = Cam("shot1", new Vector3(5, 3, 5), 0.5f);
        var second = Cam("shot2", new Vector3(-5, 3, 5), 0.5f);
        first.next = second;
        var door = Scenes.Child("door", null);
        var wall = Scenes.Child("wall", null);
        door.SetActive(false);
        // The door starts inactive and the wall active. After RunCam, door on and wall off shows
        // that the shot applied both lists.
        first.enableObjectList = new[] { door };
        first.disableObjectList = new[] { wall };
        first.fadeEffectTime = 0.5f;
        first.blow = true;
        // 0.2 seconds into the first shot, the fade panel, the map's blow flag, the cinematic
        // camera, the disabled control and the kinematic player are all expected.
        first.RunCam();
        Run(0.2f);
        Assert.True(door.activeSelf && !wall.activeSelf);
        Assert.True(Hud.fade_panel.activeSelf);
        Assert.True(CurrentMap.blow);
        Assert.True(Hud.cam.GetComponent<SmoothFollow>().isCinematic);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Assert.True(ThePlayer.GetComponent<Rigidbody>().isKinematic);
        // At 0.7 seconds, past the first shot's 0.5, the camera follows second. At 1.3 seconds,
        // past both shots' 0.5 seconds each, control is back.
        Run(0.5f);
        Assert.True(Hud.cam.GetComponent<SmoothFollow>().Player == second.transform);
        Run(0.6f);
        Assert.False(Hud.cam.GetComponent<SmoothFollow>().isCinematic);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Assert.False(ThePlayer.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ACinematicEndsInTheNextSceneOrAForcedGameOver()
    {
        var toScene = Cam("toScene", new Vector3(5, 3, 5), 0.3f);
        // nextScene 6 is checked as the active scene named Map6.
        toScene.nextScene = 6;
        toScene.loading_ui = true;
        toScene.SlowTime = 1;
        toScene.RunCam();
        // 0.05 seconds in, with SlowTime set, the time scale is expected to be 0.05. RunUntil then
        // allows up to 8 seconds to reach Map6.
        Run(0.05f);
        Assert.Equal(0.05f, Time.timeScale);
        Assert.True(RunUntil(() => Scene == "Map6", 8));

        // Once the new map has run 1.5 seconds, a cinematic with forceRestart is expected to
        // disable control and fade. It should then show the loading UI within 3 seconds.
        Run(1.5f);
        var gameOver = Cam("gameOver", new Vector3(5, 3, 5), 0.3f);
        gameOver.forceRestart = true;
        gameOver.RunCam();
        Run(0.5f);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Assert.True(Hud.fade_panel.activeSelf);
        Assert.True(RunUntil(() => Hud.loading_ui.activeSelf, 3));
    }

    [Fact]
    public void ObjectsFlyAlongLinkedRoutesToTheEnd()
    {
        // The bird starts at (0, 5, 0). The first route lies 5 units along x, and the linked last
        // route lies 5 units further along z.
        var bird = Scenes.Child("bird", null, new Vector3(0, 5, 0)).AddComponent<RouteMove>();
        var first = Robots.Route(new Vector3(5, 5, 0), 0.5f);
        var last = Robots.Route(new Vector3(5, 5, 5), 0.5f);
        first.linkRoute = new[] { last };
        bird.FlyRoute = first;
        bird.Action();
        // After 0.6 seconds the bird is expected within 1 unit of the first route. It should then
        // finish exactly on the last route within 1.5 more seconds.
        Run(0.6f);
        Assert.InRange(Vector3.Distance(bird.transform.position, first.transform.position), 0, 1f);
        Assert.True(RunUntil(() => bird.end, 1.5f));
        Assert.Equal(last.transform.position, bird.transform.position);

        var again = Robots.Route(new Vector3(0, 5, 5), 0.5f);
        // RouteMoveInfo restarts the same bird on a new route. end is expected to turn false right
        // after Action and true again on arrival at (0, 5, 5).
        var info = Scenes.Child("routeInfo", null).AddComponent<RouteMoveInfo>();
        info.obj = bird;
        info.fr = again;
        info.Action();
        Assert.False(bird.end);
        Assert.True(RunUntil(() => bird.end, 2));
        Assert.Equal(again.transform.position, bird.transform.position);
    }

    [Fact]
    public void MotionsWalkCharactersToAPointAndPlayTheState()
    {
        var actor = Places.Monster(new Vector3(5, 0, 0));
        Object.DestroyImmediate(actor);
        actor.gameObject.SetActive(true);
        var motion = Scenes.Child("motion", null).AddComponent<MotionInfo>();
        motion.target = actor.gameObject;
        motion.newPos = Scenes.Child("spot", null, new Vector3(5, 0, 5)).transform;
        motion.lookAtTr = Scenes.Child("balcony", null, new Vector3(0, 6, 5)).transform;
        // runSpeed 1 with the spot 5 units away along z. The check allows up to 10 seconds for the
        // Wave state and 1.2 units of distance.
        motion.runSpeed = 1;
        motion.play_anim = "Wave";
        motion.PlayMotion();
        Assert.True(RunUntil(() => actor.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Wave"), 10));
        Assert.InRange(Vector3.Distance(actor.transform.position, motion.newPos.position), 0, 1.2f);
        // The motion is expected to take control from the monster's AI. Although the look target
        // is 6 units up, it should turn the monster only about the vertical axis: forward stays
        // unit length with y 0.
        Assert.False(actor.GetComponent<NoNavMeshAgentAiCharacterControl>().control);
        Assert.Equal(1, actor.transform.forward.magnitude, 3); // turned about its upright axis only
        Assert.Equal(0, actor.transform.forward.y, 3);

        // Moves the girl to (-4, 2, 0) with girlNpcIgnore set. Her ignore flag should be set and
        // the pray state played, and she should still be within 1.2 units of the spot 2 seconds
        // later.
        var girlMotion = Scenes.Child("girlMotion", null).AddComponent<MotionInfo>();
        girlMotion.target = Girl.gameObject;
        girlMotion.newPos = Scenes.Child("girlSpot", null, new Vector3(-4, 2, 0)).transform;
        girlMotion.girlNpcIgnore = true;
        girlMotion.lookAtTr = ThePlayer.transform;
        girlMotion.play_anim = "pray";
        girlMotion.PlayMotion();
        Assert.True(RunUntil(() => Girl.ignore, 5));
        Assert.True(Girl.anim.GetCurrentAnimatorStateInfo(0).IsName("pray"));
        Run(2);
        Assert.InRange(Vector3.Distance(Girl.transform.position, girlMotion.newPos.position), 0, 1.2f); // told to stay
    }

    [Fact]
    public void EventsStartTheirCameraTakeStaminaAndHideThePrompt()
    {
        var cam = Cam("eventCam", new Vector3(5, 3, 5), 0.3f);
        // The event box stands in the player's path, and walking into it deactivates it.
        var next = Places.Box("event", new Vector3(0, 1, 2), new Vector3(2, 2, 1)).AddComponent<NextEvent>();
        next.needConsumeStamina = true;
        next.startCamera = cam;
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => !next.gameObject.activeSelf, 2));
        Input.SetAxis("Vertical", 0);
        Run(0.05f);
        // With needConsumeStamina set, stamina is expected between 19 and 25 afterward. The camera
        // should be cinematic and the action prompt hidden.
        Assert.InRange(ThePlayer.current_stamina, 19, 25);
        Assert.True(Hud.cam.GetComponent<SmoothFollow>().isCinematic);
        Assert.False(Hud.action_ui.activeSelf);
        Run(1);

        // Placed on the player with needButton set, the event shows "?" as the prompt. The tap of
        // Fire1, not contact alone, deactivates it.
        var asked = Places.Box("button event", ThePlayer.transform.position + Vector3.up, new Vector3(2, 2, 2)).AddComponent<NextEvent>();
        asked.needButton = true;
        Run(0.1f);
        Assert.Equal("?", Hud.action_ui.GetComponent<TextMesh>().text);
        TapBetweenSteps("Fire1");
        Assert.False(asked.gameObject.activeSelf);

        var damage = Scenes.Child("damageEvent", null).AddComponent<DamageEvent>();
        damage.durability = 20;
        damage.startCamera = Cam("damageCam", new Vector3(5, 3, 5), 0.3f);
        // Durability 20 takes two hits of 10. The object is still active with 10 left and inactive
        // at 0.
        damage.DeductPoints(Places.Hit(10));
        Assert.True(damage.gameObject.activeSelf);
        damage.DeductPoints(Places.Hit(10));
        Assert.False(damage.gameObject.activeSelf);

        var robot = Robots.Robot<BallRobot2>(new Vector3(0, 4, 14), Vector3.zero);
        robot.loopFlyRoute = Robots.Route(new Vector3(0, 4, 14));
        robot.captureLight = Robots.Light(robot.gameObject);
        robot.gameObject.SetActive(true);
        // A hit on the InteractHitPoint whose interactOjbect is the robot is expected to put the
        // robot in the stop state.
        var point = Scenes.Child("hitPoint", null).AddComponent<InteractHitPoint>();
        point.interactOjbect = robot.gameObject;
        point.DeductPoints(Places.Hit(1));
        Assert.Equal(BallRobot2.RobotState.stop, robot.robotState);
    }

    [Fact]
    public void DialogueVoicesEachCharacterAndSubtitlesFade()
    {
        var dialogue = Scenes.Child("dialogue", null).AddComponent<Dialogue>();
        dialogue.Kor_text = "ab";
        dialogue.dialouge_voice = Dialogue.voice.robot;
        dialogue.StartDialogue();
        // Each character picks a robot voice clip by its char code modulo 4. 'a' is 97 and 97 % 4
        // = 1; 'b' is 98 and 98 % 4 = 2, a clip expected to be playing 0.2 seconds later.
        Assert.True(Hud.dialogue_robot['a' % 4].isPlaying);
        Run(0.2f);
        Assert.True(Hud.dialogue_robot['b' % 4].isPlaying);

        var sub = Scenes.Asleep("subtitle").AddComponent<SubText>();
        // The Text starts fully transparent, so the alpha checks show the subtitle fading in and
        // back out.
        sub.gameObject.AddComponent<Text>().color = new Color(1, 1, 1, 0);
        sub.gameObject.SetActive(true);
        Run(0.05f);
        // After dialogueOn, alpha is expected near 1 at 2.1 seconds and near 0 by 5.2 seconds.
        // titleOn then replaces the text with a fixed line.
        sub.dialogueOn("Run!", 1);
        Assert.Equal("Run!", sub.GetComponent<Text>().text);
        Run(2.1f);
        Assert.InRange(sub.GetComponent<Text>().color.a, 0.9f, 1.01f);
        Run(3.1f);
        Assert.InRange(sub.GetComponent<Text>().color.a, -0.01f, 0.1f);
        sub.titleOn();
        Assert.Equal("You were Hunted.", sub.GetComponent<Text>().text);
    }
}
