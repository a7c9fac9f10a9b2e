/*
 * Checks that each effect and ambience component produces its visible result in a running game.
 * Every check builds its object, sets its fields, activates it and then lets game time pass before
 * asserting. The whole sequence runs in one test on one game, so objects and input from earlier
 * checks are still present for later ones. The last assertion requires Engine.Errors to be empty
 * after all of them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job W9: effects and ambience, each component's visible result.
public class AmbienceTests : Game
{
    /// <summary>
    /// Every test starts from a fresh game that has already run for half a second.
    /// </summary>
    public AmbienceTests() { StartNewGame(); Run(0.5f); }

    /// <summary>
    /// Puts a T on an object from Scenes.Asleep at the given place. Callers fill the component's
    /// fields first and only then call SetActive(true), so the component starts with those values.
    /// </summary>
    static T Make<T>(string name, Vector3 at = default(Vector3)) where T : Component
    {
        var go = Scenes.Asleep(name);
        go.transform.position = at;
        return go.AddComponent<T>();
    }

    [Fact]
    public void EffectsAndAmbienceDoWhatTheyShow()
    {
        // particles remove themselves after playing; flashes pulse and go
        var spark = Object.Instantiate(Scenes.Effect("spark", true));
        // With both destroy flags set, the spark's light must peak above 2 (of a maximum of 8)
        // within 0.1 s, and the whole object must be gone 1.2 s later.
        spark.GetComponent<MyParticle>().play_end_destory = true;
        spark.GetComponent<FlashEffect>().destory = true;
        spark.GetComponent<FlashEffect>().max_intensity = 8;
        Run(0.1f);
        Assert.True(spark.GetComponent<Light>().intensity > 2);
        Run(1.2f);
        // Unity's bool conversion is false for a destroyed object, so this assertion means the
        // spark removed itself.
        Assert.False(spark);

        // the camera shakes, then settles
        var cam = Hud.cam.transform;
        var shake = Make<CameraShakeEffector>("shake");
        shake.magnitude = 5; shake.roughness = 1; shake.fadeInTime = 0.2f; shake.fadeOutTime = 0.2f;
        // SmoothFollow is switched off so that the shake is the only thing moving the camera's
        // local position.
        Hud.cam.GetComponent<SmoothFollow>().enabled = false;
        var rest = cam.localPosition;
        shake.gameObject.SetActive(true);
        Run(0.15f);
        Assert.NotEqual(rest, cam.localPosition);
        Run(0.6f);
        // After 0.75 s in all, which is past the 0.2 s fade-in and the 0.2 s fade-out, the camera
        // must be back within 1 mm of where it rested.
        Assert.InRange(Vector3.Distance(rest, cam.localPosition), 0, 0.001f);

        // billboards face the camera
        var board = Make<CameraFacingBillboard>("board", new Vector3(3, 1, 3));
        board.gameObject.SetActive(true);
        Run(0.05f);
        Assert.InRange(Vector3.Angle(board.transform.forward, -cam.forward), 0, 1); // turned to the camera

        // ragdoll timers run
        ThePlayer.GetComponent<RagDollManager>().RagDollTimer(0.5f);
        Run(0.3f);
        Assert.True(ThePlayer.GetComponent<RagDollManager>().on);
        Run(0.3f);
        Assert.False(ThePlayer.GetComponent<RagDollManager>().on);

        // the necklace shows teleport readiness
        Girl.current_mp = 50;
        Run(0.05f);
        Assert.True(ThePlayer.necklace.teleport_ready_effect.activeSelf);
        Assert.True(Hud.necklaceReadySound.isPlaying);
        Girl.current_mp = 5;
        Run(0.05f);
        Assert.False(ThePlayer.necklace.teleport_ready_effect.activeSelf);

        // time objects fade and appear
        var time = Make<TimeObject>("past");
        var ruin = Scenes.Child("ruin", null);
        ruin.AddComponent<MeshRenderer>();
        time.objectList.Add(ruin);
        time.skyBox = new Material();
        time.gameObject.SetActive(true);
        // fade hides every object in objectList and spawns the timeEffect3 clone. appear shows the
        // objects again and puts the component's skybox into RenderSettings.
        time.fade();
        Assert.False(ruin.activeSelf);
        Assert.NotNull(GameObject.Find("timeEffect3(Clone)"));
        time.appear();
        Assert.True(ruin.activeSelf);
        Assert.Same(time.skyBox, RenderSettings.skybox);

        // fire spreads between torches
        var lit = Places.Box("lit", new Vector3(10, 1, 0), Vector3.one).AddComponent<Torch>();
        lit.fire = Scenes.Effect("fire");
        lit.isStartFire = true;
        // Unity sends contact messages only when at least one of the two bodies has a Rigidbody.
        // The kinematic body lets the lit torch touch the other one without falling.
        lit.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        var unlit = Places.Box("unlit", new Vector3(12, 1, 0), Vector3.one).AddComponent<Torch>();
        unlit.fire = lit.fire;
        Run(0.05f);
        Assert.NotNull(lit.instanceFire);
        Assert.Null(unlit.instanceFire);
        // Both boxes are one unit wide. At x 10 and 12 there is a one-unit gap between them. At x
        // 11.5 the lit box spans 11 to 12 and overlaps the unlit one, which must then catch fire.
        lit.transform.position = new Vector3(11.5f, 1, 0);
        Run(0.05f);
        Assert.NotNull(unlit.instanceFire);

        // feathers drift and go; flowers and plants blow, and trodden plants rest
        var feather = Make<Feather>("feather", new Vector3(0, 10, 10));
        feather.rig = feather.gameObject.AddComponent<Rigidbody>();
        feather.gameObject.SetActive(true);
        Run(0.5f);
        // The feather must sink within 0.5 s and must have removed itself by 1.1 s.
        Assert.True(feather.transform.position.y < 10);
        Run(0.6f);
        Assert.False(feather);
        var plant = Scenes.Prefab("plant");
        plant.AddComponent<BoxCollider>().isTrigger = true;
        var stem = plant.AddComponent<Plant>();
        stem.cf = plant.AddComponent<ConstantForce>();
        var field = Places.Box("field", new Vector3(0, 0.5f, 5), new Vector3(4, 1, 4)).AddComponent<Plants>();
        field.plant = plant;
        field.density = 5;
        field.size = 1;
        // The wind force lies between Vector3.one and twice that. The smallest such force has a
        // magnitude of √3 ≈ 1.73, which is where the 1.7 bound below comes from.
        field.min_wind_force = Vector3.one;
        field.max_wind_force = Vector3.one * 2;
        var flower = Make<Flower>("flower");
        flower.obj = Object.Instantiate(plant);
        flower.min_wind_force = Vector3.one;
        flower.max_wind_force = Vector3.one * 2;
        flower.gameObject.SetActive(true);
        Run(0.6f);
        // A density of 5 must give exactly five plants in the field.
        Assert.Equal(5, field.GetComponentsInChildren<Plant>().Length);
        Assert.All(field.GetComponentsInChildren<Plant>(), p => Assert.True(p.cf.force.magnitude >= 1.7f));
        Assert.True(flower.obj.GetComponent<Plant>().cf.force.magnitude >= 1.7f);
        // The point (0, 0, 5) lies inside the 4 × 1 × 4 field centred at (0, 0.5, 5). Standing
        // there must switch off every plant's wind and leave a grass footprint. The player is
        // moved back afterwards so that the later checks start from the origin.
        ThePlayer.transform.position = new Vector3(0, 0, 5);
        Run(0.1f);
        Assert.All(field.GetComponentsInChildren<Plant>(), p => Assert.False(p.cf.enabled));
        Assert.NotNull(GameObject.Find("footPrintEffectGrass(Clone)"));
        ThePlayer.transform.position = Vector3.zero;

        // an object emitter bursts copies, then goes
        var rubble = Scenes.Prefab("rubble");
        var emitter = Make<ObjectParticleSystem>("emitter", new Vector3(0, 5, 0));
        emitter.obj = rubble;
        emitter.burst_count = 3;
        emitter.loop_count = 2;
        emitter.elapseTime = 0.1f;
        emitter.min_size = emitter.max_size = Vector3.one;
        emitter.gameObject.SetActive(true);
        Run(0.3f);
        // Three copies a burst for two loops gives 6 clones. After its last loop the emitter must
        // have destroyed itself.
        Assert.Equal(6, Object.FindObjectsOfType<Transform>().Count(t => t.name == "rubble(Clone)"));
        Assert.False(emitter);

        // butterflies and birds fly
        var butterfly = Make<Butterfly>("butterfly", new Vector3(0, 3, -10));
        butterfly.animator = butterfly.gameObject.AddComponent<Animator>();
        butterfly.r = 3; butterfly.min_fly_speed = 1; butterfly.max_fly_speed = 2; butterfly.min_anim_speed = 1; butterfly.max_anim_speed = 2;
        butterfly.gameObject.SetActive(true);
        var bird = Make<Bird>("bird", new Vector3(5, 3, -10));
        bird.gameObject.AddComponent<Animator>();
        bird.flyRouteObj = Scenes.Child("route", null);
        bird.flyRoute.Add(Scenes.Child("p1", bird.flyRouteObj.transform, new Vector3(8, 3, -10)).transform);
        bird.flyRoute.Add(Scenes.Child("p2", bird.flyRouteObj.transform, new Vector3(8, 3, -7)).transform);
        bird.holdEnable = true; // with nothing to hold at the start it flies its route
        bird.isFly = true;
        bird.gameObject.SetActive(true);
        // The bird must reach the first route point within 2 s.
        Assert.True(RunUntil(() => Vector3.Distance(bird.transform.position, new Vector3(8, 3, -10)) < 0.2f, 2)); // each point in turn
        Run(2);
        // The butterfly must have moved off its defPos but must stay within 4 units of it, with r
        // at 3.
        Assert.InRange(Vector3.Distance(butterfly.transform.position, butterfly.defPos), 0.01f, 4f);
        // After 2 s more, the bird must be resting at the last point instead of going back to the
        // first.
        Assert.InRange(Vector3.Distance(bird.transform.position, new Vector3(8, 3, -7)), 0, 0.2f); // once round, no loop
        var flock = Make<BirdEffect>("flock", new Vector3(0, 20, 0));
        var sparrow = Scenes.Prefab("sparrow");
        sparrow.AddComponent<Animator>();
        flock.birds.Add(sparrow);
        flock.max_count = 4; flock.min_size = flock.max_size = 1;
        flock.gameObject.SetActive(true);
        Run(0.05f);
        // The Animator is added to the sparrow template so that each of the max_count 4 clones can
        // be counted by that component.
        Assert.Equal(4, Object.FindObjectsOfType<Animator>().Count(a => a.name == "sparrow(Clone)"));

        // random animation speeds, wriggling creep muscles, bulbs that show her mp, the crane on the axes
        var idle = Make<RandomAnimationSpeed>("idle");
        var idleAnim = idle.gameObject.AddComponent<Animator>();
        idle.gameObject.SetActive(true);
        var muscle = Make<CreepMuscle>("muscle");
        muscle.inc_x = 0.01f; muscle.inc_time = 0.2f; muscle.dec_x = 0.01f;
        muscle.gameObject.SetActive(true);
        var cap = Make<ControlCap>("cap");
        cap.girlNpc = Girl;
        cap.bulbList = Enumerable.Range(0, 4).Select(i => Scenes.Child("bulb" + i, cap.transform)).ToArray();
        // Her mp is set, and a frame is run, before the cap is activated, so the cap's first
        // reading already sees 50.
        Girl.current_mp = 50;
        Run(0.05f);
        cap.gameObject.SetActive(true);
        Run(0.1f);
        Assert.InRange(idleAnim.speed, 0.8f, 1.2f);
        Assert.True(muscle.transform.localScale.x > 1.02f);
        // With four bulbs, an mp of 50 must light exactly two.
        Assert.Equal(2, cap.bulbList.Count(b => b.activeSelf));
        var crane = Make<CraneControl>("crane");
        crane.controlOjbect = Scenes.Child("hook", null);
        crane.gameObject.SetActive(true);
        Input.SetAxis("Vertical", 1);
        Run(1);
        Input.SetAxis("Vertical", 0);
        // Holding Vertical at 1 for one second must move the hook about one unit along x.
        Assert.InRange(crane.controlOjbect.transform.position.x, 0.9f, 1.1f);
        Assert.Empty(Engine.Errors);
    }
}
