/*
 * Tests light components against the girl and the player: reflected light, fly-point light, light
 * points, torchlight and switchable object lights. Every test starts a new game and pins the girl
 * at (0, 2, -3), setting her position, move target and saved position together so she stays put.
 * The Light helper builds a trigger box around her and an origin point 3 m to her side that shines
 * along +x through her. It sets that origin by reflection on a public field named lightOrigin.
 */
using UnityEngine;
using Xunit;

// Job C11: lights.
public class LightTests : Game
{
    public LightTests() { StartNewGame(); Run(0.5f); Girl.transform.position = Girl.MovePosition = Girl.save_pos = new Vector3(0, 2, -3); }

    // A light whose trigger holds the girl, shining from beside her along +x.
    static T Light<T>(Vector3 origin) where T : Component
    {
        // An 8 x 4 x 4 box centred on the girl, so she is inside its trigger.
        var go = Places.Box(typeof(T).Name, new Vector3(0, 2, -3), new Vector3(8, 4, 4));
        var light = go.AddComponent<T>();
        var tr = Scenes.Child("lightOrigin", null, origin).transform;
        tr.rotation = Quaternion.LookRotation(Vector3.right);
        // Reflection looks up a public field named "lightOrigin". A component type without that
        // field makes GetField return null, and the SetValue call then throws.
        light.GetType().GetField("lightOrigin").SetValue(light, tr);
        return light;
    }

    [Fact]
    public void AReflectedLightDrawsTheGirlWhenItsRayIsClear()
    {
        var light = Light<ReflectLight>(new Vector3(-3, 2, -3));
        Run(0.2f);
        Assert.True(Girl.isLight);
        // A clear ray draws her toward a point 1 m above the light's box, which is (0, 3, -3).
        Assert.Equal(light.transform.position + Vector3.up, Girl.MovePosition);
    }

    [Fact]
    public void ABlockedRayDoesNotDrawHer()
    {
        // The wall stands at x = -1.5, between the origin at -3 and the girl at 0, so the ray is
        // cut off. Her move target stays at her own position.
        Places.Box("wall", new Vector3(-1.5f, 2, -3), new Vector3(0.2f, 3, 3), false);
        Light<ReflectLight>(new Vector3(-3, 2, -3));
        Run(0.2f);
        Assert.False(Girl.isLight);
        Assert.Equal(Girl.transform.position, Girl.MovePosition);
    }

    [Fact]
    public void AFlyPointLightRecoversFlyPointsAndPushesTheAircraft()
    {
        var light = Light<FlyPointLight>(new Vector3(-3, 2, -3));
        light.isRay = true;
        Girl.currentFlypoint = 10;
        var aircraft = CurrentMap.instance_aircraft;
        aircraft.SetActive(true);
        Run(1);
        // Starting from 10 fly points, one second in the light should bring them to about 20. The
        // aircraft must also be pushed past z = 5.5 and the light's sound must play.
        Assert.InRange(Girl.currentFlypoint, 19, 21);
        Assert.True(aircraft.transform.position.z > 5.5f);
        Assert.True(Hud.flyPointLightSound.isPlaying);
    }

    [Fact]
    public void ALightPointReflectsFromARaisedShield()
    {
        var point = Places.Box("lightPoint", new Vector3(0, 1, 0), new Vector3(3, 2, 3)).AddComponent<LightPoint>();
        var shield = ThePlayer.current_shield.GetComponent<Shield>();
        shield.reflectEffect = Scenes.Child("reflect", shield.transform);
        shield.reflectEffect.SetActive(false);
        // The reflect effect follows the block state: on while GroundedBlock plays, and off again
        // in GroundedNonbattle.
        ThePlayer.m_Animator.Play("GroundedBlock");
        Run(0.1f);
        Assert.True(shield.reflectEffect.activeSelf);
        ThePlayer.m_Animator.Play("GroundedNonbattle");
        Run(0.1f);
        Assert.False(shield.reflectEffect.activeSelf);
    }

    [Fact]
    public void TorchlightAndASpellsLookLowerFear()
    {
        ThePlayer.current_fear = 50;
        Places.Box("torchlight", new Vector3(0, 1, 0), new Vector3(3, 2, 3)).AddComponent<Torchlight>();
        Run(0.5f);
        Assert.True(ThePlayer.lookLight);
        // Half a second near the torchlight lowers fear from 50 to about 40. Moving 10 m away
        // clears lookLight.
        Assert.InRange(ThePlayer.current_fear, 39, 41.5f);
        ThePlayer.transform.position = new Vector3(10, 0, 0);
        Run(0.1f);
        Assert.False(ThePlayer.lookLight);

        var view = Scenes.Child("view", ThePlayer.transform).AddComponent<View>();
        // Calling lookLight on a View under the player sets the player's flag directly, with no
        // light source nearby.
        view.lookLight(Vector3.zero);
        Assert.True(ThePlayer.lookLight);
    }

    [Fact]
    public void ObjectLightsSwitchOnAndOff()
    {
        var go = Scenes.Asleep("lamp");
        var light = go.AddComponent<Light>();
        var flare = go.AddComponent<LensFlare>();
        var lamp = go.AddComponent<ObjLight>();
        go.SetActive(true);
        Run(0.05f);
        // Both the light and its flare are expected to be off once the lamp has started.
        // turnOnLight enables both, and turnOffLight at least disables the light.
        Assert.False(light.enabled || flare.enabled);
        lamp.turnOnLight();
        Assert.True(light.enabled && flare.enabled);
        lamp.turnOffLight();
        Assert.False(light.enabled);
    }
}
