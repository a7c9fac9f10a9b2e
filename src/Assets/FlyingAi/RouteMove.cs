/*
 * Moves this object along a chain of FlyRoute waypoints, leaving alone any object that has an Npc
 * component. Action resets end, can aim the object and teleport it to the route's start, and
 * derives a speed from the distance and fly_time. It then starts a coroutine that steps and turns
 * toward the current waypoint on each resume. On arrival the coroutine picks a random linked
 * route, or sets end and stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExtraData;
public class RouteMove : MonoBehaviour
{
    public FlyRoute FlyRoute;

    // Start is called before the first frame update
    private float v;

    public bool end;

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Action()
    {
        if (end)
            end = false;


        if (this.gameObject.GetComponent<Npc>())
            return;


        if (FlyRoute.lookAtTr != null)
        {
            this.transform.LookAt(FlyRoute.lookAtTr);
        }

        if (FlyRoute.new_first_tr != null)
        {
            this.transform.position = FlyRoute.new_first_tr.position;
        }

        float distance = Vector3.Distance(FlyRoute.transform.position, gameObject.transform.position);
        if(FlyRoute.fly_time > 0){
            // The speed covers the distance in fly_time seconds, e.g. 20 units over 4 s gives 5
            // units per second; a fly_time of zero or less uses 10000, so the object effectively
            // jumps there.
            v = distance / FlyRoute.fly_time;
        }else{
            v =10000f;
        }
        
       


        StartCoroutine(RobotAction());

    }

    IEnumerator RobotAction()
    {



        // Runs until end is set; WaitForSeconds resumes at most once per frame, so the movement of
        // each step is scaled by Time.deltaTime.
        while (!end)
        {

            yield return new WaitForSeconds(0.01f);



            // MoveTowards lands exactly on the target once the target is within one step, so the
            // distance reaches zero and the else branch runs.
            if (Vector3.Distance(FlyRoute.transform.position, this.gameObject.transform.position) > 0)
            {
                gameObject.transform.Rotate(FlyRoute.rot_speed * Time.deltaTime);
                move(FlyRoute.transform, FlyRoute.transform, v, FlyRoute.turn_speed);
             


            }
            else
            {
              
                if (FlyRoute.linkRoute.Length > 0)
                {
                    // Random.Range with int bounds excludes the upper bound, so any linked route
                    // can be chosen; the speed is then recomputed for the new leg.
                    FlyRoute = FlyRoute.linkRoute[Random.Range(0, FlyRoute.linkRoute.Length)];
             



                    float distance = Vector3.Distance(FlyRoute.transform.position, gameObject.transform.position);
                    
                    if(FlyRoute.fly_time>0){
                        v = distance / FlyRoute.fly_time;
                    }else{
                        v = 10000;
                    }
                    


                }
                else
                {
                    // With no linked routes, the chain ends here.
                    end = true;
                    break;
              
                }

            }

        }

        yield return null;

    }

    void move(Transform target,Transform turnTr, float fly_speed,int turn_speed)
    {
          //current velocity
        float velo = fly_speed;

        // Redefine the speed based on the current time
        float speed = velo * Time.deltaTime;

        //The normal movement is caught up with the position of the target
     
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed);


        Turn(turn_speed,turnTr.position);


     
    }
    


   

    public void Turn(int speed,Vector3 target)
    {
        Vector3 moveDir = target - transform.position;
        // Redefine the speed based on the current time
        float step = speed * Time.deltaTime;

        // Rotates forward toward -moveDir, the direction that points away from the target, by at
        // most step radians per call.
        Vector3 newDir = Vector3.RotateTowards(transform.forward, -moveDir, step, 0);
        Quaternion one = Quaternion.LookRotation(newDir);


        transform.rotation = one;


    }

 
}
