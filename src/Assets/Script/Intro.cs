/*
 * Runs the splash scene: hides the cursor, keeps the ManagerClass object alive across scene loads,
 * caps the frame rate at 60 and loads UserMainMenu after 10 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Cursor.visible = false;
		StartCoroutine (intro());
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnGUI() {
		Cursor.visible = false;
	}

	IEnumerator intro() {
		DontDestroyOnLoad (ManagerClass.Instance);
        Application.targetFrameRate = 60;
        yield return new WaitForSeconds (10f);
        SceneManager.LoadScene ("UserMainMenu");
        yield return null;
	}
}
