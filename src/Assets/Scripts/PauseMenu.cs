/*
 * Runs a pause menu driven by the vertical axis and Fire1/Submit. Enabling the object freezes the
 * game with Time.timeScale 0, and disabling it sets the scale back to 1. Because of this, each
 * action that leaves the menu ends by deactivating it. Update moves a highlighted index through
 * menu_list and invokes the selected button's onClick.
 */
using EZCameraShake;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

public class PauseMenu : MonoBehaviour
{
    public GameObject control_guide;
    public Button[] menu_list;
    private int menu_index;
    private float menu_time;
    public AudioSource menu_sfx;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void MainMenu()
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().AllSfxSoundStop();
        // The scene load finishes on a later frame, so the save, the loading screen and the
        // deactivation below still run.
        SceneManager.LoadScene("UserMainMenu");
        DataManager.Instance.SaveGameData();
        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);
        gameObject.SetActive(false);
    }

    public void RestartCheckPoint()
    {
        ManagerClass.Instance.currentGameInfo.ReTryGame();
        gameObject.SetActive(false);
    }

    public void ControlGuide()
    {
        control_guide.SetActive(true);
    }

    private void OnEnable()
    {
        control_guide.SetActive(false);
        Time.timeScale = 0f;
    }

    private void OnDisable()
    {
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    private void Update()
    {
        float h = CrossPlatformInputManager.GetAxisRaw("Horizontal");
        float v = CrossPlatformInputManager.GetAxisRaw("Vertical");

        // Unscaled time is needed because timeScale is 0 here; at the 1.5x rate, the 0.5 threshold
        // allows one step about every 0.33 real seconds.
        menu_time += Time.unscaledDeltaTime * 1.5f;
        if (menu_time > 0.5f)
        {
            // A negative axis moves down the list and a positive one moves up, each stopping at
            // the ends of the list.
            if (v < 0 && menu_index < menu_list.Length - 1)
            {
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(255, 255, 255);
                menu_index++;
                menu_time = 0;
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                menu_sfx.Play();
            }

            if (v > 0 && menu_index > 0)
            {
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(255, 255, 255);
                menu_index--;
                menu_time = 0;
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                menu_sfx.Play();
            }

            // Selection only fires while the axis is centered, and resetting menu_time blocks
            // another press for the same delay.
            if (v == 0)
            {
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                if (CrossPlatformInputManager.GetButtonUp("Fire1") ||
                    CrossPlatformInputManager.GetButtonUp("Submit"))
                {
                    menu_sfx.Play();
                    Debug.Log("fire1");
                    menu_time = 0f;
                    menu_list[menu_index].onClick.Invoke();
                }
            }
        }
    }

    private void OnGUI()
    {
        Cursor.visible = false;
    }
}
