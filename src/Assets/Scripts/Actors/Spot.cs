/*
 * Runs map trigger points whose behaviour depends on spotStyle. A girl NPC standing still inside
 * one lights it and, depending on style, recharges her MP or sends Interact to the
 * transformObjList objects. The player entering a destruction point starts a timed collapse of
 * destructionObjList, and pressing Fire5 at a girl point moves the girl NPC there. The on flag
 * makes most styles fire once; ResetSpot clears it, removes the spawned effect, stops a running
 * collapse and restores objects to the poses Start recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spot : MonoBehaviour
{
    public enum SpotStyle { save_point, mp_point, transform_point, destruction_point, girl_point }
    public SpotStyle spotStyle;
    public bool on;
   
    public ParticleSystem instance_effect;
    public ParticleSystem effect;
    public ParticleSystem destructionsEffect;
    public float chargeMp;
    public List<GameObject> transformObjList;
    public List<GameObject> destructionObjList;
    public List<Vector3> def_destructionPosList;
    /// <summary>
    /// Filled in Start in the same order as destructionObjList, and ResetDestruction pairs them by
    /// index. That list must not be reordered or resized after Start.
    /// </summary>
    public List<Quaternion> def_destructionRotList;
    public CamMoveInfo camInfo;
    public float destruction_time;
    // Use this for initialization
    void Start()
    {
        def_destructionPosList = new List<Vector3>();
        def_destructionRotList = new List<Quaternion>();
        foreach(GameObject obj in destructionObjList)
        {
            Vector3 pos = new Vector3();
            Quaternion rot = new Quaternion();
        pos = obj.transform.position; rot = obj.transform.rotation;
            def_destructionPosList.Add(pos);
            def_destructionRotList.Add(rot);
        }
    }
    public void TransformSpot(Npc1 girlNpc)
    {
        girlNpc.anim.Play("pray");
        foreach (GameObject obj in transformObjList)
        {
            // DontRequireReceiver lets objects without an Interact method be skipped quietly; the
            // spot itself is passed as the argument.
            obj.SendMessage("Interact",this,SendMessageOptions.DontRequireReceiver);
        }
    }
    public void TransformSpot()
    {
        foreach (GameObject obj in transformObjList)
        {
            obj.SendMessage("Interact",this,SendMessageOptions.DontRequireReceiver);
        }
    }
    public void ResetTransformSpot()
    {
        foreach (GameObject obj in transformObjList)
        {
            obj.SendMessage("ResetObj", this, SendMessageOptions.DontRequireReceiver);
        }
    }
    public void ResetDestruction()
    {
        for(int i = 0; i < destructionObjList.Count;i++)
        {
            GameObject obj = destructionObjList[i];
            // Making the body kinematic with gravity off stops physics from moving it again before
            // the saved pose is written back.
            obj.GetComponent<Rigidbody>().useGravity = false;
            obj.GetComponent<Rigidbody>().isKinematic = true;
            obj.transform.position = def_destructionPosList[i];
            obj.transform.rotation = def_destructionRotList[i];
        }
    }
    public void ChargeMp(Npc1 girlNpc)
    {
        girlNpc.anim.Play("pray");
        girlNpc.RecoveryMp(chargeMp);

    }
    void updateCurrentItem(Collider other)
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(true);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.transform.position = transform.position + new Vector3(0, 3, 0);
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.GetComponent<TextMesh>().text = "Charge";
    } 
    void onEffect(){
        // Setting on here is what stops OnTriggerStay from retriggering save, MP and transform
        // points on every physics step.
        on = true;
        
        instance_effect = Instantiate(effect);
        instance_effect.transform.position = transform.position;
        instance_effect.transform.SetParent(transform);
        if (camInfo)
        {
            camInfo.RunCam();
        }
    }   
    public void ResetSpot()
    {
        // StopAllCoroutines halts a collapse still in progress, so objects not yet released keep
        // their kinematic bodies.
        on = false; if (instance_effect) Destroy(instance_effect.gameObject);
        StopAllCoroutines();

        foreach (GameObject obj in destructionObjList)
        {
            obj.SetActive(true);
        }
        if (spotStyle == SpotStyle.transform_point)
        {
            ResetTransformSpot();
        }
        if (spotStyle == SpotStyle.destruction_point)
        {
            ResetDestruction();
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "girlNpc")
        {
            if (!on)
            {
                // The girl must be in her stand state, so a spot she walks through without
                // stopping does nothing.
                if (other.gameObject.GetComponent<Npc1>().anim.GetCurrentAnimatorStateInfo(0).IsName("stand"))
                {
                    switch (spotStyle)
                    {
                        case SpotStyle.save_point:
                            onEffect();
                            break;
                        case SpotStyle.mp_point:
                            ChargeMp(other.gameObject.GetComponent<Npc1>());
                            onEffect();
                            break;
                        case SpotStyle.transform_point:
                            onEffect();
                            TransformSpot(other.gameObject.GetComponent<Npc1>());
                            break;
                    }
                }
            }
        }
        if (other.gameObject.tag == "Player")
        {
            if (!on)
            {
                switch (spotStyle)
                {
                    // girl_point never sets on, so the girl can be recalled here repeatedly. She
                    // is placed 5 units above the spot, and that same point becomes her
                    // MovePosition.
                    case SpotStyle.girl_point:
                        if (ManagerClass.Instance.GetFixedButtonUp("Fire5"))
                        {
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.transform.position = transform.position + new Vector3(0, 5, 0);
                            ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.MovePosition = transform.position + new Vector3(0, 5, 0);
                        }
                        break;
                }
            }
        }
    }

    IEnumerator chargeDelay(Item weapon)
    {
        // Plays the charge animation on the player, then after one second restores the given
        // item's weapon durability.
        ManagerClass.Instance.playerUi.GetComponent<UI>().player.m_Animator.Play("chargeWeapon");
        yield return new WaitForSeconds(1f);
        weapon.GetComponent<Weapon>().WeaponDurabilityCharge();
        yield return null;
    }

    void DestroyObj()
    {
        on = true;
        StartCoroutine(destroyObj());
    }
    IEnumerator destroyObj()
    {
        yield return new WaitForSeconds(destruction_time);
        foreach (GameObject obj in destructionObjList)
         {
            ParticleSystem tmp = Instantiate<ParticleSystem>(destructionsEffect);
            tmp.transform.position = obj.transform.position;
            tmp.transform.rotation = obj.transform.rotation;
            tmp.GetComponent<MyParticle>().play_end_destory = true;
            // Objects are released one at a time, each roughly a second after its particle effect,
            // by turning gravity on and kinematic off so they fall.
            yield return new WaitForSeconds(Random.Range(1.2f,1f));
                obj.GetComponent<Rigidbody>().useGravity = true;
                obj.GetComponent<Rigidbody>().isKinematic = false;
        }
        yield return null;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!on)
            {
                switch (spotStyle)
                {
                    case SpotStyle.destruction_point:
                        DestroyObj();
                        break;
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);
        }
    }
}
