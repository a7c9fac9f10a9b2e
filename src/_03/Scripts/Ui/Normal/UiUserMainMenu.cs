/*
 * Runs the title menu. Start loads saved game data and settings, shows the load button only when a
 * save with a non-zero map_index exists, applies resolution and volumes, hides the shared UI
 * overlays and resets the time scale. newGame and Load each replace ManagerClass's current
 * GameInfo with a fresh copy that survives scene loads. newGame then opens the NewGame screen or
 * scene 0, and Load resumes the saved map_index. Update moves a vertical highlight over menu_list
 * and skips the first button while it is hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;



public class UiUserMainMenu : MonoBehaviour
{

    public GameInfo gameInfo;

    public GameObject loadGameButton;
    public Text version;
    public Text subtitle;
    public Button[] menu_list;

    int menu_index;
    float menu_time;
    public AudioSource menu_sfx;

    public void newGame()
    {
        if (ManagerClass.Instance.currentGameInfo != null)
        {
            Destroy(ManagerClass.Instance.currentGameInfo.gameObject);
        }

        // Any previous GameInfo is destroyed first so only one persists; the new copy is marked to
        // survive scene loads, since LoadScene would otherwise unload it with this scene.
        GameInfo gameInfo = Instantiate(this.gameInfo);
        ManagerClass.Instance.currentGameInfo = gameInfo;
        DontDestroyOnLoad(gameInfo);

        // With the ending flag the player picks an episode on the NewGame screen; without it, play
        // starts from scene index 0.
        if (DataManager.Instance.data.ending)
        {
            SceneManager.LoadScene("NewGame");
        }
        else
        {
            ManagerClass.Instance.currentGameInfo.LoadScene(0);
        }

    }

    public void Quit()
    {
        Application.Quit();
    }

    string[] subtileLang = { "English", "한국어", "Español - España", "日本語", "简体中文", "Deutsch", "Français", "Italiano", "Português-Brasil", "polski", "繁體中文", "Русский" };

    public void Load()
    {
        if (ManagerClass.Instance.currentGameInfo != null)
        {
            Destroy(ManagerClass.Instance.currentGameInfo.gameObject);
        }

        GameInfo gameInfo = Instantiate(this.gameInfo);
        ManagerClass.Instance.currentGameInfo = gameInfo;
        DontDestroyOnLoad(gameInfo);

        // The saved index is stored on the new GameInfo before that scene is loaded.
        gameInfo.current_m_scenes_index = DataManager.Instance.data.map_index;

        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);
        ManagerClass.Instance.currentGameInfo.LoadScene(gameInfo.current_m_scenes_index);
    }

    public void GameOptions()
    {
        SceneManager.LoadScene("Options");
    }

    public void SubtitleSetting()
    {
        SceneManager.LoadScene("Subtitle");
    }

    void Start()
    {

        version.text = "version: " + Application.version;

        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.SetActive(false);
        //Data load
        bool check = DataManager.Instance.LoadGameData();

        if (check)
        {
            // A failed load and a saved map_index of 0 both hide the load button.
            if (DataManager.Instance.data.map_index != 0)
            {
                loadGameButton.SetActive(true);
            }
            else
                loadGameButton.SetActive(false);

        }
        else
            loadGameButton.SetActive(false);

        //Setting load
        bool settingCheck = DataManager.Instance.LoadSettings();

        SettingsApply();
        ////default UI

        ManagerClass.Instance.playerUi.GetComponent<UI>().died_panel.SetActive(false);
        ManagerClass.Instance.playerUi.GetComponent<UI>().DialogueUi.SetActive(false);
        ManagerClass.Instance.playerUi.GetComponent<UI>().stamina_bar.SetActive(false);
        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(false);
        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui2.SetActive(false);

        // Time.deltaTime scales with timeScale, so resetting it to 1 keeps the menu cooldown in
        // Update advancing.
        Time.timeScale = 1f;
    }

    public void SettingsApply()
    {
        Settings settings = DataManager.Instance.settingsData;
        // A saved resolution is applied only when its width is positive; otherwise the screen
        // keeps its current mode.
        if (settings.resolution.width > 0)
            Screen.SetResolution(settings.resolution.width, settings.resolution.height, settings.fullScreen, settings.resolution.refreshRate);
        ManagerClass.Instance.audioMixer.SetFloat("music_volume", settings.music_volume);
        ManagerClass.Instance.audioMixer.SetFloat("sfx_volume", settings.sfx_volume);
    }
    void OnGUI()
    {
        // The cursor is hidden again on every GUI event.
        Cursor.visible = false;
    }
    void Update()
    {
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        menu_time += Time.deltaTime * 1.5f;

        // If the first button is hidden while selected, the highlight jumps to index 1.
        if (!menu_list[0].gameObject.activeSelf && menu_index == 0)
        {
            menu_index = 1;
        }


        if (menu_time > .5f)
        {

            if (v < 0 && menu_index < menu_list.Length - 1)
            {

                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(255, 255, 255);
                menu_index++;
                menu_time = 0;
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                menu_sfx.Play();
            }

            // Moving up stops at 0 when the first button is visible and at 1 when it is hidden, so
            // a hidden button is never highlighted.
            if (v > 0)
            {

                if (menu_list[0].gameObject.activeSelf)
                {
                    if (menu_index > 0)
                    {
                        menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(255, 255, 255);
                        menu_index--;
                        menu_time = 0;
                        menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                        menu_sfx.Play();
                    }
                }
                else
                {
                    if (menu_index > 1)
                    {
                        menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(255, 255, 255);
                        menu_index--;
                        menu_time = 0;
                        menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                        menu_sfx.Play();
                    }


                }
            }

            if (v == 0)
            {
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                // Fire1 and Submit both confirm, but only with the vertical axis at rest and the
                // cooldown passed.
                if (CrossPlatformInputManager.GetButtonUp("Fire1") || CrossPlatformInputManager.GetButtonUp("Submit"))
                {
                    menu_sfx.Play();
                    Debug.Log("fire1");
                    menu_time = 0;
                    menu_list[menu_index].onClick.Invoke();
                }
            }
        }


    }


}
