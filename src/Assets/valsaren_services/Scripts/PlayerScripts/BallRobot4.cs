/*
 * Drives a flying robot that patrols a FlyRoute and, when the player comes close, grabs them at
 * capturePoint and holds them as a ragdoll. RobotAction runs the patrol, chase and capture states
 * every 0.01 s. Update holds the captured player in place and lets Fire1 presses try to break
 * free. Release restores the player and starts a 5-second retreat through RunawayTime. Damage
 * either frees the player or starts that retreat, and lethal damage runs Dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class BallRobot4 : MonoBehaviour {
    public enum RobotState
    {
        trace,
        attack,
        runaway,
        playerCapture
    };
	public  float max_hp;
	public  float current_hp;
	bool isDie;
	public FlyRoute loopFlyRoute;
	public float fly_speed;
	public int turn_speed;
    public float attack_delay_time;
	public Player player;
	public RobotState robotState;
	public FlyRoute currentFlyRoute;
	public Transform capturePoint;
    /// <summary>
    /// Seconds of shaking left, counted down in Update.
    /// </summary>
    float shakeTime;
	public ParticleSystem DeadEffect;
	public GameObject dropItemPrefab;

	void Start ()
	{
		currentFlyRoute = loopFlyRoute;
		StartCoroutine(RobotAction());
	}
	public void PlayerCapture()
	{
		// Disables gravity and input control on the player found through ManagerClass, and turns
		// on the ragdoll with no time limit so it lasts the whole capture.
		ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<Rigidbody>().useGravity = false;
		ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = false;
		ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<RagDollManager>().noLimitRagTime = true;
		ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<RagDollManager>().on = true;
        // Once the state is playerCapture, the attack branch no longer runs, so PlayerCapture is
        // not called again each tick.
        robotState = RobotState.playerCapture;
    }
    public void Release()
    {
		ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<RagDollManager>().noLimitRagTime = false;
		ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<RagDollManager>().on = false;
        ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<Rigidbody>().useGravity = true;

        ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = true;
        // Retreating right after release keeps the robot from grabbing the player again at once.
        StartCoroutine(RunawayTime());
    }

    // Update is called once per frame
    void Update () {
		if (robotState == RobotState.playerCapture)
		{
			// The player is snapped to capturePoint every frame, because their gravity and control
			// are off.
			player.transform.position = capturePoint.position;
			player.transform.rotation = capturePoint.rotation;
			if (CrossPlatformInputManager.GetButtonUp("Fire1"))
			{
                // Each Fire1 release restarts a shake of 2 to 5 seconds and has about a 10% chance
                // (a roll above 0.9) of freeing the player.
                shakeTime = Random.Range(2f, 5f);
                if (Random.Range(0f, 1f) > 0.9f)
				{
					Release();
					// Clearing shakeTime after a release stops the shaking immediately.
					shakeTime = 0;
				}
			}
			if (shakeTime > 0)
			{

				shakeTime -= Time.deltaTime;

				// Each axis gets a random rate between -90 and 90 degrees per second, picked each
				// frame.
				float x = Random.Range(-90f, 90f);
				float y = Random.Range(-90f, 90f);
				float z = Random.Range(-90f, 90f);
				gameObject.transform.Rotate(x*Time.deltaTime,y*Time.deltaTime,z*Time.deltaTime);

			}
		}
	}

	
	IEnumerator RobotAction()
	{
		while (!isDie)
	    {
		    yield return new WaitForSeconds(0.01f);
			switch (robotState)
			{
				case RobotState.trace:
					if (Vector3.Distance(currentFlyRoute.transform.position, this.gameObject.transform.position) > 3f)
					{ 
						this.move(currentFlyRoute.transform,currentFlyRoute.transform);
					}
					else
					{
					    if (Vector3.Distance(currentFlyRoute.transform.position, player.transform.position) < 10)
					    {
					        robotState = RobotState.attack;
					    }
					}
					break;
				case RobotState.attack:
					// The grab range is 6 units from the robot itself, while the chase leash is 10
					// units from the route point.
					if (Vector3.Distance(this.transform.position, player.transform.position) < 6)
					{
                        //拉住player
                        PlayerCapture();
					}
					else//player过远
					{  if (Vector3.Distance(currentFlyRoute.transform.position, player.transform.position) >=10)
						{
							robotState = RobotState.trace;
						}
						else
						{
							this.move(player.transform,player.transform);
						}
					    
					}
					break;
				case RobotState.runaway:
					// Runaway and capture use a 0.01-unit stop threshold, so the robot settles
					// almost exactly on the route point.
					if (Vector3.Distance(currentFlyRoute.transform.position, this.gameObject.transform.position) > 0.01f)
					{ 
						this.move(currentFlyRoute.transform,player.transform);
					}
					break;
				case RobotState.playerCapture:
					if (Vector3.Distance(currentFlyRoute.transform.position, this.gameObject.transform.position) > 0.01f)
					{ 
						// A null turnTr makes move skip turning, so the robot keeps its heading
						// while carrying the player.
						this.move(currentFlyRoute.transform,null);
					}
					break;
			}
		}
		yield return null;
	}
	IEnumerator RunawayTime()
	{
 
		robotState = RobotState.runaway;
		yield return new WaitForSeconds(5);
		robotState = RobotState.trace;
	}
	void move(Transform target,Transform turnTr)
	{
		
		float speed1 = fly_speed;
		float step = speed1 * Time.deltaTime;
		this.transform.position = Vector3.MoveTowards(this.transform.position, target.position, step);
		if (turnTr)
		{
			Turn(turn_speed,turnTr.position);
		}
	}
	public void Turn(int speed, Vector3 target)
	{
		// The robot rotates toward -dir, so its +Z axis points away from the target. speed is the
		// largest rotation in radians per second.
		Vector3 dir = target - this.transform.position;
		float singleStep = speed * Time.deltaTime;
		Vector3 newDirection = Vector3.RotateTowards(transform.forward, -dir, singleStep, 0);
		Quaternion q = Quaternion.LookRotation(newDirection);
		transform.rotation = q;
	}
	public void DeductPoints(Weapon w)
	{
		Debug.Log("am "+w.name);
		float damage = w.damage;
		if (current_hp > damage)
		{
			current_hp -= damage;
			// A survivable hit during a capture frees the player, and Release then starts the
			// retreat. Outside a capture, a hit starts a retreat only if one is not already
			// running.
			if (robotState == RobotState.playerCapture)
			{
				Release();
			}
			else if (robotState != RobotState.runaway)
			{
				StartCoroutine(RunawayTime());
			}
		}
		else
		{
			current_hp = 0;
		}
		// With hp 10, a hit of 10 is not less than hp, so hp becomes 0 and Dead runs once, guarded
		// by isDie.
		if (current_hp <= 0 && !isDie)
		{
			StartCoroutine(Dead());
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
			// The dropped item is parented to the robot and placed at its position, so it moves
			// with the body.
			itemTmp.transform.SetParent(this.gameObject.transform);
			itemTmp.name = this.gameObject.name + "drop_item";
			itemTmp.transform.position = gameObject.transform.position;
		}
		// Handing the body to physics with gravity on lets the dead robot fall.
		this.GetComponent<Rigidbody>().useGravity = true;
		this.GetComponent<Rigidbody>().isKinematic = false;
	}
}
