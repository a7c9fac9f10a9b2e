/*
 * Sets up each map scene when it loads and picks its camera each frame. Start hides the loading
 * and fade panels, enables the UI camera and calls startGame(this). It then runs startCamera, or,
 * if there is none, switches the player's control, physics and ragdoll components on. While the
 * player can act, Update toggles the pause panel on Cancel and hands the playCamList entry nearest
 * the player to CinematicMode, remembering it in PlayCam. CallGirlNpcCam clears onPlayCam to pause
 * that selection for one second while a camera frames instance_girlNpc, then restores PlayCam.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class Map : MonoBehaviour {
	public Player instance_player;
	public Npc1 instance_girlNpc;
	public GameObject instance_aircraft;

	public CamMoveInfo startCamera;
	public CamMoveInfo save_startCamera;
		
	public bool saveMap=false;
	public bool sunshine=false;
	public bool blow=false;
	public bool onPlayCam=true;

	public PlayCam[] playCamList;
	/// <summary>
	/// Last camera handed to CinematicMode, null until the first selection; that null decides
	/// whether CinematicMode is given camPos as its second argument.
	/// </summary>
	PlayCam PlayCam;

	void Start () {
		ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui2.SetActive(false);
		ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(false);
		ManagerClass.Instance.playerUi.GetComponent<UI>().fade_panel.SetActive(false);

		ManagerClass.Instance.playerUi.GetComponent<UI>().cam.SetActive(true);
		ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<Camera>().enabled=true;
		ManagerClass.Instance.playerUi.GetComponent<UI>().retryEffectOn=false;

		ManagerClass.Instance.currentGameInfo.startGame(this);

		// Retry setup waits one second in RetryReady and only happens on maps that have a player.
		if(instance_player!=null)
			StartCoroutine(RetryReady());
		
		// Copies current_m_scenes_index into save_m_scenes_index when saveMap is ticked.
		if(saveMap)
			ManagerClass.Instance.currentGameInfo.save_m_scenes_index=ManagerClass.Instance.currentGameInfo.current_m_scenes_index;

		// A startCamera takes precedence; otherwise the player's input, character, Rigidbody
		// (gravity on, no constraints), RagDollManager and Player components are enabled here.
		if (startCamera) 
			startCamera.RunCam();
		else if (instance_player != null) {
			ManagerClass.Instance.playerUi.GetComponent<UI>().CinematicMode(false,null,ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform,ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform,0);
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonUserControl> ().enabled = true;
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<ThirdPersonCharacter> ().enabled = true;
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody> ().isKinematic = false;
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody> ().useGravity = true;
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager> ().enabled= true;
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<RagDollManager> ().RagDollTimer2(0.1f);
			ManagerClass.Instance.currentGameInfo.currentMap.instance_player.GetComponent<Player> ().enabled = true;
		}
	}

	IEnumerator RetryReady(){
		yield return new WaitForSeconds (1f);
		ManagerClass.Instance.currentGameInfo.ReTryReady ();
		ManagerClass.Instance.playerUi.GetComponent<UI> ().pause_panel.SetActive (false);
	}

	void Update(){
		// Cancel toggles pause_panel, but only when a player exists and its actionEnable is true.
		if (CrossPlatformInputManager.GetButtonUp ("Cancel") && instance_player!= null&& instance_player.GetComponent<ThirdPersonUserControl>().actionEnable) {
			if (!ManagerClass.Instance.playerUi.GetComponent<UI> ().pause_panel.activeSelf)
				ManagerClass.Instance.playerUi.GetComponent<UI> ().pause_panel.SetActive (true);
			else
				ManagerClass.Instance.playerUi.GetComponent<UI> ().pause_panel.SetActive (false);
		}

		// Automatic camera selection runs every frame unless onPlayCam is cleared, the player
		// cannot act, or SmoothFollow is in gunCam mode.
		if (instance_player && onPlayCam&& instance_player.GetComponent<ThirdPersonUserControl>().actionEnable && !ManagerClass.Instance.playerUi.GetComponent<UI> ().cam.GetComponent<SmoothFollow> ().gunCam) {
			PlayCamCheck();
		}
	}

	void PlayCamCheck(){
		PlayCam tmpCam = null;
		// Cameras farther than 100000 units are never chosen; with an empty playCamList tmpCam
		// stays null and nothing changes.
		float tmpDist = 100000;

		// Linear nearest search: with cameras at 12 and 5 units, the 5-unit one wins; ties keep
		// the earlier entry because the comparison is strict.
		foreach (PlayCam i in playCamList) {
			float dist = Vector3.Distance(instance_player.transform.position, i.transform.position);
			if (dist < tmpDist) {
				tmpCam = i;
				tmpDist = dist;
			}
		}

		if (tmpCam != null) {
			if (PlayCam != null) { 
				// Once a camera has been chosen, a new one is applied only while SmoothFollow's
				// acceleration is exactly zero; otherwise PlayCam keeps its old value.
				if (ManagerClass.Instance.playerUi.GetComponent<UI> ().cam.GetComponent<SmoothFollow> ().acceleration == 0)	{
					ManagerClass.Instance.playerUi.GetComponent<UI>().CinematicMode(false,null,tmpCam.camPos ,tmpCam.camTarget,tmpCam.camMoveSpeed);
					PlayCam=tmpCam;
				}
			}
			else{
				ManagerClass.Instance.playerUi.GetComponent<UI>().CinematicMode(false,tmpCam.camPos,tmpCam.camPos,tmpCam.camTarget,tmpCam.camMoveSpeed);
				PlayCam=tmpCam;
			}

		}
	}

	/// <summary>
	/// Same nearest search as PlayCamCheck, but the result is applied without waiting for
	/// acceleration to reach zero; instance_player must be set.
	/// </summary>
	public void PlayCamCheck2(){
		PlayCam tmpCam = null;
		float tmpDist = 100000;

		foreach (PlayCam i in playCamList) {
			float dist = Vector3.Distance(instance_player.transform.position, i.transform.position);
			if (dist < tmpDist) {
				tmpCam = i;
				tmpDist = dist;
			}
		}

		if (tmpCam != null) {
			if (PlayCam != null) {
				ManagerClass.Instance.playerUi.GetComponent<UI>().CinematicMode(false,null,tmpCam.camPos ,tmpCam.camTarget,tmpCam.camMoveSpeed);
				PlayCam=tmpCam;
			}
			else{
				ManagerClass.Instance.playerUi.GetComponent<UI>().CinematicMode(false,tmpCam.camPos,tmpCam.camPos,tmpCam.camTarget,tmpCam.camMoveSpeed);
				PlayCam=tmpCam;
			}

		}
	}

	public void CallGirlNpcCam(){
		// onPlayCam stays false while PlayCamGirlNpcCheck runs, so a second call during that
		// second starts nothing.
		if (onPlayCam)
			StartCoroutine (PlayCamGirlNpcCheck());
	}

	IEnumerator PlayCamGirlNpcCheck(){
		PlayCam tmpCam = null;
		float tmpDist = 100000;
		// Clearing onPlayCam stops Update from replacing this shot.
		onPlayCam = false;

		foreach (PlayCam i in playCamList) {
			float dist = Vector3.Distance(instance_girlNpc.transform.position, i.transform.position);
			if (dist < tmpDist) {
				tmpCam = i;
				tmpDist = dist;
			}
		}

		if (tmpCam != null) {
			// The camera nearest instance_girlNpc is aimed at the NPC's transform instead of its
			// own camTarget.
			ManagerClass.Instance.playerUi.GetComponent<UI> ().CinematicMode (false, tmpCam.camPos, tmpCam.camPos, instance_girlNpc.transform, tmpCam.camMoveSpeed);
		}
		yield return new WaitForSeconds (1f);
		// After one second the last player camera, if any, is restored and automatic selection
		// resumes.
		if (PlayCam != null)
			ManagerClass.Instance.playerUi.GetComponent<UI> ().CinematicMode (false, PlayCam.camPos, PlayCam.camPos, PlayCam.camTarget, PlayCam.camMoveSpeed);
		onPlayCam = true;
	}

	void Awake () {
	}

	void OnGUI(){
		// The cursor is hidden again on every GUI event.
		Cursor.visible = false;
	}

}
