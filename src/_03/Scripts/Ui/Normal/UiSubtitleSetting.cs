/*
 * Runs the language menu. The vertical axis moves a highlight over menu_list, and Fire1 or Submit
 * invokes the highlighted button. SettingSubtitle stores the chosen Language, saves it and reloads
 * the main menu; Cancel returns without saving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;


public class UiSubtitleSetting : MonoBehaviour
{
    public Button[] menu_list;

    int menu_index;
    float menu_time;
    public AudioSource menu_sfx;
    void Start()
    {
        // Starting at the saved language's index means the button order must match the Language
        // enum.
        menu_index = (int)DataManager.Instance.settingsData.language;
    }
    void Update()
    {
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        menu_time += Time.deltaTime * 1.5f;

        if (menu_time > .5f)
        {

            // Down (negative v) moves to the next button, with the same cooldown as the other
            // menus: about 0.33 s between moves.
            if (v < 0 && menu_index < menu_list.Length - 1)
            {

                // Text turns white when a button is left and black when it is highlighted.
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

            // Confirming needs the axis at rest. Because this sits behind the cooldown, the first
            // highlight and any confirm wait for menu_time to pass 0.5.
            if (v == 0)
            {
                menu_list[menu_index].GetComponentInChildren<Text>().color = new Color(0, 0, 0);
                if (CrossPlatformInputManager.GetButtonUp("Fire1") || CrossPlatformInputManager.GetButtonUp("Submit"))
                {
                    menu_sfx.Play();
                    Debug.Log("fire1");
                    menu_time = 0;
                    menu_list[menu_index].onClick.Invoke();
                }
            }
        }
        if (CrossPlatformInputManager.GetButtonUp("Cancel"))
        {
            MainMenu();

        }

    }
    public void SettingSubtitle(int index)
    {
        DataManager.Instance.settingsData.language = (Language)index;
        DataManager.Instance.SaveSettings();

        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);
        SceneManager.LoadScene("UserMainMenu");

    }
    public void MainMenu()
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().loading_ui.SetActive(true);
        SceneManager.LoadScene("UserMainMenu");
    }
}
