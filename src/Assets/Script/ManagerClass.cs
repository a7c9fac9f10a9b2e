using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ManagerClass : MonoBehaviour {
    private static ManagerClass _instance = null;

    public GameObject playerUi;
    public GameObject player_encampmentUi;

    public GameObject dropItemPrefab;
    public GameInfo currentGameInfo;

    private Player sub_select_player;
    public static ManagerClass Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(ManagerClass)) as ManagerClass;

                if (_instance == null) {
                    Debug.Log("no active Manager");
                }
            }
            return _instance;
        }
    }
    public Player Sub_select_player {
        get {
            if (sub_select_player) {
                return sub_select_player;
            }
            return null;
        }

        set {
            sub_select_player = value;
        }
    }

    public AudioMixer audioMixer;
}
