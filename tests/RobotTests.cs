/*
 * These tests exercise the robot enemies through the Game base class. Each test builds a robot
 * with the Robots and Scenes helpers and sets the references its behaviour reads. It then
 * activates the robot, advances simulated time with Run or RunUntil, and asserts on the robot's
 * state, the girl and the player. The capture robots (BallRobot2, BallRobot5) shine a light on the
 * girl, the attack robots (BallRobot3, BallRobot4) shoot at or grab the player, and BallRobot6's
 * behaviour depends on the girl's mp.
 */
using UnityEngine;
using Xunit;

// Jobs C8, C9: capture robots and attack robots.
public class RobotTests : Game
{
    /// <summary>
    /// xUnit creates a new instance for each fact, so every test starts from its own new game after
    /// half a second of settling.
    /// </summary>
    public RobotTests() { StartNewGame(); Run(0.5f); }

    BallRobot2 CaptureRobot()
    {
        // The girl's transform, MovePosition and save_pos all get the same point, eight units in
        // front of where the robot is placed; her position is also the robot's second argument.
        Girl.transform.position = Girl.MovePosition = Girl.save_pos = new Vector3(0, 3, 6);
        var robot = Robots.Robot<BallRobot2>(new Vector3(0, 4, 14), Girl.transform.position);
        // At 30 hp, three hits of 10 reach exactly zero: 30, 20, 10, 0.
        robot.max_hp = robot.current_hp = 30;
        robot.loopFlyRoute = Robots.Route(new Vector3(0, 4, 14));
        robot.captureLight = Robots.Light(robot.gameObject);
        robot.eye = Scenes.Child("eye", robot.transform);
        robot.dropItemPrefab = Scenes.ItemDrop("gear");
        robot.robotState = BallRobot2.RobotState.trace;
        // Activation comes last so the robot's components start with every reference already
        // assigned.
        robot.gameObject.SetActive(true);
        return robot;
    }

    [Fact]
    public void TheCaptureLightDrawsTheGirlAndTiresAPlayerHoldingHer()
    {
        var robot = CaptureRobot();
        // RunUntil allows at most 3 seconds of simulated time for the light to catch the girl.
        Assert.True(RunUntil(() => Girl.isLight, 3));
        Assert.True(robot.captureLight.gameObject.activeSelf);
        Assert.True(Girl.captureLight == robot.captureLight);
        Run(3);
        // After 3 more seconds the light should have pulled her to within 1.5 units of its hold
        // point.
        Assert.InRange(Vector3.Distance(Girl.transform.position, robot.captureLight.holdPoint.position), 0, 1.5f);
        // The player is placed just below and in front of the girl, and holding her should cut
        // stamina below 97 within 0.3 seconds.
        ThePlayer.transform.position = new Vector3(0, 0, 5);
        Girl.isHold = true;
        Run(0.3f);
        Assert.True(ThePlayer.current_stamina < 97); // drains faster than rest recovers
    }

    [Fact]
    public void AHitStopsTheRobotBlinkingAndItDiesAtZero()
    {
        var robot = CaptureRobot();
        Assert.True(RunUntil(() => Girl.isLight, 3));
        // The same 10-point hit is reused: the first takes hp from 30 to 20 and should put the
        // robot in stop, and the next two bring it to zero.
        var w = Places.Hit(10);
        robot.DeductPoints(w);
        Run(0.6f);
        Assert.Equal(BallRobot2.RobotState.stop, robot.robotState);
        Assert.False(robot.captureLight.gameObject.activeSelf);
        Assert.False(Girl.isLight); // the light let go
        Assert.False(robot.eye.activeSelf);
        robot.InteractHit(); // while stopped: nothing more
        robot.DeductPoints(w);
        robot.DeductPoints(w);
        Run(0.1f);
        // At zero hp the robot should carry a child named BallRobot2drop_item and a non-kinematic
        // Rigidbody, so it falls from y 4 to below 3 within a second.
        Assert.NotNull(robot.transform.Find("BallRobot2drop_item"));
        Assert.False(robot.GetComponent<Rigidbody>().isKinematic);
        Run(1);
        Assert.True(robot.transform.position.y < 3);
    }

