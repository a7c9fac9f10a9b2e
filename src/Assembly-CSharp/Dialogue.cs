/*
 * Holds one dialogue line with per-language texts, colours and a voice style, and plays a short
 * clip per character through audio sources on the UI. StartDialogue runs textEffect, which copies
 * Kor_text into text and plays one clip per character every 0.15 seconds. The other coroutines
 * animate the UI dialogue text's alpha, scale, font size and panel colour.
 */
using System.Collections;
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    /// <summary>
    /// Each value picks one clip array on the UI in VoiceEffect, and none plays nothing. Unity
    /// stores enum fields by number, so inserting a value shifts existing inspector choices.
    /// </summary>
    public enum voice
    {
        demon = 0,
        female_light,
        female_standard,
        male_deep,
        male_standard,
        quick,
        robot,
        whisper,
        clone,
        none

    }
    /// <summary>
    /// Overwritten with Kor_text each time textEffect runs, so anything set here beforehand is not
    /// voiced.
    /// </summary>
    public string text;
    public string Kor_text;
    public string Eng_text;
    public string Jpn_text;

    //스패니시
    //간단중국어
    //독일어
    //프랑스어
    //이탈리아어
    //포루투칼어
    //폴란드어
    //번체중국어
    //러시아

    public string Spanish_text;
    public string Simplified_Chinese;
    public string German;
    public string French;
    public string Italian;
    public string Portuguese_brazil;
    public string polish;
    public string Traditional_Chinese;
    public string Russian;
    public Color panel_color = new Color(0f, 0f, 0f);
    public Color text_color = new Color(255, 255, 255);
    /// <summary>
    /// Stops textEffect7's blinking loop once it is set true.
    /// </summary>
    public bool end;
    public voice dialouge_voice;
    public bool no_default_color;
    public bool glitter_effect;


    // Start is called before the first frame update
    void Start()
    {

    }



    public void StartDialogue()
    {
        StartCoroutine(textEffect());
    }
    // Update is called once per frame
    void Update()
    {


    }

    /// <summary>
    /// Picks one of four clips from the chosen voice's array by character code mod 4, so a
    /// character always plays the same clip; for example 'A' (65) plays clip 1. Each array needs at
    /// least four entries.
    /// </summary>
    void VoiceEffect(char c)
    {

        switch (dialouge_voice)
        {
            case voice.demon:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_demon[c % 4].Play();
                break;
            case voice.female_light:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_female_light[c % 4].Play();
                break;
            case voice.female_standard:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_female_standard[c % 4].Play();
                break;
            case voice.male_deep:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_male_deep[c % 4].Play();
                break;
            case voice.male_standard:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_male_standard[c % 4].Play();
                break;
            case voice.quick:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_quick[c % 4].Play();
                break;
            case voice.robot:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_robot[c % 4].Play();
                break;
            case voice.whisper:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_whisper[c % 4].Play();
                break;
            case voice.clone:
                ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_clone[c % 4].Play();
                break;
            case voice.none:
                break;

        }
    }
    IEnumerator textEffect()
    {
        text = Kor_text;



        // A 20-character line takes about 3 seconds, and spaces and punctuation also play a clip.
        foreach (char c in text)
        {

            VoiceEffect(c);
            yield return new WaitForSeconds(0.15f);


        }

        yield return null;

    }
    IEnumerator textEffect2()
    {
        // Starts fully transparent and adds 0.01 alpha 100 times, reaching alpha 1 after about one
        // second.
        ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.color = new Vector4(0f, 0f, 0f, 0f);
        for (int i = 0; i < 100; i++)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.color = ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.color + new Color(0f, 0f, 0f, 0.01f);
            yield return new WaitForSeconds(0.01f);
        }

        yield return null;
    }

    IEnumerator textEffect3()
    {
        for (int i = 0; i < 100; i++)
        {
            // Subtracts 0.01 alpha 100 times from the current colour, so fully opaque text becomes
            // transparent.
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.color = ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.color - new Color(0f, 0f, 0f, 0.01f);
            yield return new WaitForSeconds(0.01f);
        }
        yield return null;
    }
    IEnumerator textEffect4()
    {


        ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.rectTransform.localScale = new Vector3(30f, 30f, 1f);
        ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.fontSize = 1;

        // Scale 30/i times font size i stays 30, so the text keeps roughly the same screen size
        // while the font sharpens: scale 30 at size 1, ending at scale 1 at size 30 after about
        // 1.5 seconds.
        for (int i = 1; i <= 30; i++)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.rectTransform.localScale = new Vector3(30f / i, 30f / i, 1f); ;
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.fontSize = i;
            yield return new WaitForSeconds(0.05f);
        }
        yield return null;

    }
    IEnumerator textEffect5()
    {
        for (int i = 30; i > 0; i--)
        {
            // The integer Random.Range excludes its upper bound, so size runs from 1 to 29, and
            // the scale keeps size times scale at 30.
            int size = Random.Range(1, 30);
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.rectTransform.localScale = new Vector3(30f / size, 30f / size, 1f); ;
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.fontSize = size;
            yield return new WaitForSeconds(0.1f);

        }
        yield return null;

    }
    IEnumerator textEffect7()
    {


        // Alternates the configured colours for 0.25 seconds with a fixed blue panel and white
        // text for 0.5 seconds.
        while (end == false)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_panel.GetComponent<UnityEngine.UI.Image>().color = panel_color;

            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.color = text_color;
            yield return new WaitForSeconds(0.25f);
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_panel.GetComponent<UnityEngine.UI.Image>().color = new Color32(0, 171, 237, 255);
            ManagerClass.Instance.playerUi.GetComponent<UI>().dialogue_text.color = new Color32(255, 255, 255, 255);
            yield return new WaitForSeconds(0.5f);

        }
        yield return null;

    }


}
