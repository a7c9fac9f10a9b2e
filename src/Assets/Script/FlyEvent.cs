/*
 * Watches the third skill's aircraft while that skill is active. Once the aircraft comes within 15
 * units of this object, fades the player UI and, half a second later, loads the scene numbered
 * nextScene through GameInfo.LoadScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyEvent : MonoBehaviour {
	
    private Player player;
    private Npc1 girlNpc;
	public int nextScene;
	private bool start;

	void Start () {
		
	}
		

	IEnumerator StartEventTime() {
        ManagerClass.Instance.playerUi.GetComponent<UI>().FadeOutEffect(new Color(255, 255, 255), 0.25f, 0.01f);
		yield return new WaitForSeconds (0.5f);

		ManagerClass.Instance.currentGameInfo.LoadScene (nextScene);
	}

	void StartEvent() {
		// Set before the coroutine starts so that Update's start == false check blocks a second
		// trigger on later frames while the fade is still running.
		start = true;
		StartCoroutine (StartEventTime ());
	}

	void Update () {
		GameObject skill3 = ManagerClass.Instance.playerUi.GetComponent<UI> ().SkillUi.GetComponent<SkillMenu> ().skill3.gameObject;

		if (skill3.gameObject.activeSelf && start == false) {
			if (ManagerClass.Instance.playerUi.GetComponent<UI> ().SkillUi.GetComponent<SkillMenu> ().skill3.aircraft != null) {
				Transform playerT = ManagerClass.Instance.playerUi.GetComponent<UI> ().SkillUi.GetComponent<SkillMenu> ().skill3.aircraft.transform;

				float dis = Vector3.Distance (playerT.position, transform.position);

				if (dis < 15.0f) {
					player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
					girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;

					StartEvent ();
				}
			}
		}
	}
}