    /// <summary>
    /// Builds a BallRobot5 whose RouteMove has end set, linked through chainRobot to the robot that
    /// should take over the girl.
    /// </summary>
    BallRobot5 ChainedRobot(Vector3 position, BallRobot5 chain)
    {
        var robot = Robots.Robot<BallRobot5>(position, Girl.transform.position);
        robot.captureLight = Robots.Light(robot.gameObject);
        robot.eye = Scenes.Child("eye", robot.transform);
        robot.gameObject.AddComponent<RouteMove>().end = true;
        robot.chainRobot = chain;
        robot.gameObject.SetActive(true);
        return robot;
    }

    [Fact]
    public void WhenARobotIsStoppedItsChainRobotKeepsTheGirl()
    {
        Girl.transform.position = Girl.MovePosition = Girl.save_pos = new Vector3(0, 3, 6);
        // The second robot is built first so the first can reference it, then switched off; the
        // test expects it to hold the girl once the first is stopped.
        var second = ChainedRobot(new Vector3(12, 4, 6), null);
        second.gameObject.SetActive(false);
        var first = ChainedRobot(new Vector3(0, 4, 14), second);
        Assert.True(RunUntil(() => Girl.isLight, 3));
        Assert.True(Hud.captureLightSound.isPlaying);
        // For BallRobot5, InteractHit alone is expected to reach the stop state within a second.
        first.InteractHit();
        Run(1);
        Assert.Equal(BallRobot5.RobotState.stop, first.robotState);
        // Exact equality: the girl's movement target is the second robot's hold point.
        Assert.Equal(second.captureLight.holdPoint.position, Girl.MovePosition);
        Assert.True(Girl.isLight);
    }

    [Fact]
    public void TheAttackRobotFiresNearThePlayerRunsWhenHitAndCarriesThePlayer()
    {
        var robot = Robots.Robot<BallRobot3>(new Vector3(0, 2, 8), Vector3.zero);
        robot.max_hp = robot.current_hp = 50;
        robot.player = ThePlayer;
        robot.fly_speed = 3;
        robot.turn_speed = 1;
        robot.attack_delay_time = 1;
        robot.loopFlyRoute = Robots.Route(new Vector3(0, 2, 6));
        robot.cockpit = Scenes.Child("cockpit", robot.transform, new Vector3(0, -1, 0)).transform;
        var gun = Scenes.Child("autoLauncher", robot.transform).AddComponent<AutoLauncher>();
        gun.transform.localRotation = Quaternion.Euler(0, 180, 0); // the robot turns its back to its target
        gun.bullet = Scenes.BulletPrefab();
        gun.bullet.Vx = 10;
        // Setting the launcher's player to the robot makes its bullets record the robot as
        // shooter, as the asserts on shot_player and w.player check.
        gun.player = robot.gameObject;
        // The launcher starts off; the robot should switch it on near the player within 4 seconds
        // and off again when it runs away.
        gun.gameObject.SetActive(false);
        robot.autoLauncher = gun;
        robot.gameObject.SetActive(true);
        Assert.True(RunUntil(() => gun.gameObject.activeSelf, 4));
        Assert.True(RunUntil(() => Object.FindObjectOfType<Bullet>() != null, 0.1f));
        Assert.Equal(robot.gameObject, Object.FindObjectOfType<Bullet>().shot_player);
        Assert.Equal(robot.gameObject, Object.FindObjectOfType<Bullet>().w.player);
        Assert.True(RunUntil(() => robot.robotState == BallRobot3.RobotState.runaway, 2));
        Assert.False(gun.gameObject.activeSelf);

        var w = Places.Hit(10);
        // The state is forced to trace first so the assert shows the hit itself switches it to
        // runaway; hp goes from 50 to 40.
        robot.robotState = BallRobot3.RobotState.trace;
        robot.DeductPoints(w);
        Assert.Equal(BallRobot3.RobotState.runaway, robot.robotState);
        Assert.Equal(40, robot.current_hp);

        // Holding Fire3 at the cockpit should hang the player, disable control and keep them
        // within 0.3 units; releasing it undoes both within 0.1 seconds.
        ThePlayer.transform.position = robot.cockpit.position;
        Input.SetButton("Fire3", true);
        Run(0.5f);
        Assert.True(robot.playerHang);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Assert.InRange(Vector3.Distance(robot.cockpit.position, ThePlayer.transform.position), 0, 0.3f);
        Input.SetButton("Fire3", false);
        Run(0.1f);
        Assert.False(robot.playerHang);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
    }

