/*
 * Refills the girl NPC's fly points while she stays in this trigger, pushes the current map's
 * aircraft along its own forward axis and plays the shared light sound at her position. With isRay
 * set, this happens only when a ray from lightOrigin, cast along its forward direction, first hits
 * a collider whose parent chain holds an Npc1 tagged girlNpc. Without isRay, any stay in the
 * trigger counts.
 */
using UnityEngine;

public class FlyPointLight : MonoBehaviour {
	public Transform lightOrigin; //광원
	public bool isRay;

	void Start () {

	}
	
	void Update () {
		
	}


	void OnTriggerStay(Collider other) {
		if (other.tag == "girlNpc") {
			Npc1 girlNpc = other.GetComponent<Npc1> ();

			if (isRay) {
				float dis = Vector3.Distance (lightOrigin.position, girlNpc.transform.position);

				Debug.DrawRay (lightOrigin.position, lightOrigin.forward, Color.green);

				RaycastHit hit; //광선에 맞은거
				// The ray length is capped at the origin-to-NPC distance, so only colliders on the
				// forward beam up to that range can be hit, and the first one hit decides the
				// outcome.
				if (Physics.Raycast (lightOrigin.position, lightOrigin.forward, out hit, dis)) {
					if (hit.collider.GetComponentInParent<Npc1> () != null) {
						if (hit.collider.GetComponentInParent<Npc1> ().gameObject.tag == "girlNpc") {
							
							if (girlNpc.currentFlypoint > 0) {
								// This runs once per physics step, where Time.deltaTime equals the
								// fixed step, so it adds 10 points per second, e.g. 0.2 per call
								// at a 0.02 s step.
								girlNpc.RecoveryFlyPoint (10f * Time.deltaTime); //주기 조절 *****
								ManagerClass.Instance.playerUi.GetComponent<UI> ().flyPointLightSound.transform.position = girlNpc.transform.position;

								if (ManagerClass.Instance.playerUi.GetComponent<UI> ().flyPointLightSound.isPlaying == false) {
									ManagerClass.Instance.playerUi.GetComponent<UI> ().flyPointLightSound.Play ();
								}

								GameObject aircraftObj = ManagerClass.Instance.currentGameInfo.currentMap.instance_aircraft;
								Vector3 wind_force = Vector3.zero;

								float addf = (girlNpc.MaxFlyPoint - girlNpc.currentFlypoint) / girlNpc.MaxFlyPoint;

								wind_force = aircraftObj.transform.forward * (5f); //주기 조절 *****

								aircraftObj.GetComponent<Rigidbody> ().AddForce (wind_force);
							}
						}
					}
				}
			}else {
				if (girlNpc.currentFlypoint > 0) {
					girlNpc.RecoveryFlyPoint (10f * Time.deltaTime); //주기 조절 *****

					GameObject aircraftObj = ManagerClass.Instance.currentGameInfo.currentMap.instance_aircraft;
					Vector3 wind_force = Vector3.zero;

					float addf = (girlNpc.MaxFlyPoint - girlNpc.currentFlypoint) / girlNpc.MaxFlyPoint;

					wind_force = aircraftObj.transform.forward * (5f); //주기 조절 *****

					aircraftObj.GetComponent<Rigidbody> ().AddForce (wind_force);

					ManagerClass.Instance.playerUi.GetComponent<UI> ().flyPointLightSound.transform.position = girlNpc.transform.position;

					if (ManagerClass.Instance.playerUi.GetComponent<UI> ().flyPointLightSound.isPlaying == false) {
						ManagerClass.Instance.playerUi.GetComponent<UI> ().flyPointLightSound.Play ();
					}
				}
			}

		}
	}

}
