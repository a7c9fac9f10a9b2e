/*
 * Holds the prefabs, the ordered scene list and the current map, and drives scene changes. It
 * covers a fresh start at the first scene, direct loads by index that also save game data, a retry
 * that preloads the current scene and activates it later, and the exit to the main menu. startGame
 * receives the map once it is set up and restores time, UI and player control.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInfo : MonoBehaviour {
	public GameObject def_player;
	public GameObject def_girlNpc;
    public GameObject def_aircraft;
    public GameObject def_playerMonster;
	public GameObject def_robotNpc;

    public List<string> m_scenes;

    public int current_m_scenes_index;
    public int next_m_scenes_index;
    public int save_m_scenes_index;

    public Map currentMap;
	AsyncOperation asyncOperationCurrent;

    // Use this for initialization
    void Start () {

	}

    public void NewGame()
    {
		SceneManager.LoadScene(m_scenes[0]);
    }

    #region retry game
    public void ReTryGame() {
        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);

		asyncOperationCurrent.allowSceneActivation = true;
    }

	/// <summary>
	/// Must run before ReTryGame: it starts loading the current scene in the background and holds
	/// activation until ReTryGame sets allowSceneActivation.
	/// </summary>
	public void ReTryReady() {
		asyncOperationCurrent = null;
		asyncOperationCurrent = SceneManager.LoadSceneAsync (m_scenes [current_m_scenes_index]);
		asyncOperationCurrent.allowSceneActivation = false;
		asyncOperationCurrent.priority = 1;
	}
    #endregion


    public void startGame(Map map) {
        currentMap = map;

		ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu> ().skill3.gameObject.SetActive (false);
		ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_panel.SetActive(false);

		ManagerClass.Instance.playerUi.GetComponent<UI>().AllSfxSoundStop();

        Time.timeScale = 1;

        if (map.instance_player) {
            map.instance_player.GetComponent<ThirdPersonUserControl>().enabled = true;
            ManagerClass.Instance.playerUi.GetComponent<UI>().setPlayer();
        }

        ManagerClass.Instance.player_encampmentUi.SetActive(false);
        ManagerClass.Instance.playerUi.SetActive(true);

    }
	
	public void LoadScene(int map_index) {
		SceneManager.LoadScene(m_scenes[map_index]);
        // SceneManager.LoadScene finishes on the next frame, so the index and the save below are
        // updated while the old scene is still running.
        current_m_scenes_index = map_index;

        DataManager.Instance.SaveGameData();

		if (map_index == 163) { //끝내기
			DataManager.Instance.SaveEndGameData ();
		}
    }

    public void ExitGame() {
        SceneManager.LoadScene("UserMainMenu");
    }

    // Update is called once per frame
    void Update() {

    }
}
