// The subtitle languages, in the order of the subtitle menu (UiUserMainMenu.subtileLang).
public enum Language
{
    English,
    Korean,
    Spanish_Spain,
    Japanese,
    Simplified_Chinese,
    German,
    French,
    Italian,
    Portuguese_brazil,
    polish,
    Traditional_Chinese,
    Russian
}
