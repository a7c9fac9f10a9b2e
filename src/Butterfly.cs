/*
 * Makes an object wander around its spawn point like a butterfly. Start stores that point as
 * defPos and starts one endless coroutine. Every 0.01 seconds the coroutine either steps toward
 * the current target movPos or, once within 1 unit of it, picks a new random target around defPos
 * with a new flight speed and animator speed.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Butterfly : MonoBehaviour{

    public Vector3 movPos;
    public Vector3 defPos;
    public float min_fly_speed;
    public float max_fly_speed;
    public float r;
    public float fly_speed;
    public float min_anim_speed;
    public float max_anim_speed;
    public Animator animator;

    // Use this for initialization
    void Start () {
        defPos = transform.position;
        movPos = defPos;
        fly_speed = UnityEngine.Random.Range(min_fly_speed,max_fly_speed);
        Action();
    }
	
	// Update is called once per frame
	void Update () {

    }

    public void Action()
    {
        StartCoroutine(RandomFlyAction());
    }

    IEnumerator RandomFlyAction()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            if (Vector3.Distance(movPos, gameObject.transform.position) > 1.0f)
            {
                move(movPos,movPos);
            }
            else
            {
                float x = UnityEngine.Random.Range(-r, r);
                float y = UnityEngine.Random.Range(-r, r);
                float z = UnityEngine.Random.Range(-r, r);
                // With r = 2 each axis offset comes from [-2, 2], so targets stay inside a 4-unit
                // cube centred on defPos.
                movPos = defPos + new Vector3(x, y, z);
                fly_speed  = UnityEngine.Random.Range(min_fly_speed, max_fly_speed);
                animator.speed = UnityEngine.Random.Range(min_anim_speed, max_anim_speed);
            }
        }
    }

    void move(Vector3 target, Vector3 turnTr)
    {
        float speed = fly_speed;
        // The step uses the frame's Time.deltaTime, not the 0.01-second wait: fly_speed 3 with
        // deltaTime 0.02 moves 0.06 units.
        float maxDistanceDelta = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target, maxDistanceDelta);
        Turn(100, turnTr);
    }

    public void Turn(int speed, Vector3 target)
    {
        Vector3 dir = target - transform.position;
        float maxRadiansDelta = speed * Time.deltaTime;
        // Rotation aims along -dir, away from the target, turning at most speed × deltaTime
        // radians per call.
        Vector3 forward = Vector3.RotateTowards(transform.forward, -dir, maxRadiansDelta, 0);
        Quaternion newRotation = Quaternion.LookRotation(forward);
        transform.rotation = newRotation;
    }
}
