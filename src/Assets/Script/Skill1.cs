/*
 * Skill that plays a trumpet sequence on the player and then processes dead monsters. UseSkill
 * runs a coroutine that locks player input and plays the Blow animation with the trumpet shown. It
 * spawns an effect after 1 s and waits 2 s more. It then runs Rest on the monsters, restores input
 * and hides this menu object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Skill1 : MonoBehaviour
{

    // Start is called before the first frame update
    public Text nameUi;
    public Text textUi;
    
    public GameObject selectButton;


    public ParticleSystem effect;
    public ParticleSystem effect2;

    void Start()
    {
        
    }

    void OnEnable()
    {
      
    }
    void OnDisable()
    {
       
    }
    public void EnterMenu()
    {
    }
   
     public void Exit()
    {
        this.gameObject.SetActive(false);

    }

    public void UseSkill()
    {

        StartCoroutine(Effect());

    }
    public void Rest()
    {
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("monster");
        foreach (GameObject monster in monsters)
        {
         Monster m  =  monster.GetComponent<Monster>();
         // Acts only on monsters that are dead and still allow revival; clearing the flag means
         // each one is handled once.
         if(m.isRevivalEnable && m.isDie){
            psEffect2(m.transform.position);

             m.isRevivalEnable = false;
            m.Dead();
         }
           


        }
           
       
  
    }
    IEnumerator Effect(){

        Player player = ManagerClass.Instance.playerUi.GetComponent<UI>().player;
       

        player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = false;
        player.m_Animator.Play("Blow");
        player.trumpet.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        psEffect(player.trumpet.transform.position);

        yield return new WaitForSeconds(2f);


       


        Rest();
        player.trumpet.gameObject.SetActive(false);
        player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = true;
        // Deactivating this object stops its coroutines, so Exit has to stay after input is
        // re-enabled.
        Exit();
        yield return null;
    }

    public void psEffect(Vector3 v){
         ParticleSystem ps= Instantiate(effect);
         ps.transform.position = v;
         // Spawned effects are flagged to destroy themselves after they play.
         ps.GetComponent<MyParticle>().play_end_destory = true;


    }
     public void psEffect2(Vector3 v){
         ParticleSystem ps= Instantiate(effect2);
         ps.transform.position = v;
         ps.GetComponent<MyParticle>().play_end_destory = true;


    }

    // Update is called once per frame
    public void Update()
    {
      

        

    }
}
