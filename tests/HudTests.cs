/*
 * Checks the in-game HUD and camera after a new game: map start, death and retry, pause, stamina
 * and item browsing, text and panel effects, slow motion, and the cinematic, gun and play cameras.
 * It also checks that effects remove themselves. Tests call the UI component on the player UI
 * directly, then advance simulated time by fixed amounts. They assert on panel activity, image
 * alpha, texts, the time scale and the HUD camera's SmoothFollow.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs H1-H5: map start, game over, pause, HUD, screen effects.
public class HudTests : Game
{
    public HudTests() { StartNewGame(); Run(0.5f); }

    /// <summary>
    /// Gives the tests the SmoothFollow on the HUD camera, for its followed transforms and flags.
    /// </summary>
    static SmoothFollow Cam { get { return Hud.cam.GetComponent<SmoothFollow>(); } }

    [Fact]
    public void MapStartHandsThePlayerTheControlAndTheHud()
    {
        Assert.False(Hud.loading_ui.activeSelf || Hud.loading_ui2.activeSelf || Hud.fade_panel.activeSelf);
        Assert.True(Hud.cam.activeSelf && Hud.cam.GetComponent<Camera>().enabled);
        Assert.True(Cam.Player == ThePlayer.transform && Cam.target == ThePlayer.transform);
        Assert.True(Hud.player == ThePlayer);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Assert.True(Hud.gameObject.activeSelf);
        Assert.False(Scenes.manager.player_encampmentUi.activeSelf);
        Assert.False(Hud.hunted_panel.activeSelf || Hud.capture_panel.activeSelf || Hud.action_ui.activeSelf);
        Assert.Equal(0, ManagerClass.Instance.currentGameInfo.save_m_scenes_index);
        Assert.InRange(Vector3.Distance(Hud.cam.transform.position, ThePlayer.transform.position), 3, 7); // behind and above
        Run(0.6f);
        ManagerClass.Instance.currentGameInfo.ReTryGame(); // prepared a second after the start
        Run(0.1f);
        // The retry is expected to reload the same map, Map0, with no errors logged by the engine.
        Assert.Equal("Map0", Scene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DeathFadesOutAndRetriesTheMap()
    {
        // Map3 is loaded and given 1.5 seconds before the player is marked dead. Half a second
        // later the fade panel's alpha is above 0.2.
        ManagerClass.Instance.currentGameInfo.LoadScene(3);
        Run(1.5f);
        ThePlayer.IsDead = true;
        Run(0.5f);
        Assert.True(Hud.fade_panel.activeSelf);
        Assert.True(Hud.fade_panel.GetComponent<Image>().color.a > 0.2f);
        // The old player is kept so that, after the reload, Assert.False can show it was destroyed
        // while the new ThePlayer is alive.
        var before = ThePlayer;
        Run(1.6f);
        // At 1.6 seconds the reload may still be loading or already in Map3. 0.1 seconds later it
        // must be Map3 with loading hidden.
        Assert.True(Hud.loading_ui.activeSelf || Scene == "Map3");
        Run(0.1f);
        Assert.Equal("Map3", Scene);
        Assert.False(before);
        Assert.False(ThePlayer.IsDead);
        Assert.False(Hud.loading_ui.activeSelf);
    }

    [Fact]
    public void PauseOpensStopsTimeAndCloses()
    {
        // Cancel opens the pause panel and sets the time scale to 0. A second Cancel closes the
        // panel and restores the scale to 1.
        Press("Cancel");
        Assert.True(Hud.pause_panel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Hud.pause_panel.GetComponent<PauseMenu>().ControlGuide();
        Assert.True(Hud.pause_panel.GetComponent<PauseMenu>().control_guide.activeSelf);
        Run(0.5f);
        Press("Cancel");
        Assert.False(Hud.pause_panel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheHudShowsStaminaAndBrowsesAndUsesItems()
    {
        var sprites = new[] { new Sprite(), new Sprite() };
        // Two items, apple and bread, are added to the user, each with count 3 and its own sprite.
        // setPlayer then refreshes the HUD.
        foreach (var (name, i) in new[] { ("apple", 0), ("bread", 1) })
        {
            var item = Scenes.Asleep(name).AddComponent<SubItem>();
            item.name = name;
            item.image = sprites[i];
            item.count = 3;
            item.gameObject.SetActive(true);
            ManagerClass.Instance.GetComponent<User>().addItem(item);
        }
        Hud.setPlayer();
        ThePlayer.current_stamina = 40;
        Run(0.05f);
        // A stamina of 40 is expected to show as 0.4 on the slider, to two decimals.
        Assert.Equal(0.4f, Hud.stamina_bar.GetComponent<Slider>().value, 2);
        var text = Hud.ItemView.GetComponentInChildren<Text>();
        Assert.Equal("apple 3", text.text);
        // itemViewNext moves by the given step through the two-item list and stops at both ends.
        Hud.itemViewNext(1);
        Assert.Equal("bread 3", text.text);
        Assert.Same(sprites[1], Hud.ItemView.GetComponentInChildren<Image>().sprite);
        Hud.itemViewNext(1); // past the end: stays
        Assert.Equal("bread 3", text.text);
        Hud.itemViewNext(-1);
        Hud.itemViewNext(-1); // past the start: stays
        Assert.Equal("apple 3", text.text);
        // The player is put in Grounded and hurt to 50 hp, then uses the apple. Its count drops
        // from 3 to 2 and hp returns to 100.
        ThePlayer.m_Animator.Play("Grounded");
        ThePlayer.current_hp = 50;
        Hud.ItemUse();
        Run(0.05f);
        Assert.Equal("apple 2", text.text);
        Assert.Equal(100, ThePlayer.current_hp);
    }

    [Fact]
    public void TextEffectsAppearAnimateAndGo()
    {
        // The map name is read mid-animation. At 0.5 seconds it shows "ve", the last two of Cave's
        // four letters, at 1 second it shows all four, and by 2.1 seconds it is destroyed.
        Hud.uiMapNameEffect("Cave");
        Run(0.5f);
        var mapName = GameObject.Find("mapName(Clone)").GetComponent<Text>();
        Assert.Equal("ve", mapName.text);
        Run(0.5f);
        Assert.Equal("Cave", mapName.text);
        Run(1.1f);
        Assert.False(mapName);

        Hud.uiPickItemEffect("key");
        Run(0.2f);
        Assert.Equal("Take key", GameObject.Find("pickItem(Clone)").GetComponent<Text>().text);
        Hud.FadeInEffect(Color.black, 0.1f, 0); // a fade leaves the other effects running
        Hud.CreateDamageTextEffect(12, ThePlayer.transform.position);
        Hud.CreateStateText("Noise", ThePlayer.transform.position);
        Run(0.1f);
        var texts = Object.FindObjectsOfType<Text>().Select(t => t.text).ToList();
        Assert.Contains("12", texts);
        Assert.Contains("Noise", texts);
        // 1.5 seconds later the damage text and the pick-item text are both gone.
        Run(1.5f);
        Assert.Null(GameObject.Find("DamageText(Clone)"));
        Assert.Null(GameObject.Find("pickItem(Clone)"));
    }

    [Fact]
    public void PanelsFadeInAndOut()
    {
        // All three panels run together. At 1.7 seconds each is active with alpha between 0.85 and
        // 0.95, and 2 seconds later all are hidden.
        Hud.uiHuntedEffect();
        Hud.uiCaptureEffect();
        Hud.uiFindMonster();
        Run(1.7f);
        foreach (var panel in new[] { Hud.hunted_panel, Hud.capture_panel, Hud.FindMonster_panel })
        {
            Assert.True(panel.activeSelf);
            Assert.InRange(panel.GetComponent<Image>().color.a, 0.85f, 0.95f);
        }
        Run(2);
        Assert.False(Hud.hunted_panel.activeSelf || Hud.capture_panel.activeSelf || Hud.FindMonster_panel.activeSelf);

        // A 0.5 second fade-out reaches alpha 1 by 0.6 seconds. The following fade-in with 0.5 and
        // 0.1 then hides the panel within 0.8 seconds.
        Hud.FadeOutEffect(Color.black, 0.5f, 0);
        Run(0.6f);
        Assert.Equal(1, Hud.fade_panel.GetComponent<Image>().color.a, 1);
        Hud.FadeInEffect(Color.black, 0.5f, 0.1f);
        Run(0.8f);
        Assert.False(Hud.fade_panel.activeSelf);
    }

    [Fact]
    public void SlowMotionSetsAndRestoresTheTimeScale()
    {
        // SlowMotion(2) sets the scale to 0.05 at once. The scale still holds at 3.9 seconds and
        // is back to 1 by 4.1 seconds.
        Hud.SlowMotion(2);
        Assert.Equal(0.05f, Time.timeScale);
        Run(3.9f);
        Assert.Equal(0.05f, Time.timeScale);
        Run(0.2f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CinematicModeAndTheGunCameraTakeTheCamera()
    {
        var point = Scenes.Child("camPoint", null, new Vector3(10, 5, 10)).transform;
        // Cinematic mode on camPoint places the camera on it, hides the stamina bar and disables
        // control. Turning it off with the player's transforms gives control back.
        Hud.CinematicMode(true, point, point, Girl.transform, 2);
        Assert.True(Cam.isCinematic);
        Assert.Equal(point.position, Hud.cam.transform.position);
        Assert.False(Hud.stamina_bar.activeSelf);
        Assert.False(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);
        Run(0.5f);
        Assert.Equal(point.position, Hud.cam.transform.position); // exactly on its point
        Hud.CinematicMode(false, null, ThePlayer.transform, ThePlayer.transform, 0);
        Assert.True(ThePlayer.GetComponent<ThirdPersonUserControl>().actionEnable);

        // A gun camera point 1.8 up and 1 forward of the player. GunCamOn puts the camera on it
        // and shows the front sight; turning it off clears gunCam and the sight.
        var gun = Scenes.Child("gunCamTr", ThePlayer.transform, new Vector3(0.5f, 1.8f, 1)).transform;
        Hud.GunCamOn(true, gun);
        Run(0.05f);
        Assert.True(Hud.frontSight.activeSelf);
        Assert.Equal(gun.position, Hud.cam.transform.position);
        Hud.GunCamOn(false, null);
        Assert.False(Cam.gunCam);
        Assert.False(Hud.frontSight.activeSelf);
    }

    /// <summary>
    /// Each play camera keeps its camera position 4 up and 4 back along z, and looks at its own
    /// transform.
    /// </summary>
    static PlayCam PlayCamAt(Vector3 at)
    {
        var cam = Scenes.Child("playCam", null, at).AddComponent<PlayCam>();
        cam.camPos = Scenes.Child("camPos", cam.transform, new Vector3(0, 4, -4)).transform;
        cam.camTarget = cam.transform;
        return cam;
    }

    [Fact]
    public void PlayCamerasTakeTheNearestPointOnceTheCameraHasArrived()
    {
        var near = PlayCamAt(new Vector3(0, 0, 2));
        var far = PlayCamAt(new Vector3(0, 0, 30));
        CurrentMap.playCamList = new[] { near, far };
        CurrentMap.onPlayCam = true;
        CurrentMap.CallGirlNpcCam(); // before any play camera is chosen: a second on her, then back
        // At 1.1 seconds onPlayCam is still set. 0.1 seconds later the camera sits on near's
        // camPos.
        Run(1.1f);
        Assert.True(CurrentMap.onPlayCam);
        Run(0.1f);
        Assert.InRange(Vector3.Distance(near.camPos.position, Hud.cam.transform.position), 0, 0.01f); // set there at once
        Assert.True(Cam.Player == near.camPos && Cam.target == near.camTarget);
        // Moving the player to z 29, one unit from far, switches the camera to far's camPos. The
        // camera travels with positive acceleration until it arrives and acceleration returns to
        // 0.
        ThePlayer.transform.position = new Vector3(0, 0, 29);
        Run(0.1f);
        Assert.True(Cam.Player == far.camPos);
        Assert.True(Cam.acceleration > 0); // on its way at the play camera's speed
        Run(5);
        Assert.Equal(0, Cam.acceleration);
        Assert.InRange(Vector3.Distance(far.camPos.position, Hud.cam.transform.position), 0, 0.01f);
    }

    [Fact]
    public void EffectsAreCreatedAndRemoveThemselves()
    {
        // Eight effects are created on the player, and after 0.1 seconds each clone exists, the
        // burn effect as the player's child. By 1.6 seconds the burn effect and the 0.5 second
        // invincibility effect are gone.
        Hud.CreateBurnEffect(ThePlayer.gameObject);
        Hud.CreatePoisonEffect(ThePlayer.gameObject);
        Hud.CreateNetEffect(ThePlayer.gameObject);
        Hud.CreateParryEffect(ThePlayer.gameObject);
        Hud.CreateDamageEffect2(ThePlayer.gameObject);
        Hud.CreateTimeMachineEffect(ThePlayer.gameObject);
        Hud.CreateSmoke(ThePlayer.gameObject);
        Hud.CreateInvincibilityEffect(ThePlayer.gameObject, 0.5f);
        Run(0.1f);
        foreach (var name in new[] { "BurnEffect", "PoisonEffect", "NetEffect", "parryEffect", "damageEffect2", "timeEffect", "smokeEffect", "invincibilityEffect" })
            Assert.NotNull(GameObject.Find(name + "(Clone)"));
        Assert.True(GameObject.Find("BurnEffect(Clone)").transform.parent == ThePlayer.transform);
        Run(1.5f);
        Assert.Null(GameObject.Find("BurnEffect(Clone)"));
        Assert.Null(GameObject.Find("invincibilityEffect(Clone)"));
    }
}
