/*
 * Builds each scene's objects in code whenever SceneManager reports a load: Boot hooks sceneLoaded
 * to Build, and Build picks one builder by scene name. Every "Map…" name gets the same small map.
 * A builder makes its root inactive with Asleep, adds components and sets their fields, and
 * activates the root only at the end, so components wake with their references already filled in.
 * Leaf helpers such as Child, Label, MenuButton, Sound and Effect make the pieces. Prefab
 * registers templates as assets. The static manager, hud and map fields hold what the latest Intro
 * and map builds made; Program reads hud to pick which HUD screens to print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does Unity's part: builds the game's scenes in code from the game's own classes, as the editor's scene files would.
// Every object is wired before it wakes; prefabs are assets that scripts Instantiate.
public static class Scenes
{
    public const string Intro = "Intro", MainMenu = "UserMainMenu", NewGame = "NewGame", Options = "Options", Subtitle = "Subtitle";
    public const string Shop = "Shop", Hunters = "Hunters", PlayerSelect = "PlayerSelect";
    /// <summary>
    /// Raising this only lengthens the name list in GameInfoPrefab; Build needs no new case,
    /// because it sends any name starting with "Map" to BuildMap.
    /// </summary>
    public const int MapCount = 164; // GameInfo.m_scenes: the maps "Map0" .. "Map163", each built as the one small map

    /// <summary>
    /// Set only by BuildIntro, so this stays null until the Intro scene has loaded.
    /// </summary>
    public static ManagerClass manager;
    /// <summary>
    /// Assigned inside BuildHud; Program.Show reads its ItemUi, SkillUi, pause_panel and ItemView
    /// to pick which HUD labels to print.
    /// </summary>
    public static UI hud;

    // Starts the game as Unity does: the first scene loads at the end of the first frame.
    public static void Boot()
    {
        // Subscribing before LoadScene lets the Intro load itself reach Build. The handler stays
        // for every later load, so each LoadScene call anywhere rebuilds that scene; the load mode
        // is ignored.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene(Intro);
        // Without this step, Main would read its first command before any scene object exists.
        Engine.Step();
    }

    static void Build(string name)
    {
        switch (name)
        {
            case Intro: BuildIntro(); break;
            case MainMenu: BuildMainMenu(); break;
            case NewGame: BuildNewGame(); break;
            case Options: BuildOptions(); break;
            case Subtitle: BuildSubtitle(); break;
            case Shop: BuildShop(); break;
            case Hunters: BuildHunters(); break;
            case PlayerSelect: BuildPlayerSelect(); break;
            // "Map12" builds the map. A name that matches no case and has no "Map" prefix builds
            // nothing, which leaves an empty scene.
            default: if (name.StartsWith("Map")) BuildMap(); break;
        }
    }

    // ---- helpers: objects stay asleep until their root is activated

    public static GameObject Asleep(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // Deactivated before parenting and before any AddComponent, so nothing on it or under it
        // wakes until a builder calls SetActive(true).
        go.SetActive(false);
        // worldPositionStays false keeps the new object's local position at zero under its parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3))
    {
        // Child leaves its own object active. Under an asleep root it still waits, because
        // activity comes from the hierarchy.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static GameObject Prefab(string name)
    {
        // Not parented to any scene root, so templates made here never join a scene's hierarchy;
        // scripts copy them instead.
        return Engine.MakeAsset(new GameObject(name));
    }

    public static T Wake<T>(T component) where T : Component
    {
        // Returns the component itself, so BuildIntro can create, add and wake Intro in one
        // expression.
        component.gameObject.SetActive(true);
        return component;
    }

    public static AudioSource Sound(string name, Transform parent)
    {
        var s = Child(name, parent).AddComponent<AudioSource>();
        // Without this, each sound would start as its object wakes; scripts call Play themselves.
        s.playOnAwake = false;
        return s;
    }

    public static AudioSource[] Sounds(string name, Transform parent, int count)
    {
        // The index is appended to the name: Sounds("hit", t, 3) gives hit0, hit1 and hit2 under
        // t.
        return Enumerable.Range(0, count).Select(i => Sound(name + i, parent)).ToArray();
    }

    // A blank particle effect that removes itself once played; with a flash light where the game flashes it.
    public static ParticleSystem Effect(string name, bool flash = false)
    {
        var go = Prefab(name);
        var ps = go.AddComponent<ParticleSystem>();
        var main = ps.main;
        // A one-second system; MyParticle then removes it after playing, as the summary above
        // says.
        main.duration = 1;
        go.AddComponent<MyParticle>();
        if (flash)
        {
            var f = go.AddComponent<FlashEffect>();
            // The light sits on the same prefab, so each copy of the effect carries its own light
            // for FlashEffect to drive up to intensity 2.
            f.obj = go.AddComponent<Light>();
            f.max_intensity = 2;
        }
        return ps;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        var t = Child(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Panel(string name, Transform parent)
    {
        return Child(name, parent).AddComponent<Image>();
    }

    public static Button MenuButton(string text, Transform parent, Action onClick)
    {
        var b = Child(text, parent).AddComponent<Button>();
        // The caption child is named "Text". Program.Click matches a button by its object name or
        // by this caption, and both equal the text argument here.
        Label("Text", b.transform, text).color = new Color(255, 255, 255);
        // The lambda wraps the Action, so a method group such as ui.OnItemUi becomes an onClick
        // listener; Program.Click fires it through onClick.Invoke.
        b.onClick.AddListener(() => onClick());
        return b;
    }

    public static Slider Bar(string name, Transform parent)
    {
        return Child(name, parent).AddComponent<Slider>();
    }

    public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false)
    {
        var go = Child(name, parent, position);
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Weapon and shield boxes pass true and become triggers that sense overlaps without
        // pushing; the ground and the aircraft stay solid.
        box.isTrigger = trigger;
        return go;
    }

    // ---- the boot scene: the manager with the HUD, the camp UI and the camera under it, and Intro beside it

    static void BuildIntro()
    {
        // ManagerClass, User, the camera, the HUD and the camp all hang under this sleeping root,
        // so they wake together when it is activated below.
        var root = Asleep("ManagerClass");
        manager = root.AddComponent<ManagerClass>();
        var user = root.AddComponent<User>();
        // The user starts with an empty item list rather than null.
        user.userItemList = new List<Item>();
        manager.audioMixer = new AudioMixer();

        // Placed 3 up and 5 back from the root's origin. The MainCamera tag lets Camera.main find
        // it.
        var camera = Child("Main Camera", root.transform, new Vector3(0, 3, -5));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<SmoothFollow>();
        camera.AddComponent<CameraShaker>();

        // HUD and camp are built under the still-inactive root, so none of their components wake
        // during wiring.
        manager.playerUi = BuildHud(root.transform, camera);
        manager.player_encampmentUi = BuildCamp(root.transform, camera);
        var drop = Prefab("DropItem");
        drop.AddComponent<BoxCollider>().isTrigger = true;
        drop.AddComponent<DropItem>();
        manager.dropItemPrefab = drop;
        // One activation wakes the manager, user, camera, HUD and camp with all their references
        // set.
        root.SetActive(true);

        // Intro gets its own root beside the manager rather than under it, and wakes only after
        // the manager is active.
        Wake(Asleep("Intro").AddComponent<Intro>());
    }

    static GameObject BuildHud(Transform parent, GameObject camera)
    {
        var go = Child("playerUi", parent);
        var t = go.transform;
        // Also stored in the static hud, so Program can reach the HUD screens without searching.
        var ui = hud = go.AddComponent<UI>();
        ui.cam = camera;
        ui.stamina_bar = Bar("stamina_bar", t).gameObject;
        ui.died_panel = Panel("died_panel", t).gameObject;
        ui.fade_panel = Panel("fade_panel", t).gameObject;
        ui.hunted_panel = Panel("hunted_panel", t).gameObject;
        ui.capture_panel = Panel("capture_panel", t).gameObject;
        ui.FindMonster_panel = Panel("FindMonster_panel", t).gameObject;
        // The item view has a "Text" label. Program.Show lists labels under this object even
        // though it sits under the manager root.
        ui.ItemView = Child("ItemView", t);
        Panel("Image", ui.ItemView.transform);
        Label("Text", ui.ItemView.transform);
        MenuButton("Items", t, ui.OnItemUi);
        MenuButton("Skills", t, ui.OnSkillUi);
        // Previous and Next step the item view by -1 and +1 through the same method.
        MenuButton("Previous", t, () => ui.itemViewNext(-1));
        MenuButton("Next", t, () => ui.itemViewNext(1));
        MenuButton("Use", t, ui.ItemUse);
        ui.action_ui = Child("action_ui", t);
        ui.action_ui.AddComponent<TextMesh>();
        ui.frontSight = Child("frontSight", t);
        // The monster health bar, revival bar, damage text, pick-up text and map name are prefabs,
        // not HUD children. They never appear on screen until a script copies them.
        ui.hp_bar_monster = Prefab("hp_bar_monster");
        ui.hp_bar_monster.AddComponent<Slider>();
        // The health bar template carries "name" and "damage" labels as children.
        Label("name", ui.hp_bar_monster.transform);
        Label("damage", ui.hp_bar_monster.transform);
        ui.revival_bar_monster = Prefab("revival_bar_monster");
        ui.revival_bar_monster.AddComponent<Slider>();
        ui.DamageText = Prefab("DamageText");
        ui.DamageText.AddComponent<Text>();
        ui.pickItem = Prefab("pickItem");
        ui.pickItem.AddComponent<Text>();
        ui.mapName = Prefab("mapName");
        ui.mapName.AddComponent<Text>();
        Panel("Image", ui.mapName.transform);
        ui.DialogueUi = Child("DialogueUi", t);
        ui.dialogue_panel = Panel("dialogue_panel", t).gameObject;
        ui.dialogue_text = Label("dialogue_text", ui.dialogue_panel.transform);
        ui.ItemUi = BuildItemMenus(t);
        ui.loading_ui = Child("loading_ui", t);
        ui.loading_ui2 = Child("loading_ui2", t);

        // SkillUi stays active, but its Skill2 and Skill3 children are switched off below, so
        // those skill objects start hidden.
        var skills = Child("SkillUi", t);
        ui.SkillUi = skills;
        var menu = skills.AddComponent<SkillMenu>();
        var skill2 = Child("Skill2", skills.transform);
        menu.skill2 = skill2.AddComponent<Skill2>();
        // Only Skill2 gets an mp_bar.
        menu.skill2.mp_bar = Bar("mp_bar", skill2.transform).gameObject;
        skill2.SetActive(false);
        var skill3 = Child("Skill3", skills.transform);
        menu.skill3 = skill3.AddComponent<Skill3>();
        skill3.SetActive(false);

        var pause = Child("pause_panel", t);
        var pauseMenu = pause.AddComponent<PauseMenu>();
        pauseMenu.control_guide = Child("control_guide", pause.transform);
        pauseMenu.menu_sfx = Sound("menu_sfx", pause.transform);
        // menu_list holds these three buttons in this order.
        pauseMenu.menu_list = new[]
        {
            MenuButton("Main Menu", pause.transform, pauseMenu.MainMenu),
            MenuButton("Restart Checkpoint", pause.transform, pauseMenu.RestartCheckPoint),
            MenuButton("Control Guide", pause.transform, pauseMenu.ControlGuide),
        };
        // Switched off before the root wakes, so PauseMenu stays asleep and hidden until something
        // shows the panel.
        pause.SetActive(false);
        ui.pause_panel = pause;

        // This loop fills the rest of UI's public fields by reflection. Null ParticleSystem fields
        // get an Effect prefab named after the field. Null AudioSource fields get a Sound child.
        // AudioSource[] fields are replaced even when already set: with 25 sources if the name
        // contains "metal", else 12 if it contains "sand", else 4. Because "metal" is checked
        // first, a name containing both words gets 25.
        foreach (var f in typeof(UI).GetFields())
        {
            if (f.FieldType == typeof(ParticleSystem) && f.GetValue(ui) == null)
                f.SetValue(ui, Effect(f.Name));
            else if (f.FieldType == typeof(AudioSource) && f.GetValue(ui) == null)
                f.SetValue(ui, Sound(f.Name, t));
            else if (f.FieldType == typeof(AudioSource[]))
                f.SetValue(ui, Sounds(f.Name, t, f.Name.Contains("metal") ? 25 : f.Name.Contains("sand") ? 12 : 4));
        }
        return go;
    }

    // The inventory: item types, the items of a type, one item's details.
    static GameObject BuildItemMenus(Transform parent)
    {
        // Three levels: type buttons open ItemMenu, and ItemMenu hands one item's details to
        // ItemManager, which links back to ItemMenu.
        var go = Child("ItemUi", parent);
        var types = Child("ItemTypeMenu", go.transform).AddComponent<ItemTypeMenu>();
        var menu = Child("ItemMenu", go.transform).AddComponent<ItemMenu>();
        var details = Child("ItemManager", go.transform).AddComponent<ItemManager>();
        types.menu = menu;
        // Each tuple is deconstructed per iteration, so every lambda captures its own index:
        // Weapon calls ItemType(0) and Armor calls ItemType(3).
        foreach (var (label, i) in new[] { ("Weapon", 0), ("Shield", 1), ("SubWeapon", 2), ("Armor", 3) })
            MenuButton(label, types.transform, () => types.ItemType(i));
        MenuButton("Exit", types.transform, types.Exit);
        menu.nameUi = Label("name", menu.transform);
        menu.textUi = Label("text", menu.transform);
        // The item button has an empty action; it is handed to ItemMenu as selectButton rather
        // than given a listener here.
        menu.selectButton = MenuButton("item", menu.transform, () => { }).gameObject;
        menu.itemManager = details;
        details.nameUi = Label("name", details.transform);
        details.textUi = Label("text", details.transform);
        details.itemMenu = menu;
        MenuButton("Exit", menu.transform, menu.Exit);
        MenuButton("Drop", details.transform, details.Drop);
        MenuButton("Exit", details.transform, details.Exit);
        // The inventory and both submenus start hidden. ItemTypeMenu stays active under its hidden
        // parent, so it is the level that shows first once ItemUi is shown.
        foreach (var m in new GameObject[] { go, menu.gameObject, details.gameObject }) m.SetActive(false);
        return go;
    }

    // A scroll list with its row template (an active scene object outside the list, as the list copies it), rows reporting to actionScript.
    public static ScrollableList ListView(string name, Transform parent, GameObject actionScript)
    {
        var list = Child(name, parent).AddComponent<ScrollableList>();
        // The list area is 300 by 400, and each row below is 300 by 40, so ten rows fit in view
        // (400 / 40).
        list.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 400);
        // The row template is a sibling of the list under the same parent. Its "Text" label is the
        // text Program.Click matches when it clicks a row.
        var row = Child(name + " row", parent).AddComponent<ItemView>();
        row.actionScript = actionScript;
        row.gameObject.AddComponent<Image>();
        Child("icon", row.transform).AddComponent<Image>();
        Label("Text", row.transform);
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 40);
        list.itemPrefab = row.gameObject;
        return list;
    }

    /// <summary>
    /// The shop's two list views report their rows to the shop root itself.
    /// </summary>
    static void BuildShop()
    {
        var go = Asleep("Shop");
        var shop = go.AddComponent<UiShop>();
        shop.BuyView = Child("BuyView", go.transform);
        shop.SellView = Child("SellView", go.transform);
        shop.BuyScrollBarList = ListView("BuyScrollBarList", shop.BuyView.transform, go).gameObject;
        shop.SellScrollBarList = ListView("SellScrollBarList", shop.SellView.transform, go).gameObject;
        shop.selectIBuyItemName = Label("selectIBuyItemName", shop.BuyView.transform);
        shop.selectSellItemName = Label("selectSellItemName", shop.SellView.transform);
        shop.CurrentGold = Label("CurrentGold", go.transform);
        // The goods are prefabs holding SubItem: potion at 10 and bomb at 30 in point. They are
        // added to BuyitemList before the root wakes, so UiShop sees the full list when it starts.
        foreach (var (item, price) in new[] { ("potion", 10), ("bomb", 30) })
        {
            var goods = Prefab(item).AddComponent<SubItem>();
            goods.name = item;
            goods.point = price;
            shop.BuyitemList.Add(goods);
        }
        MenuButton("Buy Menu", go.transform, shop.BuyMenu);
        MenuButton("Sell Menu", go.transform, shop.SellMenu);
        MenuButton("Sell", go.transform, shop.Sell);
        MenuButton("Buy", go.transform, shop.Buy);
        MenuButton("Back", go.transform, shop.Back);
        // Activated last, after every view, label, list and button is wired.
        go.SetActive(true);
    }

    static void BuildHunters()
    {
        var go = Asleep("Hunters");
        var hunters = go.AddComponent<UiHunters>();
        hunters.BuyView = Child("BuyView", go.transform);
        hunters.MyHuntersView = Child("MyHuntersView", go.transform);
        hunters.BuyScrollBarList = ListView("BuyScrollBarList", hunters.BuyView.transform, go).gameObject;
        hunters.MyHumtersScrollBarList = ListView("MyHumtersScrollBarList", hunters.MyHuntersView.transform, go).gameObject;
        hunters.selectBuyCharacterName = Label("selectBuyCharacterName", hunters.BuyView.transform);
        hunters.selectMyCharacterName = Label("selectMyCharacterName", hunters.MyHuntersView.transform);
        hunters.CurrentGold = Label("CurrentGold", go.transform);
        foreach (var (hunter, price) in new[] { ("ranger", 100), ("knight", 250) })
        {
            // Each hunter for sale is a full player from BuildPlayer, built under its own prefab
            // root rather than in the scene; ranger is priced at 100 and knight at 250.
            var character = BuildPlayer(Prefab(hunter).transform, Vector3.zero);
            character.name = hunter;
            character.point = price;
            character.necklace.gameObject.SetActive(false); // shown off the map: no girl for the necklace to watch
            hunters.BuyHunterList.Add(character);
        }
        MenuButton("Buy Menu", go.transform, hunters.BuyMenu);
        MenuButton("My Hunters", go.transform, hunters.MyHuntersMenu);
        MenuButton("Buy", go.transform, hunters.Buy);
        MenuButton("Cure", go.transform, hunters.Cure);
        MenuButton("Back", go.transform, hunters.Back);
        go.SetActive(true);
    }

    static void BuildPlayerSelect()
    {
        var go = Asleep("PlayerSelect");
        var select = go.AddComponent<UiPlayerSelect>();
        // The second selector points back to the first through ui.
        var second = Child("selected", go.transform).AddComponent<UiPlayerSelect2>();
        second.ui = select;
        select.scrollBarList = ListView("scrollBarList", go.transform, go).gameObject;
        // The second list reports its rows to the UiPlayerSelect2 object, not to the scene root
        // like the first list.
        select.scrollBarList2 = ListView("scrollBarList2", go.transform, second.gameObject).gameObject;
        MenuButton("Back", go.transform, select.Back);
        go.SetActive(true);
    }

    static GameObject BuildCamp(Transform parent, GameObject camera)
    {
        var go = Child("player_encampmentUi", parent);
        var camp = go.AddComponent<UiEncampment>();
        camp.cam = camera;
        // The camp's bars are one-element arrays, each holding a single slider.
        camp.hp_bar = new[] { Bar("hp_bar", go.transform).gameObject };
        camp.stamina_bar = new[] { Bar("stamina_bar", go.transform).gameObject };
        camp.fear_bar = new[] { Bar("fear_bar", go.transform).gameObject };
        camp.ItemView = Child("ItemView", go.transform);
        Panel("Image", camp.ItemView.transform);
        Label("Text", camp.ItemView.transform);
        camp.selectCreateItemName = Label("selectCreateItemName", go.transform);
        camp.MakeView = Child("MakeView", go.transform);
        // The make list sits inside MakeView; the user item list hangs straight under the camp,
        // and both report to the camp object.
        camp.MakeScrollBarList = ListView("MakeScrollBarList", camp.MakeView.transform, go).gameObject;
        camp.UserItemScrollBarList = ListView("UserItemScrollBarList", go.transform, go).gameObject;
        MenuButton("Make", go.transform, camp.createItem);
        return go;
    }

    // ---- menus

    public static GameInfo GameInfoPrefab()
    {
        // Each call makes a separate GameInfo prefab, so the main menu and the new-game menu each
        // get their own.
        var info = Prefab("GameInfo").AddComponent<GameInfo>();
        // Index i names scene "Map" + i: entry 0 is "Map0" and entry 163 is "Map163".
        info.m_scenes = Enumerable.Range(0, MapCount).Select(i => "Map" + i).ToList();
        return info;
    }

    static void BuildMainMenu()
    {
        var go = Asleep("UserMainMenu");
        var menu = go.AddComponent<UiUserMainMenu>();
        menu.gameInfo = GameInfoPrefab();
        menu.version = Label("version", go.transform);
        menu.subtitle = Label("subtitle", go.transform);
        menu.menu_sfx = Sound("menu_sfx", go.transform);
        menu.menu_list = new[]
        {
            MenuButton("Load", go.transform, menu.Load),
            MenuButton("New Game", go.transform, menu.newGame),
            MenuButton("Options", go.transform, menu.GameOptions),
            MenuButton("Subtitle", go.transform, menu.SubtitleSetting),
            MenuButton("Quit", go.transform, menu.Quit),
        };
        // Index 0 is the Load button, so loadGameButton depends on the order of menu_list above.
        menu.loadGameButton = menu.menu_list[0].gameObject;
        // The true argument finds the caption even on an inactive object, since the root is still
        // asleep here.
        var title = menu.menu_list[1].GetComponentInChildren<Text>(true).gameObject.AddComponent<LanguageText>();
        title.Eng_text = "New Game"; title.Kor_text = "새 게임"; title.Jpn_text = "ニューゲーム"; title.Spanish_text = "Nueva partida";
        title.Simplified_Chinese = "新游戏"; title.German = "Neues Spiel"; title.French = "Nouvelle partie"; title.Italian = "Nuova partita";
        title.Portuguese_brazil = "Novo jogo"; title.polish = "Nowa gra"; title.Traditional_Chinese = "新遊戲"; title.Russian = "Новая игра";
        go.SetActive(true);
    }

    static void BuildNewGame()
    {
        var go = Asleep("NewGame");
        var menu = go.AddComponent<UiNewGame>();
        menu.gameInfo = GameInfoPrefab();
        menu.menu_sfx = Sound("menu_sfx", go.transform);
        // Ten buttons, "Episode 0" to "Episode 9". Select passes each index as its own parameter,
        // so each button calls NewGame with its own index.
        menu.menu_list = Enumerable.Range(0, 10).Select(i => MenuButton("Episode " + i, go.transform, () => menu.NewGame(i))).ToArray();
        go.SetActive(true);
    }

    static void BuildOptions()
    {
        var go = Asleep("Options");
        var options = go.AddComponent<UiOptions>();
        options.Lang = Child("Lang", go.transform).AddComponent<Dropdown>();
        // The dropdown lists the Language names in Enum.GetNames order, so "set Lang 2" in Program
        // picks the third name.
        options.Lang.options = Enum.GetNames(typeof(Language)).Select(n => new Dropdown.OptionData(n)).ToList();
        // Res gets no options here.
        options.Res = Child("Res", go.transform).AddComponent<Dropdown>();
        options.fullScreen = Child("fullScreen", go.transform).AddComponent<Toggle>();
        // Both volume controls are scrollbars, so Program's set command writes a float to them.
        options.music_volume = Child("music_volume", go.transform).AddComponent<Scrollbar>();
        options.sfx_volume = Child("sfx_volume", go.transform).AddComponent<Scrollbar>();
        MenuButton("Save", go.transform, options.OptionSave);
        MenuButton("Back", go.transform, options.Back);
        go.SetActive(true);
    }

    static void BuildSubtitle()
    {
        var go = Asleep("Subtitle");
        var menu = go.AddComponent<UiSubtitleSetting>();
        menu.menu_sfx = Sound("menu_sfx", go.transform);
        // Button i calls SettingSubtitle(i), in the same name order as the Lang dropdown in
        // Options.
        menu.menu_list = Enum.GetNames(typeof(Language)).Select((n, i) => MenuButton(n, go.transform, () => menu.SettingSubtitle(i))).ToArray();
        go.SetActive(true);
    }

    // ---- the one small map: ground, the player, the girl, the aircraft, and Map wired to them

    public static Map map;

    static void BuildMap()
    {
        var root = Asleep("Map");
        // A 200 by 1 by 200 slab centred at y = -0.5, so its top surface is at y = 0, where the
        // player stands.
        var ground = Box("ground", root.transform, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        // Surface tag "concrete".
        ground.tag = "concrete";

        map = root.AddComponent<Map>();
        map.saveMap = true;
        map.onPlayCam = false; // no play cameras on this map
        // The player stands at the root's origin, right on the ground's top face.
        map.instance_player = BuildPlayer(root.transform, Vector3.zero);
        map.instance_girlNpc = BuildGirl(root.transform, new Vector3(0, 2, -3));
        // The aircraft spans y 0.25 to 0.75, five metres ahead of the origin. It starts inactive
        // until a script shows it.
        var aircraft = Box("aircraft", root.transform, new Vector3(0, 0.5f, 5), new Vector3(2, 0.5f, 3));
        aircraft.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        aircraft.SetActive(false);
        map.instance_aircraft = aircraft;
        // Activated only after the player, girl and aircraft are built and linked, so Map wakes
        // with every instance field set.
        root.SetActive(true);
    }

    // The player character: states of the animator controller with their tags, weapon, shield, slingshot and necklace in hand.
    public static Player BuildPlayer(Transform parent, Vector3 position)
    {
        var go = Child("Player", parent, position);
        go.tag = "Player";
        var animator = go.AddComponent<Animator>();
        // Several animator states share a tag: all six listed here report "grounded" to whatever
        // checks the current state's tag.
        foreach (var s in new[] { "Grounded", "GroundedNonbattle", "GroundedBlock", "GroundedHold", "StandUp2", "PickUp" }) animator.stateTags[s] = "grounded";
        foreach (var s in new[] { "Attack1", "Attack2" }) animator.stateTags[s] = "attack";
        animator.stateTags["Arts"] = "arts";
        animator.stateTags["JumpAttack"] = "jumpAttack";
        animator.stateTags["Climb"] = "hang";
        animator.stateTags["preBowReady"] = "shotReady";
        // The animator starts in GroundedNonbattle, one of the "grounded" states.
        animator.Play("GroundedNonbattle");
        var body = go.AddComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.FreezeRotation;
        var capsule = go.AddComponent<CapsuleCollider>();
        // A capsule centred 1 up with radius 0.3, sitting on the object's pivot at the feet.
        capsule.center = new Vector3(0, 1, 0);
        capsule.radius = 0.3f;
        var character = go.AddComponent<ThirdPersonCharacter>();
        character.head = Child("head", go.transform, new Vector3(0, 1.7f, 0));
        var control = go.AddComponent<ThirdPersonUserControl>();
        control.holdTr = Child("holdTr", go.transform, new Vector3(0, 2, 1)).transform;
        control.damageEffect = Effect("damageEffect");
        var rag = go.AddComponent<RagDollManager>();
        // The kinematic hips body becomes RagDollManager's body. AttackExplosionForce also pushes
        // it, since it reaches every child Rigidbody.
        var hips = Child("hips", go.transform, new Vector3(0, 1, 0)).AddComponent<Rigidbody>();
        hips.isKinematic = true;
        rag.body = hips;

        var player = go.AddComponent<Player>();
        player.name = "player";
        player.obj = go;
        player.m_Animator = animator;
        // HP, MP and stamina each start full at 100. Stamina recovers at a rate of 10.
        player.max_hp = player.current_hp = 100;
        player.max_mp = player.current_mp = 100;
        player.max_stamina = player.current_stamina = 100;
        player.recovery_stamina = 10;
        player.speed = 1;
        player.max_weight = 100;

        // The right hand is 0.4 to the side and 1.2 up; the weapon, shield and slingshot all hang
        // from it.
        var hand = Child("RightHand", go.transform, new Vector3(0.4f, 1.2f, 0)).transform;
        var weapon = Box("weapon", hand, Vector3.zero, new Vector3(0.2f, 0.2f, 1.2f), true).AddComponent<Weapon>();
        weapon.name = "iron_pipe";
        weapon.player = go;
        weapon.attack_damage = 20;
        weapon.arts_attack_damage = 40;
        // Each equipment piece gets its own drop prefab from ItemDrop, named after the item.
        weapon.dropItem = ItemDrop("iron_pipe");
        weapon.weapon_charge_Effect = Effect("weapon_charge_Effect");
        player.current_rightHand_weapon = weapon;
        // The same Weapon is both the current right-hand weapon and the iron_pipe slot.
        player.iron_pipe = weapon;

        var shield = Box("shield", hand, Vector3.zero, new Vector3(0.6f, 0.8f, 0.1f), true).AddComponent<Shield>();
        shield.name = "shield";
        shield.dropItem = ItemDrop("shield");
        shield.blockEffect = Effect("blockEffect");
        player.current_shield = shield;

        var sling = Child("slingShot", hand).AddComponent<SlingShot>();
        sling.name = "stone";
        sling.player = go;
        sling.rope = Child("rope", sling.transform);
        sling.drawPoint = Child("drawPoint", sling.transform);
        sling.knot1 = Child("knot1", sling.transform);
        sling.knot2 = Child("knot2", sling.transform);
        sling.shotPos = Child("shotPos", sling.transform);
        sling.slingShot_r = Child("slingShot_r", go.transform);
        // The slingshot's camera point sits 0.5 right, 1.8 up and 1.5 ahead of the player.
        sling.camTr = Child("gunCamTr", go.transform, new Vector3(0.5f, 1.8f, 1.5f)).transform;
        sling.dropItem = ItemDrop("stone");
        sling.bullet = BulletPrefab();
        // The bullet template shares the slingshot's "stone" drop prefab.
        sling.bullet.dropItem = sling.dropItem;
        player.current_subWeapon_item = sling;
        player.slingShot = sling;

        var necklace = Child("necklace", go.transform, new Vector3(0, 1.4f, 0)).AddComponent<Necklace>();
        necklace.retry_effect = Child("retry_effect", necklace.transform);
        necklace.teleport_ready_effect = Child("teleport_ready_effect", necklace.transform);
        necklace.teleport_effect = Child("teleport_effect", necklace.transform);
        // Hunters built through BuildPlayer switch this necklace off afterwards; the map's player
        // keeps it.
        player.necklace = necklace;
        return player;
    }

    public static GameObject ItemDrop(string itemName)
    {
        // For example, ItemDrop("shield") makes a prefab named "drop shield" whose DropItem holds
        // "shield".
        var drop = Prefab("drop " + itemName);
        drop.tag = "dropItem";
        drop.AddComponent<BoxCollider>().isTrigger = true;
        drop.AddComponent<DropItem>().item = itemName;
        return drop;
    }

    public static Bullet BulletPrefab()
    {
        var go = Prefab("Bullet");
        go.AddComponent<SphereCollider>().radius = 0.1f;
        var rb = go.AddComponent<Rigidbody>();
        // Gravity is off, so a bullet keeps a straight line; it deals 10 damage and its time is 3.
        rb.useGravity = false;
        var bullet = go.AddComponent<Bullet>();
        bullet.damage = 10;
        bullet.time = 3;
        return bullet;
    }

    // The fairy companion.
    public static Npc1 BuildGirl(Transform parent, Vector3 position)
    {
        var go = Child("girlNpc", parent, position);
        go.tag = "girlNpc";
        go.AddComponent<Animator>();
        // Kinematic, so physics never moves her body.
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        var girl = go.AddComponent<Npc1>();
        girl.max_hp = girl.current_hp = 100;
        girl.max_mp = girl.current_mp = 100;
        // Flight points start full at 100, like her HP and MP.
        girl.MaxFlyPoint = girl.currentFlypoint = 100;
        girl.wingObj = Child("wings", go.transform);
        girl.wingObj.AddComponent<Animator>();
        Child("wing", girl.wingObj.transform).AddComponent<MeshRenderer>();
        girl.head = Child("head", go.transform, new Vector3(0, 0.4f, 0));
        // The head sits 0.4 above her pivot and the hand 0.5 below it.
        girl.hand = Child("hand", go.transform, new Vector3(0, -0.5f, 0)).transform;
        girl.view = Child("view", go.transform).transform;
        girl.view.localRotation = Quaternion.Euler(0, 90, 0); // she looks along view.right
        // lookAtTr and view are the same transform.
        girl.lookAtTr = girl.view;
        girl.onNecklace = Child("onNecklace", go.transform);
        girl.offNecklace = Child("offNecklace", go.transform);
        girl.cureEffect = Effect("cureEffect");
        return girl;
    }
}
