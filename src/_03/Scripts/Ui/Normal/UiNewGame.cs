/*
 * Runs the episode select screen. When the save's ending flag is set, the horizontal axis moves a
 * highlight across menu_list and Fire1 invokes the highlighted button; otherwise only the first
 * button can be confirmed. NewGame turns a button index into a scene index from episode_index,
 * shows the loading UI and loads that scene through the current GameInfo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;


public class UiNewGame : MonoBehaviour
{

    public Button[] menu_list;

    int menu_index;
    float menu_time;
    public AudioSource menu_sfx;
    public GameInfo gameInfo;

    //////newGame//////
    int[] episode_index = { 0, 30, 38, 49, 57, 81, 94, 103, 117, 142 };

    void Start()
    {
        menu_index = 0;

    }

    void Update()
    {
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        // menu_time is a move cooldown that grows 1.5 times faster than real time, so a move is
        // allowed about 0.33 s after the last one (0.5 / 1.5).
        menu_time += Time.deltaTime * 1.5f;



        if (DataManager.Instance.data.ending)
        {
            if (menu_time > .5f)
            {

                if (h > 0 && menu_index < menu_list.Length - 1)
                {

                    // The old button's text goes back to white and the new one turns black, which
                    // marks the highlight.
                    menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(255, 255, 255);
                    menu_index++;
                    menu_time = 0;
                    menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                    menu_sfx.Play();
                }

                if (h < 0 && menu_index > 0)
                {
                    menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(255, 255, 255);
                    menu_index--;
                    menu_time = 0;
                    menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                    menu_sfx.Play();
                }

                if (h == 0)
                {
                    menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                    if (CrossPlatformInputManager.GetButtonUp("Fire1"))
                    {
                        menu_sfx.Play();
                        Debug.Log("fire1");
                        menu_time = 0;
                        menu_list[menu_index].onClick.Invoke();
                    }
                }
            }
        }
        else
        {
            // Without the ending flag, menu_index stays at its Start value of 0, so only the first
            // button responds, and without waiting for the cooldown.
            if (h == 0)
            {
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                if (CrossPlatformInputManager.GetButtonUp("Fire1"))
                {
                    menu_sfx.Play();
                    Debug.Log("fire1");
                    menu_time = 0;
                    menu_list[menu_index].onClick.Invoke();
                }
            }
        }

        // Cancel leaves for the main menu in both branches.
        if (CrossPlatformInputManager.GetButtonUp("Cancel"))
        {
            MainMenu();

        }

    }

    public void NewGame(int index)
    {
        if (DataManager.Instance.data.ending)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);
            ManagerClass.Instance.currentGameInfo.LoadScene(episode_index[index]);
        }
        else
        { //first
            // Before the ending, only index 0 loads; other indices do nothing.
            if (index == 0)
            {

                ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);
                ManagerClass.Instance.currentGameInfo.LoadScene(episode_index[index]);
            }
        }
    }

    public void MainMenu()
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);
        SceneManager.LoadScene("UserMainMenu");
    }
}
