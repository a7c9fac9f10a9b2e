/*
 * Every 0.1 to 0.5 seconds, picks a per-axis random vector between min_wind_force and
 * max_wind_force, scales it by a random factor from 1 to 2 and writes it to cf.force of obj's
 * Plant, skipping the write while that Plant's hit flag is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flower : MonoBehaviour {
	public Vector3 min_wind_force;
	public Vector3 max_wind_force;
	public GameObject obj;

	// Use this for initialization
	void Start () {
		StartCoroutine (WindEffect ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator WindEffect() {
		while (true) {
			float x = Random.Range (min_wind_force.x, max_wind_force.x);
			float y = Random.Range (min_wind_force.y, max_wind_force.y);
			float z = Random.Range (min_wind_force.z, max_wind_force.z);

			if (obj.GetComponent<Plant> ().hit == true) {
				
			} else {
				Vector3 wind_force = new Vector3 (x, y, z);
				obj.GetComponent<Plant> ().cf.force = wind_force * Random.Range(1f,2f);
			}
			float time = Random.Range (0.1f, 0.5f);
			yield return new WaitForSeconds (time);
		}
	}
}
