/*
 * Scene-persistent manager reached through Instance. It holds the UI roots, the current GameInfo
 * and the audio mixer, and passes per-frame button input on to the physics step for callers such
 * as trigger handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class ManagerClass : MonoBehaviour {
    private static ManagerClass _instance = null;

    public GameObject playerUi;
    public GameObject player_encampmentUi;

    public GameObject dropItemPrefab;
    public GameInfo currentGameInfo;

    private Player sub_select_player;
    /// <summary>
    /// Finds the first active ManagerClass on first use and caches it; if none exists, it logs a
    /// message and returns null.
    /// </summary>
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
            // Unity's bool test on an object is false for destroyed objects, so a destroyed Player
            // yields a plain null.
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

    // 물리 스텝(FixedUpdate, 트리거)에서 보는 버튼: 프레임마다(Update) 받은 누름과 뗌을 다음 물리 스텝에 한 번 넘긴다
    private readonly HashSet<string> fixedButtons = new HashSet<string>();
    private HashSet<string> pressed = new HashSet<string>(), released = new HashSet<string>();
    private HashSet<string> fixedPressed = new HashSet<string>(), fixedReleased = new HashSet<string>();

    void Update() {
        if (Time.timeScale <= 0)
            return;
        foreach (var button in fixedButtons) {
            if (CrossPlatformInputManager.GetButtonDown(button))
                pressed.Add(button);
            if (CrossPlatformInputManager.GetButtonUp(button))
                released.Add(button);
        }
    }

    void FixedUpdate() {
        // Swapping in the whole set means every query until the next FixedUpdate sees the same
        // presses, and presses from several frames between two steps are merged.
        fixedPressed = pressed;
        pressed = new HashSet<string>();
        fixedReleased = released;
        released = new HashSet<string>();
    }

    public bool GetFixedButtonDown(string button) {
        // A button is tracked only after its first query, so the very first call for that button
        // returns false.
        fixedButtons.Add(button);
        return fixedPressed.Contains(button);
    }

    public bool GetFixedButtonUp(string button) {
        fixedButtons.Add(button);
        return fixedReleased.Contains(button);
    }
}
