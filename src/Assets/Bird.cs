/*
 * Moves a bird between waypoints, speeding up and then slowing down on each leg. Start randomizes
 * the animation speed and, when isFly is set, calls action, which starts Fly. Fly sets holdTr to
 * each flyRoute waypoint in turn, while FixedUpdate moves the bird toward holdTr and updates dist.
 * Fly polls dist to know when a waypoint has been reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour
{

    public Animator anim;
    public Transform holdTr;
    public Vector3 targetPos;
    public List<Transform> flyRoute;
    public GameObject flyRouteObj;
    public ParticleSystem hold_featherEffect;
    public bool isFly;
    public bool holdEnable;
    public bool loop;
    /// <summary>
    /// Written by FixedUpdate and read by Fly's waypoint loop; Fly also seeds it with the starting
    /// distance of each leg.
    /// </summary>
    float dist;
    Vector3 subPos=new Vector3(0f, 0f, 0f);
    public float acceleration = 1f;

    void Start()
    {
        anim = GetComponent<Animator>();
        anim.speed = Random.Range(0.8f, 1.2f);
        StartCoroutine(move2());
        if (isFly)
        {
            action(null);
        }

    }

    private void FixedUpdate()
    {
        if (holdTr)
        {
            dist = Vector3.Distance(holdTr.position, gameObject.transform.position);
            move(holdTr);
        }

    }
    IEnumerator move2()
    {
        while (true)
        {
            subPos = new Vector3(0f, Random.Range(-1f, 1f), 0f) * 0f;
            yield return new WaitForSeconds(Random.Range(1, 0.5f));
            if (holdTr)
            {
            }
        }
    }

    IEnumerator Fly(GameObject obj)
    {
        if (obj)
        {
            // Reparenting the route under obj makes the waypoints move with it.
            flyRouteObj.transform.SetParent(obj.transform);
        }
        while (true)
        {
            foreach (Transform t in flyRoute)
            {
                holdTr = t;
                float origin = Vector3.Distance(holdTr.position, gameObject.transform.position);
                dist = origin;
                while (true)
                {
                    anim.SetBool("fly", true);
                    accelerate(origin, dist);
                    // A waypoint counts as reached within 0.1 units; acceleration resets to 1 for
                    // the next leg.
                    if (dist < 0.1f)
                    {
                        acceleration = 1f;
                        break;
                    }
                    yield return new WaitForSeconds(0.01f);
                }
                anim.SetBool("fly", false);
                yield return new WaitForSeconds(0.25f);
            }
            // Without loop the coroutine ends, but holdTr keeps the last waypoint, so FixedUpdate
            // holds the bird there.
            if (!loop) break;
            yield return new WaitForSeconds(0.01f);
            anim.SetBool("standFly", true);
        }
        yield return null;
    }

    /// <summary>
    /// Each call starts another Fly coroutine. Fly runs to its first yield inside StartCoroutine,
    /// so with a non-empty flyRoute the holdTr set here is replaced at once by the first waypoint.
    /// </summary>
    public void action(GameObject obj)
    {
        isFly = true;
        if (holdEnable && obj)
        {
            holdTr = obj.transform;
            StartCoroutine(Fly(obj));
        }
        else
        {
            StartCoroutine(Fly(null));
        }
    }
    /// <summary>
    /// Speeds up by 1 per second while more than half the leg remains, then slows down while
    /// acceleration is above 1: on a 10-unit leg, acceleration rises until dist drops to 5 and
    /// falls after that.
    /// </summary>
    void accelerate(float dist1, float dist2)
    {
        if (dist1 / 2 < dist2)
        {
            acceleration += 1 * Time.deltaTime;
        }
        else if (acceleration > 1)
        {
            acceleration -= 1 * Time.deltaTime;
        }
    }
    void move(Transform target)
    {
        anim.SetBool("standFly", true);
        // Speed in units per second is four times acceleration, so an acceleration of 1 gives 4
        // units per second.
        float accel = acceleration * 4;
        float val = accel * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position + subPos, val);
        Turn(5, target.position + subPos);

    }

    /// <summary>
    /// Turns at most speed × deltaTime radians toward -toTarget, so the bird's −Z side faces where
    /// it is heading.
    /// </summary>
    public void Turn(int speed, Vector3 target)
    {
        Vector3 toTarget = target - transform.position;
        float val = speed * Time.deltaTime;      // 已经转过的度数 = 速率  * 已用时间
        Vector3 newDir = Vector3.RotateTowards(transform.forward, -toTarget, val, 0.0f);
        //旋转模型对齐向量
        Quaternion rotation =
            Quaternion.LookRotation(newDir);
        transform.rotation = rotation;
    }
}
