/*
 * Tests booting, the main menu, the pause menu, new and continued games, episodes, options,
 * subtitles and saving. Save files are written into the data folder before a scene loads, and read
 * back afterwards with Saved or JsonUtility. Key presses and axes are simulated, and the time a
 * test runs decides how far a held axis moves the highlight. SceneManagerReload reloads the main
 * menu so that it reads the files again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// Jobs M: menus, settings, saves.
public class MenuTests : Game
{
    static UiUserMainMenu MainMenu { get { return Object.FindObjectOfType<UiUserMainMenu>(); } }
    /// <summary>
    /// A button counts as highlighted only when its label is exactly black.
    /// </summary>
    static bool Highlighted(Button b) { return b.GetComponentInChildren<Text>().color == new Color(0, 0, 0); }

    [Fact]
    public void BootKeepsTheManagerAndOpensTheMainMenuAfterTenSeconds()
    {
        // At 9.5 s the intro is still showing, with the cursor hidden and 60 fps set. By 10.1 s
        // the main menu has loaded, and the manager is still the same object.
        Run(9.5f);
        Assert.Equal(Scenes.Intro, Scene);
        Assert.False(Cursor.visible);
        Assert.Equal(60, Application.targetFrameRate);
        Run(0.6f);
        Assert.Equal(Scenes.MainMenu, Scene);
        Assert.True(ManagerClass.Instance == Scenes.manager);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MainMenuReadsTheSaveAndAppliesTheSettings()
    {
        Save("GameData.json", "{\"map_index\": 3, \"ending\": false}");
        Save("SettingsData.json", "{\"language\": 1, \"resolution\": {\"width\": 1280, \"height\": 720, \"refreshRate\": 60}, \"fullScreen\": false, \"music_volume\": 0.25, \"sfx_volume\": 0.75}");
        ToMainMenu();
        // The time scale is slowed on purpose before the reload, to show that the main menu sets
        // it back to 1.
        Time.timeScale = 0.5f;
        SceneManagerReload();
        Assert.Equal("version: " + Application.version, MainMenu.version.text);
        Assert.False(Hud.cam.activeSelf);
        Assert.True(MainMenu.loadGameButton.activeSelf);
        // Saved language 1 is read as Korean. The saved resolution, window mode and both volumes
        // are applied, with the volumes written as they are into the mixer's exposed parameters.
        Assert.Equal(Language.Korean, DataManager.Instance.settingsData.language);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        Assert.True(Scenes.manager.audioMixer.GetFloat("music_volume", out float music) && music == 0.25f);
        Assert.True(Scenes.manager.audioMixer.GetFloat("sfx_volume", out float sfx) && sfx == 0.75f);
        Assert.False(Hud.stamina_bar.activeSelf || Hud.loading_ui.activeSelf || Hud.died_panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LoadButtonOnlyForASaveAwayFromTheFirstMap()
    {
        ToMainMenu();
        // No save and a save on map 0 both hide the Load button. With no settings file the screen
        // keeps its 1920 width.
        Assert.False(MainMenu.loadGameButton.activeSelf);
        Save("GameData.json", "{\"map_index\": 0, \"ending\": false}");
        SceneManagerReload();
        Assert.False(MainMenu.loadGameButton.activeSelf);
        Assert.Equal(1920, Screen.width);
    }

    static void SceneManagerReload()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.MainMenu);
        Run(0.1f);
    }

    [Fact]
    public void MenuKeysMoveTheHighlightEveryHalfSecondAndClick()
    {
        ToMainMenu();
        var buttons = MainMenu.menu_list;
        // Holding down moves from button 1 to 2 after 0.3 s and to 3 after 0.6 s. Pushing up then
        // returns to 2, and after the axis is released, Fire1 clicks button 2, which opens
        // Options.
        Run(0.5f);
        Assert.True(Highlighted(buttons[1])); // the inactive Load button is skipped
        Input.SetAxis("Vertical", -1);
        Run(0.3f);
        Assert.True(Highlighted(buttons[2]));
        Assert.False(Highlighted(buttons[1]));
        Run(0.3f);
        Assert.True(Highlighted(buttons[3]));
        Input.SetAxis("Vertical", 1);
        Run(0.34f);
        Assert.True(Highlighted(buttons[2]));
        Input.SetAxis("Vertical", 0);
        Run(0.4f);
        Press("Fire1");
        Assert.Equal(Scenes.Options, Scene);
    }

    [Fact]
    public void PauseMenuKeysUseUnscaledTimeAndSubmit()
    {
        StartNewGame();
        Run(1);
        // Cancel opens the pause panel and stops time. The highlight still moves, since the menu
        // is expected to run on unscaled time.
        Press("Cancel");
        Assert.True(Hud.pause_panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        var pause = Hud.pause_panel.GetComponent<PauseMenu>();
        Input.SetAxis("Vertical", -1);
        Run(0.4f);
        Input.SetAxis("Vertical", 0);
        Assert.True(Highlighted(pause.menu_list[1]));
        Run(0.4f);
        // Submitting item 1 closes the panel, shows the loading screen, restores time and then
        // loads Map0.
        Press("Submit");
        Assert.False(Hud.pause_panel.activeSelf);
        Assert.True(Hud.loading_ui.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Run(0.1f);
        Assert.Equal("Map0", Scene);
    }

    [Fact]
    public void NewGameMakesAGameInfoAndLoadsTheFirstMap()
    {
        ToMainMenu();
        // The GameInfo is read right after newGame, before any frame runs, and the save already
        // holds map 0 once the scene has loaded.
        MainMenu.newGame();
        var first = ManagerClass.Instance.currentGameInfo;
        Run(0.1f);
        Assert.Equal("Map0", Scene);
        Assert.Contains("\"map_index\": 0", Saved("GameData.json"));
        Assert.Equal("GameInfo(Clone)", first.name);
        ManagerClass.Instance.currentGameInfo.ExitGame();
        Run(0.1f);
        // A second new game after exiting must destroy the earlier GameInfo and create a new one,
        // without errors.
        MainMenu.newGame();
        Run(0.1f);
        Assert.False(first); // the old one is destroyed
        Assert.True(ManagerClass.Instance.currentGameInfo);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewGameAfterTheEndingOpensTheEpisodes()
    {
        Save("GameData.json", "{\"map_index\": 0, \"ending\": true}");
        ToMainMenu();
        MainMenu.newGame();
        Run(0.1f);
        // With the ending reached, New Game opens the episode scene instead of Map0.
        Assert.Equal(Scenes.NewGame, Scene);
    }

    [Fact]
    public void ContinueLoadsTheSavedMap()
    {
        Save("GameData.json", "{\"map_index\": 5, \"ending\": false}");
        ToMainMenu();
        Run(0.5f);
        // With map 5 saved, the Load button is shown and Fire1 presses it. The loading screen
        // appears at once, and once Map5 has loaded it is hidden.
        Press("Fire1");
        Assert.True(Hud.loading_ui.activeSelf);
        Assert.Equal(5, ManagerClass.Instance.currentGameInfo.current_m_scenes_index);
        Run(0.1f);
        Assert.Equal("Map5", Scene);
        Assert.False(Hud.loading_ui.activeSelf);
    }

    [Fact]
    public void EpisodesAfterTheEndingPickAnyEpisode()
    {
        Save("GameData.json", "{\"map_index\": 0, \"ending\": true}");
        ToMainMenu();
        MainMenu.newGame();
        Run(0.1f);
        // Cancel in the episode scene returns to the main menu. Re-entering it and stepping right
        // once picks the episode that loads Map30.
        Press("Cancel");
        Run(0.1f);
        Assert.Equal(Scenes.MainMenu, Scene);
        MainMenu.newGame();
        Run(0.5f);
        Input.SetAxis("Horizontal", 1);
        Run(0.3f);
        Input.SetAxis("Horizontal", 0);
        Run(0.1f);
        Press("Fire1");
        Run(0.1f);
        Assert.Equal("Map30", Scene);
    }

    [Fact]
    public void EpisodesBeforeTheEndingStartOnlyTheFirst()
    {
        Save("GameData.json", "{\"map_index\": 0, \"ending\": true}");
        ToMainMenu();
        MainMenu.newGame();
        Run(0.1f);
        // The ending flag is cleared only after the episode scene has opened, so the menu must
        // check it when an episode is started.
        DataManager.Instance.data.ending = false;
        var episodes = Object.FindObjectOfType<UiNewGame>();
        // Entry 2 is expected to leave the scene where it is, and moving right still starts Map0.
        episodes.menu_list[2].onClick.Invoke();
        Run(0.1f);
        Assert.Equal(Scenes.NewGame, Scene);
        Input.SetAxis("Horizontal", 1);
        Run(0.6f);
        Input.SetAxis("Horizontal", 0);
        Press("Fire1");
        Run(0.1f);
        Assert.Equal("Map0", Scene);
    }

    [Fact]
    public void OptionsShowTheSettingsAndSaveThem()
    {
        Save("SettingsData.json", "{\"language\": 3, \"resolution\": {\"width\": 1600, \"height\": 900, \"refreshRate\": 60}, \"fullScreen\": true, \"music_volume\": 0.5, \"sfx_volume\": 0.2}");
        // A 1920 x 1080 mode at 144 Hz is added to the screen's modes, so the resolution dropdown
        // has four entries and the saved 1600 x 900 sits at index 1.
        Screen.resolutions = Screen.resolutions.Append(new Resolution { width = 1920, height = 1080, refreshRate = 144 }).ToArray();
        ToMainMenu();
        MainMenu.GameOptions();
        Run(0.1f);
        var options = Object.FindObjectOfType<UiOptions>();
        Assert.Equal(3, options.Lang.value);
        Assert.Equal(0.5f, options.music_volume.value);
        Assert.Equal(0.2f, options.sfx_volume.value);
        Assert.Equal(1, options.Res.value); // 1600 x 900 among Screen.resolutions
        Assert.Equal(4, options.Res.options.Count);
        Assert.True(options.fullScreen.isOn);

        // Language index 6 is saved as French and resolution index 3 is the added 144 Hz mode.
        // Saving returns to the main menu and applies the size and windowed mode.
        options.Lang.value = 6;
        options.Res.value = 3; // 1920 x 1080 @ 144Hz
        options.fullScreen.isOn = false;
        options.music_volume.value = 0.9f;
        options.OptionSave();
        Run(0.1f);
        Assert.Equal(Scenes.MainMenu, Scene);
        Assert.Equal(1920, Screen.width);
        Assert.False(Screen.fullScreen);
        var saved = JsonUtility.FromJson<Settings>(Saved("SettingsData.json"));
        Assert.Equal(Language.French, saved.language);
        Assert.Equal(144, saved.resolution.refreshRate);
        Assert.Equal(0.9f, saved.music_volume);
        Assert.False(saved.fullScreen);
        MainMenu.GameOptions();
        Run(0.1f);
        // Reopening Options finds the saved mode again at index 3, refresh rate included.
        Assert.Equal(3, Object.FindObjectOfType<UiOptions>().Res.value);
    }

    [Fact]
    public void TheExampleSetsTheLanguageInOptionsAndSavesIt()
    {
        Engine.Reset(); // Program.Main boots the game itself
        var (stdin, stdout, output) = (System.Console.In, System.Console.Out, new System.IO.StringWriter());
        // The script waits past the 10 s intro, opens Options, sets the language, saves and quits.
        // The console is restored in finally even if Main throws.
        System.Console.SetIn(new System.IO.StringReader("wait 10.1\nclick Options\nset Lang 6\nclick Save\nquit\n"));
        System.Console.SetOut(output);
        try { Program.Main(); }
        finally { System.Console.SetIn(stdin); System.Console.SetOut(stdout); }
        Assert.Equal(Language.French, JsonUtility.FromJson<Settings>(Saved("SettingsData.json")).language);
        var printed = output.ToString().Split('\n');
        // The last scene printed must be the main menu, and its last printed labels must already
        // be in French.
        Assert.StartsWith("scene UserMainMenu", printed.Last(l => l.StartsWith("scene ")));
        Assert.Contains("Nouvelle partie", printed.Last(l => l.StartsWith("labels: ")));
    }

    [Fact]
    public void OptionsBackLeavesTheSettingsUnsaved()
    {
        ToMainMenu();
        MainMenu.GameOptions();
        Run(0.1f);
        var options = Object.FindObjectOfType<UiOptions>();
        options.Lang.value = 2;
        options.Back();
        Run(0.1f);
        Assert.Equal(Scenes.MainMenu, Scene);
        // Back writes no settings file, and the language stays at its English default.
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(dataPath, "SettingsData.json")));
        Assert.Equal(Language.English, DataManager.Instance.settingsData.language);
    }

    [Fact]
    public void SubtitlesStartAtTheSavedLanguageAndSaveTheChoice()
    {
        Save("SettingsData.json", "{\"language\": 3}");
        ToMainMenu();
        MainMenu.SubtitleSetting();
        Run(0.5f);
        var menu = Object.FindObjectOfType<UiSubtitleSetting>();
        // Saved language 3 starts the highlight on entry 3. One step down and Fire1 save entry 4,
        // read back as Simplified Chinese, and then the main menu opens.
        Assert.True(Highlighted(menu.menu_list[3]));
        Input.SetAxis("Vertical", -1);
        Run(0.3f);
        Input.SetAxis("Vertical", 0);
        Run(0.4f);
        Press("Fire1");
        Run(0.1f);
        Assert.Equal(Scenes.MainMenu, Scene);
        Assert.Equal(Language.Simplified_Chinese, JsonUtility.FromJson<Settings>(Saved("SettingsData.json")).language);
    }

    [Fact]
    public void SubtitlesCancelGoesBack()
    {
        ToMainMenu();
        MainMenu.SubtitleSetting();
        Run(0.1f);
        Press("Cancel");
        Run(0.1f);
        Assert.Equal(Scenes.MainMenu, Scene);
    }

    [Fact]
    public void LocalisedTextShowsTheSavedLanguage()
    {
        Save("SettingsData.json", "{\"language\": 1}");
        ToMainMenu();
        Run(0.1f);
        Assert.Equal("새 게임", MainMenu.menu_list[1].GetComponentInChildren<Text>().text);
        DataManager.Instance.settingsData.language = Language.Russian;
        var text = MainMenu.menu_list[1].GetComponentInChildren<LanguageText>();
        // Turning the component off and on makes it read the language again, so the label follows
        // the changed setting.
        text.enabled = false;
        text.enabled = true;
        Assert.Equal("Новая игра", text.GetComponent<Text>().text);
    }

    [Fact]
    public void SavesKeepTheMapAndTheEnding()
    {
        StartNewGame();
        ManagerClass.Instance.currentGameInfo.LoadScene(7);
        Run(0.1f);
        Assert.Equal("Map7", Scene);
        // Loading map 7 saves index 7 with the ending not reached.
        Assert.True(DataManager.Instance.LoadGameData());
        Assert.Equal(7, DataManager.Instance.data.map_index);
        Assert.False(DataManager.Instance.data.ending);

        ManagerClass.Instance.currentGameInfo.LoadScene(163);
        Run(0.1f);
        // The data is reset first so the values can only come from the file. Loading index 163 is
        // expected to save map 0 with the ending reached.
        DataManager.Instance.data = new Data();
        DataManager.Instance.LoadGameData();
        Assert.Equal(0, DataManager.Instance.data.map_index);
        Assert.True(DataManager.Instance.data.ending);
    }

    [Fact]
    public void PauseMenuMainMenuSavesTheMap()
    {
        StartNewGame();
        ManagerClass.Instance.currentGameInfo.LoadScene(12);
        Run(1.5f);
        Hud.pause_panel.SetActive(true);
        // Leaving through the pause menu saves the current map, 12, so the main menu then offers
        // Load.
        Hud.pause_panel.GetComponent<PauseMenu>().MainMenu();
        Run(0.1f);
        Assert.Equal(Scenes.MainMenu, Scene);
        Assert.Contains("\"map_index\": 12", Saved("GameData.json"));
        Assert.True(MainMenu.loadGameButton.activeSelf);
    }
}
