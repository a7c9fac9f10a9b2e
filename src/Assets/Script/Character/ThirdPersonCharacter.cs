/*
 * Drives a rigidbody character from a move vector: Move turns the body toward the input, sets
 * forward speed and jumps, and feeds the animator's Forward, Turn, OnGround and Jump values. A
 * ground ray, run both in Move and every FixedUpdate, keeps m_IsGrounded current; collision
 * contacts fill m_collision. AttackExplosionForce ragdolls the body, knocks it away, and waits for
 * the ground before standing it up.
 */
using System.Collections;
using UnityEngine;

// The game's third-person character, made from Standard Assets' ThirdPersonCharacter: walks, runs, turns and jumps
// the character for ThirdPersonUserControl and NoNavMeshAgentAiCharacterControl, and keeps whether it stands on the ground.
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
public class ThirdPersonCharacter : MonoBehaviour
{
    [SerializeField] float m_MovingTurnSpeed = 360;
    [SerializeField] float m_StationaryTurnSpeed = 180;
    [SerializeField] float m_JumpPower = 6f;
    [SerializeField] float m_MoveSpeed = 2f; // m/s at full forward (the animation's root motion in Unity)
    /// <summary>
    /// Running doubles the forward speed: 2 m/s becomes 4 m/s at full input.
    /// </summary>
    [SerializeField] float m_RunSpeedMultiplier = 2f;
    [SerializeField] float m_GroundCheckDistance = 0.3f;
    public float extraTurnSpeed = 1;
    public GameObject head;

    /// <summary>
    /// Cleared the moment a jump starts, and set again by the next ground check.
    /// </summary>
    public bool m_IsGrounded;
    public Landing m_collision; // what the character landed on, null while in the air

    Rigidbody m_Rigidbody;
    Animator m_Animator;
    float m_TurnAmount;
    float m_ForwardAmount;

    public class Landing
    {
        public GameObject other;
    }

    void Awake()
    {
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    public Animator getAnimator()
    {
        return m_Animator;
    }

    public void Move(Vector3 move, bool running, bool jump)
    {
        // Diagonal input is clamped: (1, 0, 1) has length 1.414 and becomes (0.707, 0, 0.707), so
        // it is no faster than straight input.
        if (move.magnitude > 1f) move.Normalize();
        // In local space, z is how far the input points forward and x how far it points sideways.
        move = transform.InverseTransformDirection(move);
        CheckGroundStatus();
        // Input straight to the character's right gives a turn of π/2 (about 1.571) and forward 0.
        // Input straight behind gives π.
        m_TurnAmount = Mathf.Atan2(move.x, move.z);
        m_ForwardAmount = move.z;
        m_Animator.SetFloat("Forward", m_ForwardAmount);
        m_Animator.SetFloat("Turn", m_TurnAmount);
        m_Animator.SetBool("OnGround", m_IsGrounded);

        // no control while the ragdoll has the body or the character hangs on
        if (!m_Animator.enabled || m_Rigidbody.isKinematic)
            return;

        // Lerp clamps its t, so backward input turns at the stationary 180 and full forward at
        // 360. A turn of π/2 while standing rotates about 283 degrees a second.
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
        transform.Rotate(0, m_TurnAmount * turnSpeed * extraTurnSpeed * Time.deltaTime, 0);

        // Backward input gives no backward speed, only a turn. Vertical speed is kept from the
        // rigidbody so gravity and falls continue.
        Vector3 v = transform.forward * Mathf.Max(m_ForwardAmount, 0) * m_MoveSpeed * (running ? m_RunSpeedMultiplier : 1);
        v.y = m_Rigidbody.velocity.y;
        // A jump needs ground; clearing the flag stops a second jump before the next ground check.
        if (m_IsGrounded && jump)
        {
            v.y = m_JumpPower;
            m_IsGrounded = false;
            m_Animator.Play("jump");
        }
        m_Rigidbody.velocity = v;
        if (!m_IsGrounded)
            m_Animator.SetFloat("Jump", m_Rigidbody.velocity.y);
    }

    void CheckGroundStatus()
    {
        RaycastHit hitInfo;
        // The character counts as grounded only when it is not rising (vertical speed under 0.1)
        // and a ray from 0.1 above the pivot, 0.4 long, hits something. So ground must lie within
        // 0.3 below the feet; rising at jump speed 6 never counts.
        m_IsGrounded = m_Rigidbody.velocity.y < 0.1f
            && Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, m_GroundCheckDistance + 0.1f);
        if (!m_IsGrounded)
            m_collision = null;
    }

    void FixedUpdate()
    {
        CheckGroundStatus();
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact is checked. It counts as a landing if its surface faces mostly up
        // (normal y over 0.5) or if the touch is no higher than 0.1 above the feet.
        if (collision.contacts[0].normal.y > 0.5f || collision.contacts[0].point.y <= transform.position.y + 0.1f)
            m_collision = new Landing { other = collision.gameObject };
    }

    public void CreateAttackExplosionForce(GameObject body, Vector3 hit, float RagDollDelayTime, float explosionForce, ParticleSystem ps, Weapon w)
    {
        StartCoroutine(AttackExplosionForce(body, hit, RagDollDelayTime, explosionForce, ps, w));
    }

    // Knocks the hit body away from the hit point, ragdolls the character for a while, then stands it up on the ground.
    public IEnumerator AttackExplosionForce(GameObject body, Vector3 hit, float RagDollDelayTime, float explosionForce, ParticleSystem ps, Weapon w)
    {
        // The effect is moved onto the hit body, so it follows that body while the force is
        // applied.
        GetComponent<RagDollManager>().on = true;
        if (ps)
            ps.transform.SetParent(body ? body.transform : transform);
        // This short wait lets the ragdoll switch take hold before any force is added.
        yield return new WaitForSeconds(0.01f);
        if (body && body.GetComponent<Rigidbody>())
        {
            foreach (var ragdollPart in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                // The push applies to every Rigidbody on the character and its children, including
                // its own, at ten times explosionForce, from the hit point with radius 5.
                ragdollPart.AddExplosionForce(explosionForce * 10, hit, 5, 0.01f, ForceMode.Impulse);
            }
        }
        if (ps)
            ps.transform.SetParent(null);
        // Waits at least 0.5 seconds plus the delay, then polls every half second until the ground
        // check succeeds; a character that never lands stays ragdolled.
        yield return new WaitForSeconds(0.5f + RagDollDelayTime);
        while (!m_IsGrounded)
        {
            yield return new WaitForSeconds(0.5f);
        }
        Player player = GetComponent<Player>();
        Monster monster = GetComponent<Monster>();
        // A dead player or a dead monster stays ragdolled.
        if (!(player && player.IsDead) && !(monster && monster.isDie))
            GetComponent<RagDollManager>().on = false;
    }
}
