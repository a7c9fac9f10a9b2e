/*
 * Drives the user's inventory, points, shop, hunter roster, player-select lists and camp through
 * their public methods and UI components, then checks counts, points and the labels shown in list
 * rows. Every test starts from the main menu or a new game through the Game base class. Items are
 * created inactive, filled in, activated and then handed to the User component on the persistent
 * manager, so merging and removal go through the same calls the game uses. Several checks run the
 * engine briefly first, because list rebuilds and Unity's deferred Destroy only show after a
 * frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs H6-H10: inventory menus, the user's items and points, shop, hunters, player select, encampment.
public class InventoryTests : Game
{
    /// <summary>
    /// Looked up on ManagerClass.Instance at each use, so it follows whichever manager exists after
    /// a scene load.
    /// </summary>
    static User User { get { return ManagerClass.Instance.GetComponent<User>(); } }

    /// <summary>
    /// The fields are set while the object is still inactive and only then is it activated, so
    /// anything that runs on activation already sees the name, count and point. Defaults are one
    /// item worth zero points.
    /// </summary>
    static T Own<T>(string name, int count = 1, int point = 0) where T : Item
    {
        var item = Scenes.Asleep(name).AddComponent<T>();
        item.name = name;
        item.count = count;
        item.point = point;
        item.gameObject.SetActive(true);
        User.addItem(item);
        return item;
    }

    /// <summary>
    /// The 0.1 s run lets the new scene's objects start before a test looks them up with
    /// FindObjectOfType.
    /// </summary>
    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Run(0.1f);
    }

    static void Click(ScrollableList list, int row)
    {
        // The row is a child index of the list's transform, so it only matches the visible order
        // while rows are direct children in display order.
        list.transform.GetChild(row).GetComponent<ItemView>().OnPointerDown(new PointerEventData());
    }

    static string[] Rows(ScrollableList list)
    {
        // Unity's GetComponentsInChildren skips inactive objects by default, so hidden rows are
        // left out. Each row is reported by the first Text found under it.
        return list.GetComponentsInChildren<ItemView>().Select(v => v.GetComponentInChildren<Text>().text).ToArray();
    }

    [Fact]
    public void InventoryMenusListTheItemsOfATypeShowOneAndDropIt()
    {
        ToMainMenu();
        var sword = Own<Weapon>("sword", 2);
        sword.damage = 12;
        Own<Shield>("buckler");
        Own<Armor>("helmet");
        // Opening the item UI is expected to stop time. Exiting the menu later is expected to set
        // the time scale back to 1.
        Hud.OnItemUi();
        var types = Hud.ItemUi.GetComponentInChildren<ItemTypeMenu>();
        Assert.Equal(0, Time.timeScale);
        // Type 0 lists only the weapon and type 3 only the armor, so the shield appears in neither
        // list.
        types.ItemType(0);
        var menu = Hud.ItemUi.GetComponentInChildren<ItemMenu>();
        Assert.Equal("Weapon", menu.nameUi.text);
        Assert.Equal(new[] { "sword" }, menu.selectButtons.Select(b => b.GetComponentInChildren<Text>().text));
        menu.selectButtons[0].GetComponent<Button>().onClick.Invoke();
        var details = Hud.ItemUi.GetComponentInChildren<ItemManager>();
        Assert.Equal("sword", details.nameUi.text);
        Assert.StartsWith("Attack: 12", details.textUi.text);
        // Dropping takes one from the stack (2 to 1) rather than the whole item, and closes the
        // details panel.
        details.Drop();
        Assert.Equal(1, sword.count);
        Assert.False(details.gameObject.activeSelf);
        menu.EnterMenu(3);
        Assert.Equal(new[] { "helmet" }, menu.selectButtons.Select(b => b.GetComponentInChildren<Text>().text));
        menu.Exit();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ItemsMergeByNameAndGoAtZero()
    {
        ToMainMenu();
        var first = Own<Item>("herb", 2);
        var second = Own<Item>("herb", 3);
        // The second herb is merged into the first by name (2 + 3 = 5). The short run is needed
        // because Unity destroys the merged object only at the end of the frame, and a destroyed
        // Unity object then compares false.
        Run(0.05f);
        Assert.Equal(5, first.count);
        Assert.False(second);
        Assert.Single(User.UserItemList);
        // Adding an item also spawns a pick-up notice that names it.
        Assert.Equal("Take herb", GameObject.Find("pickItem(Clone)").GetComponent<Text>().text);
        // Removal takes one from the count and returns true. At count 1 the entry leaves the list,
        // and a further removal of the same item returns false.
        Assert.True(User.removeItem(first));
        Assert.Equal(4, first.count);
        first.count = 1;
        User.removeItem(first);
        Assert.Empty(User.UserItemList);
        Assert.False(User.removeItem(first));
    }

    [Fact]
    public void PointsNeverGoBelowZeroAndCharactersAreNotAddedTwice()
    {
        ToMainMenu();
        // A change is refused when it would take the total below zero: 50 - 60 = -10 is rejected
        // and 50 stays. Spending exactly 50 to reach 0 is accepted.
        Assert.True(User.addPoint(50));
        Assert.False(User.addPoint(-60));
        Assert.Equal(50, User.getPoint());
        Assert.True(User.addPoint(-50));
        Assert.Equal(0, User.getPoint());
        var a = Scenes.BuildPlayer(Scenes.Prefab("a").transform, Vector3.zero);
        var b = Scenes.BuildPlayer(Scenes.Prefab("b").transform, Vector3.zero);
        User.addPlayCharacter(a);
        User.addPlayCharacter(b); // same name
        Assert.Single(User.PlayCharacter_list);
        // The user already holds one character, and the test expects removal through the second
        // object to succeed and leave the list empty.
        Assert.True(User.removePlayCharacter(b));
        Assert.Empty(User.PlayCharacter_list);

        var quest = Scenes.Child("quest", null).AddComponent<Quest>();
        quest.rewardItem = Scenes.Prefab("medal").AddComponent<Item>();
        quest.rewardItem.name = "medal";
        // The quest hands its reward item to the user, so the list then holds exactly the medal.
        quest.RewardItem();
        Assert.Equal("medal", User.UserItemList.Single().name);
    }

    [Fact]
    public void TheShopSellsAndBuysForPoints()
    {
        ToMainMenu();
        // Two gems worth 40 points each; the sell row shows them as "name x count".
        var gem = Own<Item>("gem", 2, 40);
        Open(Scenes.Shop);
        var shop = Object.FindObjectOfType<UiShop>();
        var sell = shop.SellScrollBarList.GetComponent<ScrollableList>();
        Assert.Equal(new[] { "gem x 2" }, Rows(sell));
        Click(sell, 0);
        Assert.Equal("gem Gold: 40", shop.selectSellItemName.text);
        // Selling one gem pays its point value (0 + 40) and lowers the stack from 2 to 1. The row
        // label catches up only after a frame runs.
        shop.Sell();
        Assert.Equal(40, User.getPoint());
        Assert.Equal(1, gem.count);
        Run(0.05f);
        Assert.Equal(new[] { "gem x 1" }, Rows(sell));
        Assert.Equal(" 40", shop.CurrentGold.text);

        shop.BuyMenu();
        var buy = shop.BuyScrollBarList.GetComponent<ScrollableList>();
        Click(buy, 1); // the bomb, 30
        // 40 - 30 leaves 10 points. The second purchase needs 30 against 10, so it is refused and
        // both the points and the bomb count stay as they are.
        shop.Buy();
        Assert.Equal(10, User.getPoint());
        Assert.Contains(User.UserItemList, i => i.name == "bomb");
        shop.Buy(); // too few points
        Assert.Equal(10, User.getPoint());
        Assert.Equal(1, User.UserItemList.Single(i => i.name == "bomb").count);
    }

    [Fact]
    public void HuntersAreBoughtForPointsAndShown()
    {
        ToMainMenu();
        // 120 points are enough for the ranger but not for the knight, who costs 250.
        User.addPoint(120);
        Open(Scenes.Hunters);
        var hunters = Object.FindObjectOfType<UiHunters>();
        hunters.BuyMenu();
        var buy = hunters.BuyScrollBarList.GetComponent<ScrollableList>();
        Assert.Equal(new[] { "ranger", "knight" }, Rows(buy));
        Click(buy, 1);
        Assert.Equal("knight Gold: 250", hunters.selectBuyCharacterName.text);
        // Selecting a hunter row is expected to show a preview player in the scene.
        Assert.NotNull(GameObject.Find("Player(Clone)"));
        hunters.Buy(); // too few points
        Assert.Empty(User.PlayCharacter_list);
        // The list component is fetched again before every click rather than kept from earlier.
        Click(hunters.BuyScrollBarList.GetComponent<ScrollableList>(), 0);
        // The ranger's purchase takes 120 down to 20.
        hunters.Buy();
        Assert.Equal(20, User.getPoint());
        Assert.Equal("ranger", User.PlayCharacter_list.Single().name);
        User.addPoint(100);
        Click(hunters.BuyScrollBarList.GetComponent<ScrollableList>(), 0);
        hunters.Buy(); // owned already: not added twice, and the shop keeps its hunter
        Run(0.05f);
        Assert.Equal(20, User.getPoint());
        Click(hunters.BuyScrollBarList.GetComponent<ScrollableList>(), 0);
        // Clicking row 0 again must raise no engine errors, which shows the ranger's row is still
        // in the shop list.
        Assert.Empty(Engine.Errors);
        hunters.MyHuntersMenu();
        Run(0.05f);
        Assert.Equal(new[] { "ranger" }, Rows(hunters.MyHumtersScrollBarList.GetComponent<ScrollableList>()));
        Click(hunters.MyHumtersScrollBarList.GetComponent<ScrollableList>(), 0);
        // Curing the owned ranger returns 100 points (20 to 120) and removes it. With nothing
        // selected any more, the second cure pays nothing.
        hunters.Cure();
        Assert.Equal(120, User.getPoint());
        Assert.Empty(User.PlayCharacter_list);
        hunters.Cure(); // gone already: no more gold
        Assert.Equal(120, User.getPoint());
    }

    [Fact]
    public void PlayersMoveBetweenTheSelectLists()
    {
        ToMainMenu();
        foreach (var name in new[] { "ranger", "knight" })
        {
            var p = Scenes.BuildPlayer(Scenes.Prefab(name).transform, Vector3.zero);
            p.name = name;
            // Both hunters are owned before the select scene opens, so its first list is built
            // from them in the order they were added.
            User.addPlayCharacter(p);
        }
        Open(Scenes.PlayerSelect);
        var select = Object.FindObjectOfType<UiPlayerSelect>();
        var all = select.scrollBarList.GetComponent<ScrollableList>();
        var chosen = select.scrollBarList2.GetComponent<ScrollableList>();
        Assert.Equal(new[] { "ranger", "knight" }, Rows(all));
        // Clicking a row moves that hunter into the chosen list and shows a preview. Clicking it
        // there puts it back at the end of the first list, restoring the order ranger, knight.
        Click(all, 1);
        Run(0.05f);
        Assert.Equal(new[] { "ranger" }, Rows(all));
        Assert.Equal(new[] { "knight" }, Rows(chosen));
        Assert.NotNull(GameObject.Find("Player(Clone)"));
        Click(chosen, 0);
        Run(0.05f);
        Assert.Equal(new[] { "ranger", "knight" }, Rows(all));
        Assert.Empty(Rows(chosen));
    }

    [Fact]
    public void TheCampShowsBarsUsesItemsAndCraftsWithEveryRequiredItem()
    {
        StartNewGame();
        // Half a second lets the new game create the player and HUD before the camp is used.
        Run(0.5f);
        var wood = Own<Item>("wood", 1);
        // Only the potion, a SubItem, is expected in the camp's item view; the wood is not shown
        // there.
        var potion = Own<SubItem>("potion", 2);
        var torch = Scenes.Prefab("torch").AddComponent<Item>();
        torch.name = "torch";
        torch.requiresItems = new Item[] { wood, Scenes.Prefab("oil").AddComponent<Item>() };
        torch.requiresItems[1].name = "oil";
        var camp = Scenes.manager.player_encampmentUi.GetComponent<UiEncampment>();
        camp.gameObject.SetActive(true);
        // The player is bound before hp and fear change, and the short run lets the bars pick up
        // the new values.
        camp.setPlayer();
        ThePlayer.current_hp = 50;
        ThePlayer.current_fear = 25;
        Run(0.05f);
        Assert.Equal(0.5f, camp.hp_bar[0].GetComponent<Slider>().value);
        Assert.Equal(0.25f, camp.fear_bar[0].GetComponent<Slider>().value);
        Assert.Equal("potion 2", camp.ItemView.GetComponentInChildren<Text>().text);
        // The camp is expected to seat the player. The test then forces the standing state so that
        // the item can be used.
        Assert.True(ThePlayer.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Sit"));
        ThePlayer.m_Animator.Play("Grounded");
        camp.ItemUse();
        Assert.Equal(1, potion.count);

        // The item list is replaced with just the torch, so index 0 selects it. The requirement
        // text lists each required name on its own line.
        camp.itemList = new System.Collections.Generic.List<Item> { torch };
        camp.ClickItemView(0);
        Assert.Equal("torch Requires:\n wood\noil\n", camp.selectCreateItemName.text);
        // The oil in the recipe was never given to the user, so nothing is made.
        camp.createItem(); // no oil
        Assert.DoesNotContain(User.UserItemList, i => i.name == "torch");
        // The user now owns both requirements, one each, and crafting uses them up entirely.
        Own<Item>("oil", 1);
        // The list is set and the row clicked again before crafting, as the earlier attempt is not
        // relied on to keep the choice.
        camp.itemList = new System.Collections.Generic.List<Item> { torch };
        camp.ClickItemView(0);
        camp.createItem();
        Assert.Contains(User.UserItemList, i => i.name == "torch");
        Assert.DoesNotContain(User.UserItemList, i => i.name == "wood" || i.name == "oil");
        Run(0.2f);
        camp.createItem(); // again, with the menu's choice reset: nothing made
        ThePlayer.itemList.Clear();
        camp.ItemUse(); // nothing to use
        // After the repeated craft and the item use on a cleared list, exactly one torch is still
        // owned.
        Assert.Single(User.UserItemList, i => i.name == "torch");
    }
}
