/*
 * A second companion takes hold of the player when Fire1 is released inside its trigger while its
 * animator is in "stand". Hold sets holdTr to the player's hold point, and FixedUpdate then flies
 * the NPC toward it with a distance-based speed. move2 jitters the offset and, while holding,
 * spawns feather effects. Releasing Fire2 while the player is grounded calls Hold(null), which
 * returns control to the player and places the NPC 2 units in front of them. MP and stamina have
 * their own consume and recover helpers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Npc2 : MonoBehaviour
{
    public float max_mp;
    public float current_mp;
    public float max_stamina;
    public float current_stamina;
    public float recovery_stamina;
    public float cureHp;
    public Quest quest;
    public Animator anim;
    /// <summary>
    /// Assigned by Hold; FixedUpdate reads it only while holdTr is set, which Hold also sets.
    /// </summary>
    private Player player;
    public Transform holdTr;
    public GameObject wingObj;
    public Animator wing_anim;
    Vector3 subPos = new Vector3(0, 0, 0);
    public float acceleration = 1.0f;
    public ParticleSystem hold_featherEffect;
    private void Start()
    {
        anim = GetComponent<Animator>();
        wing_anim = wingObj.GetComponent<Animator>();
        StartCoroutine(move2());
    }
    private void FixedUpdate()
    {
        if (holdTr)
        {
            float d = Vector3.Distance(holdTr.position, gameObject.transform.position);
            accelerate(d);
            move(holdTr);

            // Letting go needs both the Fire2 release and a grounded player.
            if(ManagerClass.Instance.GetFixedButtonUp("Fire2") && player.GetComponent<ThirdPersonCharacter>().m_IsGrounded)
            {
                wing_anim.SetBool("standFly", false);
                Hold(null);
            }
        }
    }
    public bool consumeMp(float mp)
    {
        if (current_mp >= mp)
        {
            current_mp -= mp;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Negative requests are treated as 0, so they succeed without raising stamina.
    /// </summary>
    public bool consumeStamina(float stamina)
    {
        if(stamina < 0)
        {
            stamina = 0;
        }
        if (current_stamina >= stamina)
        {
            current_stamina -= stamina;
            return true;
        }
        else
        {
            return false;
        }
    }
    public void RecoveryMp(float mp)
    {
        if (max_mp > current_mp + mp)
        {
            current_mp += mp;
        }
        else
        {
            current_mp = max_mp;
        }
    }
    /// <summary>
    /// Meant to be called once per step: recovery_stamina is a per-second rate, so 10 with
    /// deltaTime 0.02 adds 0.2, clamped at max_stamina.
    /// </summary>
    public void RecoveryStamina()
    {
        if (max_stamina > current_stamina + recovery_stamina * Time.deltaTime)
        {
            current_stamina += recovery_stamina * Time.deltaTime;
        }
        else
        {
            current_stamina = max_stamina;
        }
    }
    /// <summary>
    /// Every 1.5 s picks an offset with x and z within ±0.5 and y from -2.5 to -1, so the NPC
    /// hovers below the hold point. While holding, each pass spawns a self-destroying feather
    /// effect parented to the wings.
    /// </summary>
    IEnumerator move2()
    {
        while (true)
        {
            subPos = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-5.0f, -2f), Random.Range(-1.0f, 1.0f)) * 0.5f;
            yield return new WaitForSeconds(1.5f);
            if (holdTr)
            {
                ParticleSystem hold_featherEffect_instantiate = Instantiate(hold_featherEffect);
                hold_featherEffect_instantiate.transform.position = wingObj.transform.position;
                hold_featherEffect_instantiate.transform.SetParent(wingObj.transform);
                hold_featherEffect_instantiate.GetComponent<MyParticle>().play_end_destory = true;
            }
        }
    }
    /// <summary>
    /// Far targets (over 5 units) raise speed by 1 per second; nearer ones let it fall back. For
    /// example, 1.5 drops to 1 after half a second, then stays at 1.
    /// </summary>
    void accelerate(float dist1)
    {
        if (dist1 > 5.0f)
        {
            acceleration += 1.0f * Time.deltaTime;
        }
        else if (acceleration > 1.0f)
        {
            acceleration -= 1.0f * Time.deltaTime;
        }
        else
        {
            acceleration = 1.0f;
        }
    }

    /// <summary>
    /// Turn speed 1 allows only about 1 radian per second, so facing changes gradually; unlike
    /// Npc1, Turn here applies the full rotation, pitch included.
    /// </summary>
    void move(Transform target)
    {
        wing_anim.SetBool("standFly", true);
        float d = acceleration;
        float s = d * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position + subPos, s);
        Turn(1, target.position + subPos);
    }
    void updateCurrentItem(Collider other)
    {
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(true);
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.transform.position = transform.position + new Vector3(0, 3, 0);
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.GetComponent<TextMesh>().text = "Talk";
    }
    /// <summary>
    /// A non-null obj starts the hold: it triggers the hold animations, disables the player's input
    /// and follows its holdTr. Null ends it: input is restored and the NPC is placed 2 units ahead
    /// of the player, facing them.
    /// </summary>
    public void Hold(GameObject obj)
    {
        player = ManagerClass.Instance.playerUi.GetComponent<UI>().player;
        if (obj)
        {
            player.m_Animator.SetTrigger("hold");
            anim.SetBool("hold", true);
            obj.GetComponent<ThirdPersonUserControl>().actionEnable = false;
            holdTr = obj.GetComponent<ThirdPersonUserControl>().holdTr;
        }
        else
        {
            Debug.Log("hold");
            player.m_Animator.SetTrigger("nonBattle");
            anim.SetBool("hold", false);
            player.GetComponent<ThirdPersonUserControl>().actionEnable = true;
            gameObject.transform.position = player.transform.position + player.transform.forward * 2.0f;
            Turn(100, player.transform.position);
            holdTr = null;

        }
    }
    /// <summary>
    /// Each physics step the player is inside, their input is disabled and the Talk prompt is
    /// refreshed; releasing Fire1 while the NPC is standing starts the hold and hides the prompt.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = false;
            updateCurrentItem(other);
        }
        if (other.gameObject.tag == "Player")
        {
            if (ManagerClass.Instance.GetFixedButtonUp("Fire1"))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("stand"))
                {
                    Hold(other.gameObject);
                    ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);
                }
            }
        }
    }
    public void Turn(int speed, Vector3 target)
    {
        Vector3 tar = target - transform.position;
        float speed2 = speed * Time.deltaTime;
        Vector3 new_tar = Vector3.RotateTowards(transform.forward, -tar, speed2, 0.0f);
        Quaternion quaternion = Quaternion.LookRotation(new_tar);
        transform.rotation = quaternion;
    }
}
