/*
 * These tests cover the world objects: a dropped body, ladders, climbing walls, warps, a time
 * portal and moving platforms. Each test builds the object from boxes and child markers. It
 * usually walks the player into the object by holding Vertical at 1, then waits until the player's
 * Rigidbody turns kinematic as a sign that the object has taken over. The constructor starts a new
 * game and runs half a second before each test.
 */
using UnityEngine;
using Xunit;

// Jobs W: world, cinematics, ambience.
public class WorldTests : Game
{
    public WorldTests() { StartNewGame(); Run(0.5f); }

    [Fact]
    public void ADroppedBodyLandsAndStaysOnTheGround()
    {
        // The map's aircraft is dropped from y 4; it should settle at 0.25 within 1.5 seconds and,
        // a second later, still be there with zero vertical velocity.
        var aircraft = CurrentMap.instance_aircraft;
        aircraft.transform.position = new Vector3(5, 4, 5);
        aircraft.SetActive(true);
        Run(1.5f);
        Assert.Equal(0.25f, aircraft.transform.position.y, 2);
        Run(1);
        Assert.Equal(0.25f, aircraft.transform.position.y, 2);
        Assert.Equal(0f, aircraft.GetComponent<Rigidbody>().velocity.y);
    }

    // A ladder 3 m ahead that the player walks onto.
    static Ladder OnALadder(float bottom)
    {
        // The box is 6 tall around y 3, so it spans y 0 to 6; bottom sets the height of the down
        // marker relative to the ladder.
        var ladder = Places.Box("ladder", new Vector3(0, 3, 3), new Vector3(1, 6, 1)).AddComponent<Ladder>();
        ladder.downTr = Scenes.Child("down", ladder.transform, new Vector3(0, bottom, -0.6f)).transform;
        ladder.upTr = Scenes.Child("up", ladder.transform, new Vector3(0, 3.2f, 1)).transform;
        ladder.upTr2 = Scenes.Child("up2", ladder.transform, new Vector3(0, 2, -0.6f)).transform;
        // The axis stays at 1 after this helper returns, so callers that want to descend must set
        // it themselves.
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => ThePlayer.GetComponent<Rigidbody>().isKinematic, 3));
        return ladder;
    }

    [Fact]
    public void LadderClimbsUpToTheTopAndStandsUp()
    {
        var ladder = OnALadder(-3);
        var body = ThePlayer.GetComponent<Rigidbody>();
        Assert.True(ThePlayer.m_Animator.GetBool("climb"));
        // Exact equality: grabbing the ladder snaps the player onto its down marker.
        Assert.Equal(ladder.downTr.position, ThePlayer.transform.position);
        // The Climb animator state is forced directly instead of waiting for a transition.
        ThePlayer.m_Animator.Play("Climb");
        Run(2);
        Assert.InRange(ThePlayer.transform.position.y, 1.5f, 5f);
        // Reaching the top releases the Rigidbody within 4 seconds, plays StandUp2 and leaves the
        // player at the up marker's z to one decimal.
        Assert.True(RunUntil(() => !body.isKinematic, 4));
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("StandUp2"));
        Assert.Equal(ladder.upTr.position.z, ThePlayer.transform.position.z, 1);
    }

    [Fact]
    public void LadderGoesDownToTheBottomAndJumpLetsGo()
    {
        OnALadder(-2.5f);
        var body = ThePlayer.GetComponent<Rigidbody>();
        ThePlayer.m_Animator.Play("Climb");
        Run(1);
        // Reversing the axis climbs down, and at the bottom the player is released between y 0 and
        // 0.6 with climb cleared.
        Input.SetAxis("Vertical", -1);
        Assert.True(RunUntil(() => !body.isKinematic, 3)); // the bottom lets go
        Assert.InRange(ThePlayer.transform.position.y, 0, 0.6f);
        Assert.False(ThePlayer.m_Animator.GetBool("climb"));

        // Kinematic is forced back on so the check shows that Jump alone releases the player.
        body.isKinematic = true;
        Input.SetAxis("Vertical", 0);
        Press("Jump");
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void ClimbingWallHoldsMovesUpAndLetsGo()
    {
        var wall = Places.Box("wall", new Vector3(0, 1, 3), new Vector3(1, 2, 1)).AddComponent<ClimbingWall>();
        var top = Places.Box("wall top", new Vector3(0, 4, 3), new Vector3(1, 2, 1)).AddComponent<ClimbingWall>();
        var ledge = Scenes.Child("ledge", null, new Vector3(0, 6, 4));
        // The walls form a chain: wall leads up to top, and top leads up to the ledge and back
        // down to wall.
        wall.Up_object = top.gameObject;
        wall.rotTarget = Scenes.Child("rot", null, new Vector3(0, 1, 5)); // the player turns to face it
        top.Up_object = ledge;
        top.Down_object = wall.gameObject;
        top.rotTarget = wall.rotTarget;
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => ThePlayer.GetComponent<Rigidbody>().isKinematic, 3));
        Assert.True(ThePlayer.m_Animator.GetBool("hang"));
        // While the player hangs, the follow camera is expected to have noDelay set.
        Assert.True(Hud.cam.GetComponent<SmoothFollow>().noDelay);
        // Each step up must land exactly on the next object's position within 1.5 seconds.
        Assert.True(RunUntil(() => ThePlayer.transform.position == top.transform.position, 1.5f));
        Assert.True(RunUntil(() => ThePlayer.transform.position == ledge.transform.position, 1.5f));
        Assert.False(ThePlayer.GetComponent<Rigidbody>().isKinematic);
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("StandUp2"));
    }

    [Fact]
    public void ClimbingWallFire2LetsGo()
    {
        var wall = Places.Box("wall", new Vector3(0, 1, 3), new Vector3(1, 2, 1)).AddComponent<ClimbingWall>();
        wall.rotTarget = Scenes.Child("rot", null, new Vector3(0, 1, 5));
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => ThePlayer.GetComponent<Rigidbody>().isKinematic, 3));
        Input.SetAxis("Vertical", 0);
        Run(1);
        // Fire2 while hanging should drop the player and switch the ragdoll on.
        Press("Fire2");
        Assert.False(ThePlayer.GetComponent<Rigidbody>().isKinematic);
        Assert.False(ThePlayer.m_Animator.GetBool("hang"));
        Assert.True(ThePlayer.GetComponent<RagDollManager>().on);
    }

    [Fact]
    public void WarpMovesThePlayerAndAHeldGirl()
    {
        var warp = Places.Box("warp", new Vector3(0, 1, 2.5f), new Vector3(1, 2, 1)).AddComponent<Warp>();
        warp.move_pos = Scenes.Child("target", null, new Vector3(20, 0, 20)).transform;
        Girl.isHold = true;
        Input.SetAxis("Vertical", 1);
        // The target is 20 units along x, so passing x 10 means the warp happened.
        Assert.True(RunUntil(() => ThePlayer.transform.position.x > 10, 3));
        Assert.InRange(Vector3.Distance(ThePlayer.transform.position, warp.move_pos.position), 0, 0.1f);
        // A held girl travels too and lands at x 20 to the nearest unit; the action prompt is
        // hidden afterward.
        Assert.Equal(20, Girl.transform.position.x, 0);
        Assert.False(Hud.action_ui.activeSelf);
    }

    [Fact]
    public void WarpLeavesAGirlThatIsNotHeld()
    {
        var warp = Places.Box("warp", new Vector3(0, 1, 2.5f), new Vector3(1, 2, 1)).AddComponent<Warp>();
        warp.move_pos = Scenes.Child("target", null, new Vector3(20, 0, 20)).transform;
        Input.SetAxis("Vertical", 1);
        Assert.True(RunUntil(() => ThePlayer.transform.position.x > 10, 3));
        // Without holding, the girl stays near her start, within 3 units of x 0.
        Assert.InRange(Girl.transform.position.x, -3, 3);
    }

    [Fact]
    public void TimePortalMovesThePlayerWithAFadeAndSound()
    {
        var portal = Places.Box("portal", new Vector3(0, 1, 2.5f), new Vector3(1, 2, 1)).AddComponent<TimePortal>();
        portal.newTr = Scenes.Child("target", null, new Vector3(-20, 0, 10)).transform;
        Input.SetAxis("Vertical", 1);
        // The target lies at x -20, so passing -10 means the portal fired; the fade panel and
        // portal sound should both be active.
        Assert.True(RunUntil(() => ThePlayer.transform.position.x < -10, 3));
        Assert.InRange(Vector3.Distance(ThePlayer.transform.position, portal.newTr.position), 0, 0.1f);
        Assert.True(Hud.fade_panel.activeSelf);
        Assert.True(Hud.timePortalSound.isPlaying);
    }

    [Fact]
    public void PlatformsMoveBetweenTheirPointsCarryARiderAndReset()
    {
        var platform = Scenes.Child("platform", null, new Vector3(0, 0, 0));
        var floor = Places.Box("floor", new Vector3(0, 0, 0), new Vector3(3, 0.2f, 3), false);
        floor.transform.SetParent(platform.transform, true);
        // The HoldCharacter box around the player's start should make the player a child of the
        // platform within 0.1 seconds.
        var hold = Places.Box("hold", new Vector3(0, 1, 0), new Vector3(2, 2, 2)).AddComponent<HoldCharacter>();
        hold.transform.SetParent(platform.transform, true);
        var mover = Scenes.Child("mover", null).AddComponent<MovingPlatforms>();
        mover.movingPlatform = platform.transform;
        mover.pos1 = Scenes.Child("pos1", null, new Vector3(10, 0, 0)).transform;
        mover.smooth = 2;
        Run(0.1f);
        Assert.True(ThePlayer.transform.parent == platform.transform);
        // Each Interact sends the platform to the other end: first toward pos1 at x 10, then back
        // toward x 0, with the parented player carried along.
        mover.Interact();
        Run(3);
        Assert.InRange(platform.transform.position.x, 9, 10);
        Assert.InRange(ThePlayer.transform.position.x, 8, 11);
        mover.Interact();
        Run(3);
        Assert.InRange(platform.transform.position.x, 0, 1);
        mover.Interact();
        Run(0.5f);
        // After a third Interact starts a move, ResetObj returns the platform to the origin and
        // its state to moveToPos1.
        mover.ResetObj();
        Assert.Equal(Vector3.zero, platform.transform.position);
        Assert.Equal(MovingPlatforms.state.moveToPos1, mover.currentState);
    }
}
