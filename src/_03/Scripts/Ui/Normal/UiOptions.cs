/*
 * Fills the options controls from saved settings on Start. OptionSave writes them back, saves
 * them, applies the chosen resolution and returns to the main menu; Back leaves without saving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiOptions : MonoBehaviour
{
    public Dropdown Lang;
    public Dropdown Res;
    public Toggle fullScreen;

    public Scrollbar music_volume;
    public Scrollbar sfx_volume;

    List<Resolution> res_list = new List<Resolution>();

    void Start()
    {
        // The dropdown index is cast to and from Language, so the option order must follow the
        // enum order.
        Lang.value = (int)DataManager.Instance.settingsData.language;

        music_volume.value = DataManager.Instance.settingsData.music_volume;
        sfx_volume.value = DataManager.Instance.settingsData.sfx_volume;


        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            res_list.Add(Screen.resolutions[i]);
        }

        Res.options.Clear();


        // res_list and the dropdown are filled in the same order, so Res.value indexes res_list
        // directly. When several entries match the current width, height and refresh rate, the
        // last one is selected; with no match the value is left unchanged.
        int count = 0;
        foreach (Resolution r in res_list)
        {
            Dropdown.OptionData dt = new Dropdown.OptionData();
            dt.text = r.ToString();
            Res.options.Add(dt);

            //select current size
            if (Screen.currentResolution.width == r.width)
            {
                if (Screen.currentResolution.height == r.height)
                {
                    if (Screen.currentResolution.refreshRate == r.refreshRate)
                    {
                        Res.value = count;
                    }
                }
            }

            count++;
        }
        Res.RefreshShownValue();


        // Only FullScreenWindow counts as full screen here; other full-screen modes leave the
        // toggle off.
        fullScreen.isOn = Screen.fullScreenMode.Equals(FullScreenMode.FullScreenWindow) ? true : false;


    }

    public void OptionSave()
    {

        DataManager.Instance.settingsData.language = (Language)Lang.value;

        DataManager.Instance.settingsData.resolution = res_list[Res.value];
        DataManager.Instance.settingsData.fullScreen = fullScreen.isOn;

        DataManager.Instance.settingsData.music_volume = music_volume.value;
        DataManager.Instance.settingsData.sfx_volume = sfx_volume.value;


        DataManager.Instance.SaveSettings();

        Screen.SetResolution(res_list[Res.value].width, res_list[Res.value].height, fullScreen.isOn, res_list[Res.value].refreshRate);

        //back

        SceneManager.LoadScene("UserMainMenu");
    }
    public void Back()
    {

        SceneManager.LoadScene("UserMainMenu");
    }
}
