/*
 * Fills the Text component on this GameObject with the string for the language in the saved
 * settings. It does this on Start and again each time the object is enabled, so a language change
 * appears when the UI is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageText : MonoBehaviour {

    public string text;
    public string Kor_text;
    public string Eng_text;
    public string Jpn_text;
    public string Spanish_text;

	public string Simplified_Chinese;
	public string German;
	public string French;
	public string Italian;
	public string Portuguese_brazil;
	public string polish;

	public string Traditional_Chinese;
	public string Russian;


    void Start () {
        ChangeText();
    }

    void Update() {

    }

    private void ChangeText() {
        // A language without a case leaves text unchanged, which is either the serialized text
        // value or the last string chosen.
        switch(DataManager.Instance.settingsData.language) {
            case Language.Korean:
                text = Kor_text;
                break;
            case Language.English:
                text = Eng_text;
                break;
            case Language.Japanese:
            text = Jpn_text;
            break;
            case Language.Spanish_Spain:
                text = Spanish_text;
                break;
			case Language.Simplified_Chinese:
				text = Simplified_Chinese;
                break;

			case Language.German:
				text = German;
				break;
			case Language.French:
				text = French;
				break;
			case Language.Italian:
				text = Italian;
				break;
			case Language.Portuguese_brazil:
				text = Portuguese_brazil;
				break;
			case Language.polish:
				text = polish;
				break;

			case Language.Traditional_Chinese:
				text = Traditional_Chinese;
				break;
			case Language.Russian:
				text = Russian;
				break;

            default:
                break;
        }
        // Requires a Text component on the same GameObject; GetComponent returns null otherwise.
        gameObject.GetComponent<Text>().text = text;
    }

    private void OnEnable() {
        ChangeText();
    }
}