    [Fact]
    public void TheGrabbingRobotHoldsThePlayerUntilAStruggleFreesThem()
    {
        var robot = Robots.Robot<BallRobot4>(new Vector3(0, 3, 8), Vector3.zero);
        robot.max_hp = robot.current_hp = 50;
        robot.player = ThePlayer;
        robot.fly_speed = 3;
        robot.turn_speed = 1;
        robot.loopFlyRoute = Robots.Route(new Vector3(0, 3, 6));
        robot.capturePoint = Scenes.Child("capturePoint", robot.transform, new Vector3(0, -1.5f, 0)).transform;
        robot.gameObject.SetActive(true);
        Assert.True(RunUntil(() => robot.robotState == BallRobot4.RobotState.playerCapture, 4));
        Assert.True(ThePlayer.GetComponent<RagDollManager>().on);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Run(0.5f);
        // Exact equality: the held player sits on the capture point, 1.5 units below the robot.
        Assert.Equal(robot.capturePoint.position, ThePlayer.transform.position);
        robot.DeductPoints(Places.Hit(10)); // a hit makes it let go and run
        Assert.Equal(BallRobot4.RobotState.runaway, robot.robotState);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        // After running away the robot is expected to catch the player again within 8 seconds.
        Assert.True(RunUntil(() => robot.robotState == BallRobot4.RobotState.playerCapture, 8));
        // The bound of 200 presses keeps the test from looping forever if the struggle never frees
        // the player.
        for (int i = 0; i < 200 && robot.robotState == BallRobot4.RobotState.playerCapture; i++) Press("Fire1");
        Assert.Equal(BallRobot4.RobotState.runaway, robot.robotState);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Assert.False(ThePlayer.GetComponent<RagDollManager>().on);
    }

    BallRobot6 Dasher()
    {
        // The robot sits 20 units along z and is aimed 1.7 units above the player's position.
        var robot = Robots.Robot<BallRobot6>(new Vector3(0, 3, 20), ThePlayer.transform.position + Vector3.up * 1.7f);
        robot.captureLight = Robots.Light(robot.gameObject);
        robot.eye = Scenes.Child("eye", robot.transform);
        robot.gameObject.AddComponent<RouteMove>().end = true;
        robot.gameObject.SetActive(true);
        return robot;
    }

    [Fact]
    public void TheDashingRobotKillsWhileTheGirlHasMp()
    {
        // With 50 mp the robot should kill the player within 10 seconds, with its eye lit and the
        // creep sound playing.
        Girl.current_mp = 50;
        var robot = Dasher();
        Assert.True(RunUntil(() => ThePlayer.IsDead, 10));
        Assert.True(robot.eye.activeSelf);
        Assert.True(Hud.creepRobotSound.isPlaying);
    }

    [Fact]
    public void TheDashingRobotRestsWhileTheGirlHasNoMp()
    {
        // With 5 mp the robot should stay put for 4 seconds: eye off, z still 20 to one decimal,
        // player alive.
        Girl.current_mp = 5;
        var robot = Dasher();
        Run(4);
        Assert.False(ThePlayer.IsDead);
        Assert.False(robot.eye.activeSelf);
        Assert.Equal(20, robot.transform.position.z, 1);
    }
}
