/*
 * Builds the objects that tests meet in the game world: trigger or solid boxes, blows as Weapon
 * objects, an explosion prefab, a full monster, fly routes, capture lights and flying robots. Each
 * helper wires the game's own components with fixed test values on top of the Scenes helpers, and
 * most leave the object asleep so the test chooses when Awake and Start run. Monster and Robot
 * return the main component, and callers activate its game object after adjusting fields.
 */
using UnityEngine;

// Objects that jobs meet, placed on the example's map with its scene helpers and the game's own classes.
public static class Places
{
    public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = true)
    {
        // Places the box at the top level of the scene with no parent; trigger defaults to true,
        // so solid boxes such as a tower must pass false.
        return Scenes.Box(name, null, position, size, trigger);
    }

    // A blow as the game's scripts make one: a new Weapon with its damage and property.
    public static Weapon Hit(float damage, Weapon.WeaponProperty property = Weapon.WeaponProperty.none, float propertyDamage = 0)
    {
        var w = new Weapon();
        w.damage = damage;
        w.weaponProperty = property;
        w.weaponProperty_damage = propertyDamage;
        // One spawned effect serves as both the fire and the lightning hit effect, so either
        // property has something to show.
        w.lightningHitEffect = w.fireHitEffect = Scenes.Effect("hitEffect", true);
        return w;
    }

    public static Explosion ExplosionPrefab()
    {
        var go = Scenes.Prefab("Explosion");
        go.AddComponent<SphereCollider>().isTrigger = true;
        var explosion = go.AddComponent<Explosion>();
        explosion.particleSystem = go.AddComponent<ParticleSystem>();
        var main = explosion.particleSystem.main;
        // A one-second particle duration keeps the explosion short-lived during tests.
        main.duration = 1;
        return explosion;
    }

    // A monster with its view, weapon and AI, asleep until activated.
    public static Monster Monster(Vector3 position, float hp = 100)
    {
        var go = Scenes.Asleep("monster");
        go.transform.position = position;
        go.tag = "monster";
        var animator = go.AddComponent<Animator>();
        // Tagging the states lets code that checks state tags treat Grounded as grounded and
        // Attack1 as an attack.
        animator.stateTags["Grounded"] = "grounded";
        animator.stateTags["Attack1"] = "attack";
        animator.Play("Grounded");
        go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        var capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        capsule.radius = 0.4f;
        // The head sits at 1.7 units, above the capsule whose centre is at 1 unit.
        go.AddComponent<ThirdPersonCharacter>().head = Scenes.Child("head", go.transform, new Vector3(0, 1.7f, 0));
        var rag = go.AddComponent<RagDollManager>();
        var hips = Scenes.Child("hips", go.transform, new Vector3(0, 1, 0)).AddComponent<Rigidbody>();
        // A kinematic hips body is the ragdoll's body until the ragdoll is switched on.
        hips.isKinematic = true;
        rag.body = hips;
        var ai = go.AddComponent<NoNavMeshAgentAiCharacterControl>();
        // The AI target is the monster's own position, so it stands still until its own logic
        // chooses another target.
        ai.target = position;
        ai.speed = 1;
        ai.stoppingDistance = 1;
        ai.control = true;
        var view = Scenes.Child("view", go.transform, new Vector3(0, 1, 0));
        view.AddComponent<SphereCollider>().isTrigger = true;
        // A view sphere of radius 8 at chest height sets how far the monster can notice the
        // player.
        view.GetComponent<SphereCollider>().radius = 8;
        view.AddComponent<View>();
        var monster = go.AddComponent<Monster>();
        monster.monsterName = "creature";
        monster.max_hp = monster.current_hp = hp;
        monster.isAttackAble = true;
        monster.traceDist = 8;
        monster.damageEffect = Scenes.Effect("monster damageEffect");
        // The claw is a trigger box child of the monster; with attackDist 1.5 the player must be
        // close for an attack.
        var weapon = Scenes.Box("claw", go.transform, new Vector3(0, 1, -0.8f), new Vector3(0.3f, 0.3f, 0.6f), true).AddComponent<Weapon>();
        weapon.player = go;
        weapon.attackDist = 1.5f;
        weapon.attack_damage = 10;
        monster.current_weapon = monster.weapon = weapon.gameObject;
        return monster;
    }
}

public static class Robots
{
    public static FlyRoute Route(Vector3 position, float flyTime = 1)
    {
        // A fly route is a top-level child at the given point with its fly time and a turn speed
        // of 1.
        var route = Scenes.Child("route", null, position).AddComponent<FlyRoute>();
        route.fly_time = flyTime;
        route.turn_speed = 1;
        return route;
    }

    // A capture light whose origin looks out of the robot's back, where the robot's Turn points it.
    public static CaptureLight Light(GameObject robot)
    {
        // The 6×6×12 box centred 6 units behind the robot spans the 12 units behind it, the side
        // its light shines.
        var go = Scenes.Box("captureLight", robot.transform, new Vector3(0, 0, -6), new Vector3(6, 6, 12), true);
        var light = go.AddComponent<CaptureLight>();
        light.lightOrigin = Scenes.Child("lightOrigin", robot.transform, new Vector3(0, 0, -0.6f)).transform;
        light.lightOrigin.localRotation = Quaternion.Euler(0, 180, 0);
        light.holdPoint = Scenes.Child("holdPoint", robot.transform, new Vector3(0, 0, -3)).transform;
        // The light starts off and is switched on by the game.
        go.SetActive(false);
        return light;
    }

    // A flying robot at the position, facing away from the target (its light looks at it).
    public static T Robot<T>(Vector3 position, Vector3 target) where T : MonoBehaviour
    {
        var go = Scenes.Asleep(typeof(T).Name);
        go.transform.position = position;
        // LookRotation of position minus target turns the robot's back to the target, and the
        // light out of its back then faces it.
        go.transform.rotation = Quaternion.LookRotation(position - target);
        var body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }
}
