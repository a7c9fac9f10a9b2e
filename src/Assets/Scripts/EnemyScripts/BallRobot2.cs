/*
 * Drives an enemy robot that flies along a FlyRoute and aims a CaptureLight at the girl NPC. Start
 * sets the route speed and launches RobotAction, a coroutine that runs a small state machine every
 * 0.01 s until the robot dies. The states share currentFlyRoute, the speed v and the captureLight.
 * Hits from DeductPoints or InteractHit freeze the robot through StopTime for 30 seconds. Lethal
 * damage runs Dead, which spawns effects and lets the body fall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class BallRobot2 : MonoBehaviour {


    public enum RobotState { trace,attack,runaway,capture, stop, no_trace};
	public  float max_hp;
	public  float current_hp;
	bool isDie;
	public FlyRoute loopFlyRoute;
	public Npc1 girlNpc;
	public RobotState robotState;
	public FlyRoute currentFlyRoute;
	public CaptureLight captureLight;

	public GameObject eye;
	public ParticleSystem DeadEffect;
	public GameObject dropItemPrefab;
	/// <summary>
	/// Flight speed in units per second, derived from the route's fly_time so the robot covers the
	/// current gap in that time.
	/// </summary>
	float v;
	void Start () {
        captureLight.interactObject = this.gameObject;
		currentFlyRoute = loopFlyRoute;
		// Worked example: 20 units from the route point with fly_time 4 gives v = 5; a fly_time of
		// 0 or less gives 10000, which covers the gap almost at once.
		float distance = Vector3.Distance(currentFlyRoute.transform.position,this.gameObject.transform.position);
		if (currentFlyRoute.fly_time > 0)
		{
			v = distance / currentFlyRoute.fly_time;
		}
		else
		{
			v = 10000f;
		}
		StartCoroutine(RobotAction());
	}

	// Update is called once per frame
	void Update () {
		
	}

	
	IEnumerator RobotAction()
	{
		// Waits one second before reading the girl NPC from ManagerClass, and only then hands it
		// to the capture light.
		yield return new WaitForSeconds(1.0f);
		girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;
	    captureLight.girlNpc = girlNpc; 
		while (!isDie)
		{
		    // Movement inside the loop is scaled by the frame's Time.deltaTime, not by this 0.01 s
		    // wait.
		    yield return new WaitForSeconds(0.01f);
			switch (robotState)
			{
				case RobotState.trace:
				    captureLight.gameObject.SetActive(false);
					// The 30-unit check measures from the route point, not from the robot, so
					// capture begins when the girl nears the route.
					if (Vector3.Distance(currentFlyRoute.transform.position, girlNpc.transform.position) < 30)
					{
						robotState = RobotState.capture;
					}
					if (Vector3.Distance(currentFlyRoute.transform.position, this.gameObject.transform.position) > 1f)
					{ 
						move(currentFlyRoute.transform,currentFlyRoute.transform,v,currentFlyRoute.turn_speed);
					}
					break;
				case RobotState.capture:
					if (Vector3.Distance(this.transform.position, girlNpc.transform.position) <30)
					{
					    captureLight.gameObject.SetActive(true);
						Turn(1,girlNpc.transform.position);//转头
						if (Vector3.Distance(captureLight.holdPoint.transform.position, girlNpc.transform.position) < 5)
						{

						}
						// Once the light has been on the girl for more than one second, the robot
						// stops chasing and returns to its route point in no_trace.
						if (captureLight.onTime > 1f)
						{
							robotState = RobotState.no_trace;
						}
					}
					else//女生npc过远
					{
						robotState = RobotState.trace;
					}
					break;
				case RobotState.runaway:
				    captureLight.gameObject.SetActive(false);
					if (Vector3.Distance(currentFlyRoute.transform.position, this.gameObject.transform.position) > 1f)
					{ 
						move(currentFlyRoute.transform,currentFlyRoute.transform,v,currentFlyRoute.turn_speed);
					}
					else//设置返回时的目标点飞行速度
					{
						// This branch runs only when the robot is within 1 unit of the point, so v
						// is rebuilt from that short remaining distance.
						float distance = Vector3.Distance(currentFlyRoute.transform.position,this.gameObject.transform.position);
						if (currentFlyRoute.fly_time > 0)
						{
							v = distance / currentFlyRoute.fly_time;
						}
						else
						{
							v = 10000f;
						}
					
					}
					break;
				case RobotState.stop:
					Turn(1,ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position);
					break;
				case RobotState.no_trace:
					captureLight.gameObject.SetActive(false);
					if (Vector3.Distance(currentFlyRoute.transform.position, this.gameObject.transform.position) > 1f)
					{
						move(currentFlyRoute.transform,currentFlyRoute.transform,v,currentFlyRoute.turn_speed);
					}
					else
					{
						robotState = RobotState.trace;
					}
					break;
			}
		}
		yield return null;
	}
	IEnumerator RunawayTime()
	{
	    captureLight.gameObject.SetActive(false);
		robotState = RobotState.runaway;
		// Stays in runaway for the time needed to cover the current gap at speed v, then resumes
		// tracing.
		yield return new WaitForSeconds(Vector3.Distance(currentFlyRoute.transform.position,this.transform.position)/v);
		robotState = RobotState.trace;
	}
	IEnumerator StopTime()
	{
	    captureLight.gameObject.SetActive(false);
		robotState = RobotState.stop;
		StartCoroutine(BlinkEffect());
		// BlinkEffect runs alongside this wait. With an eye object, its 30 cycles of about 1.01 s
		// each roughly match the 30-second stop.
		yield return new WaitForSeconds(30);
		robotState = RobotState.trace;
	}
	 /// <summary>
	 /// Moves at most fly_speed * deltaTime toward the target, so it never overshoots, then turns
	 /// toward turnTr.
	 /// </summary>
	 void move(Transform target,Transform turnTr,float fly_speed,int turn_speed)
	{

		float speed1 = fly_speed;
		float step = speed1 * Time.deltaTime;
		this.transform.position = Vector3.MoveTowards(this.transform.position, target.position, step);

		Turn(turn_speed,turnTr.position);
	}
	public void Turn(int speed, Vector3 target)
	{
		Vector3 dir = target - this.transform.position;
		float singleStep = speed * Time.deltaTime;
		// The robot rotates toward -dir, so its +Z axis ends up pointing away from the target.
		// speed is the largest rotation in radians per second, so 1 gives 1 rad/s.
		Vector3 newDirection = Vector3.RotateTowards(transform.forward, -dir, singleStep, 0);
		Quaternion q = Quaternion.LookRotation(newDirection);
		transform.rotation = q;
	}
	public void DeductPoints(Weapon w)
	{
		Debug.Log("am "+w.name);
		float damage = w.damage;
		// Damage must be strictly less than hp to survive. With hp 10, a hit of 4 leaves 6 and
		// starts the stop, while a hit of 10 sets hp to 0 and kills.
		if (current_hp > damage)
		{
			current_hp -= damage;
			if (robotState != RobotState.stop)
			{
				StartCoroutine(StopTime());
			}
		}
		else
		{
			current_hp = 0;
		}
		if (current_hp <= 0 && !isDie)
		{
			StartCoroutine(Dead());
			// Setting isDie ends the RobotAction loop at its next check and blocks a second Dead
			// call.
			isDie = true;
		}
	}
	IEnumerator Dead()
	{
		//播掉落动画
		yield return new WaitForSeconds(0.01f);
		if (DeadEffect)
		{
			ParticleSystem deadEffectTmp = GameObject.Instantiate(DeadEffect);
			deadEffectTmp.transform.position = this.transform.position + new Vector3(0, 1, 0);
			deadEffectTmp.GetComponent<MyParticle>().play_end_destory = true;
		}
		if (dropItemPrefab)
		{
			GameObject itemTmp = GameObject.Instantiate(dropItemPrefab);
			// The drop item is parented to the robot, so it follows the falling body.
			itemTmp.transform.SetParent(this.gameObject.transform);
			itemTmp.name = this.gameObject.name + "drop_item";
			itemTmp.transform.position = gameObject.transform.position;
		}
		// Turning on gravity and turning off kinematic hands the body to physics, so it drops.
		this.GetComponent<Rigidbody>().useGravity = true;
		this.GetComponent<Rigidbody>().isKinematic = false;
	}
	//外部交互方法
	public void InteractHit()
	{
		// A hit while already stopped does not restart the 30-second timer.
		if (robotState != RobotState.stop)
		{
			StartCoroutine(StopTime());
		}
	}

	IEnumerator BlinkEffect()
	{
		for (int i = 0; i < 30; i++)
		{
			if (eye)
			{
				yield return new WaitForSeconds(.5f);
				eye.SetActive(false);
				yield return new WaitForSeconds(.5f);
				eye.SetActive(true);

			}
			yield return new WaitForSeconds(.01f);
		}
	}
}
