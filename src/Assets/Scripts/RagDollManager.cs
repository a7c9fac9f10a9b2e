/*
 * Switches a character between animated and ragdoll physics. Callers set on, mostly through
 * RagDollTimer. Each FixedUpdate, ragDollOn compares on with whether a FixedJoint fj exists: on
 * without fj enters ragdoll, and off with fj leaves it. Entering disables the Animator and any AI
 * and adds a joint to body. Leaving restores the saved upright rotation, zeros all motion,
 * destroys the joint and may play StandUp2.
 */
using System.Collections;
using EZCameraShake;
using UnityEngine;
using UnityEngine.AI;

public class RagDollManager : MonoBehaviour
{
    private Rigidbody char_rig;
    private Animator anim;

    /// <summary>
    /// A live fj marks the ragdoll state; the one added in Start is torn down by the first
    /// FixedUpdate while on is false.
    /// </summary>
    private FixedJoint fj;

    public Quaternion qt;

    private AICharacterControl aic;

    private NavMeshAgent navAgent;

    public Rigidbody body;

    public bool on;

    public bool Invincibility;
    public float max_rag_on_time = 15;
    private Rigidbody[] list;
    public float ragTime;
    public bool noLimitRagTime;

    private void OnEnable()
    {
    }

    public void RagDollTimer(float time)
    {
        // The coroutine is started by name so it can be stopped by name, which lets a new call
        // restart the timer.
        if (on)
            StopCoroutine("ragDollTimer");

        // Time is capped at max_rag_on_time; 20 with the default 15 gives 15, which makes a shake
        // of magnitude 60 and roughness 15 with 0.5 s fades.
        if (time > max_rag_on_time) time = max_rag_on_time;
        CameraShaker.Instance.ShakeOnce(time * 4, time, 0.5f, 0.5f);
        StartCoroutine("ragDollTimer", time);
    }

    public void RagDollTimer2(float time1)
    {
        StartCoroutine(ragDollTimer2(time1));
    }

    private IEnumerator ragDollTimer2(float time1)
    {
        yield return new WaitForSeconds(time1);
        // Zeros motion and restores the rotation after the delay, without touching on or the
        // joint.
        RagDollReset();
    }

    private IEnumerator ragDollTimer(float time)
    {
        on = true;
        yield return new WaitForSeconds(time);
        on = false;
        // ragTime is not reset here; the leaving branch of ragDollOn does that.
        noLimitRagTime = false;
    }

    private void Start()
    {
        list = gameObject.GetComponentsInChildren<Rigidbody>();
        anim = GetComponent<Animator>();

        char_rig = GetComponent<Rigidbody>();

        fj = gameObject.AddComponent<FixedJoint>();

        fj.connectedBody = body;

        qt = transform.rotation;


        char_rig.mass = 100;
        if (GetComponent<AICharacterControl>()) aic = GetComponent<AICharacterControl>();

        if (GetComponent<NavMeshAgent>()) navAgent = GetComponent<NavMeshAgent>();

        // Projection pulls joints back when they drift too far from their constraints.
        foreach (var cj in GetComponentsInChildren<CharacterJoint>()) cj.enableProjection = true;
    }

    public void InvincibilityMode(float time)
    {
        // A call while already invincible is ignored and does not extend the time.
        if (!Invincibility)
        {
            Invincibility = true;
            StartCoroutine(InvincibilityState(time));
        }
    }

    private IEnumerator InvincibilityState(float time)
    {
        yield return new WaitForSeconds(time);

        Invincibility = false;
        yield return null;
    }

    private void FixedUpdate()
    {
        ragDollOn();
    }

    public void RagDollReset()
    {
        char_rig.isKinematic = false;

        gameObject.transform.rotation = qt;
        char_rig.freezeRotation = true;

        char_rig.ResetInertiaTensor();
        char_rig.velocity = new Vector3(0, 0, 0);
        char_rig.angularVelocity = new Vector3(0, 0, 0);

        char_rig.mass = 100;

        // GetComponentsInChildren includes the root Rigidbody, so it is zeroed again along with
        // every child.
        foreach (var rg in gameObject.GetComponentsInChildren<Rigidbody>())
        {
            rg.ResetInertiaTensor();
            rg.velocity = new Vector3(0, 0, 0);
            rg.angularVelocity = new Vector3(0, 0, 0);
        }
    }

    private void ragDollOn()
    {
        if (on)
        {
            if (fj == null)
            {
                // navAgent is only touched when aic exists, so an AI character needs both
                // components.
                if (aic)
                {
                    aic.enabled = false;
                    navAgent.enabled = false;
                }

                // Quaternion x and z of 0 mean a rotation about Y only, so only an upright pose is
                // saved for restoring.
                if (transform.rotation.x == 0f)
                    if (transform.rotation.z == 0f)
                        qt = transform.rotation;

                anim.enabled = false;

                char_rig.isKinematic = false;
                char_rig.ResetInertiaTensor();
                char_rig.velocity = new Vector3(0, 0, 0);
                char_rig.angularVelocity = new Vector3(0, 0, 0);
                char_rig.mass = 100;
                char_rig.freezeRotation = false;

                fj = gameObject.AddComponent<FixedJoint>();

                fj.connectedBody = body;

                foreach (var rg in gameObject.GetComponentsInChildren<Rigidbody>())
                {
                    rg.ResetInertiaTensor();
                    rg.velocity = new Vector3(0, 0, 0);
                    rg.angularVelocity = new Vector3(0, 0, 0);
                }
            }

            // A dead character returns here, so the timer and limit checks below never clear on.
            if (tag == "monster")
            {
                if (GetComponent<Monster>().isDie)
                    return;
            }
            else
            {
                if (GetComponent<Player>().IsDead) return;
            }

            // ragTime counts how long the ragdoll has lasted and ends it past max_rag_on_time;
            // with no limit, it is pinned at 1, which still triggers StandUp2 on exit.
            if (!noLimitRagTime)
            {
                ragTime += Time.deltaTime;
                if (ragTime > max_rag_on_time)
                {
                    on = false;
                    Debug.Log("rag;;");
                }
            }
            else
            {
                ragTime = 1;
            }

            if (tag == "Player")
            {
                // The player's ragdoll ends once the head falls more than 1 unit below the root.
                var dis = GetComponent<ThirdPersonCharacter>().head.transform.position.y - transform.position.y;
                if (dis < -1)
                    on = false;
            }
        }
        else if (fj)
        {
            if (aic)
            {
                aic.enabled = true;

                navAgent.enabled = true;
            }

            char_rig.isKinematic = false;

            gameObject.transform.rotation = qt;
            char_rig.freezeRotation = true;

            char_rig.ResetInertiaTensor();
            char_rig.velocity = new Vector3(0, 0, 0);
            char_rig.angularVelocity = new Vector3(0, 0, 0);

            char_rig.mass = 100;

            foreach (var rg in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                rg.ResetInertiaTensor();
                rg.velocity = new Vector3(0, 0, 0);
                rg.angularVelocity = new Vector3(0, 0, 0);
            }

            Destroy(fj);

            anim.enabled = true;

            // Only ragdolls that lasted longer than 0.6 s play the stand-up animation.
            if (ragTime > 0.6f)
                anim.Play("StandUp2");

            ragTime = 0;
        }
    }

    private Vector3 collision_pos_tmp;

    private void OnCollisionEnter(Collision collision)
    {
        if (on)
        {
            char_rig.ResetInertiaTensor();
            char_rig.velocity = new Vector3(0, 0, 0);
            char_rig.angularVelocity = new Vector3(0, 0, 0);
            char_rig.mass = 100;

            // The root is moved to the first contact point, then moved there again 0.01 s later by
            // CollisionReset with its motion zeroed.
            gameObject.transform.position = collision.contacts[0].point;
            collision_pos_tmp = collision.contacts[0].point;
            StartCoroutine(CollisionReset());
            foreach (var rg in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                rg.ResetInertiaTensor();
                rg.velocity = new Vector3(0, 0, 0);
                rg.angularVelocity = new Vector3(0, 0, 0);
            }
        }
    }

    private IEnumerator CollisionReset()
    {
        yield return new WaitForSeconds(0.01f);
        char_rig.ResetInertiaTensor();
        char_rig.velocity = new Vector3(0, 0, 0);
        char_rig.angularVelocity = new Vector3(0, 0, 0);
        char_rig.mass = 100;
        gameObject.transform.position = collision_pos_tmp;
        yield return null;
    }
}
