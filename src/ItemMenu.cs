/*
 * Shows a popup that lists the user's items of one category as buttons and passes the chosen item
 * to an ItemManager. EnterMenu stores the category index and rebuilds the list. The rebuild
 * destroys the previous buttons, filters the user's items by runtime type, and places one clone of
 * the template button per match. Game time is frozen while this object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemMenu : MonoBehaviour
{
    public List<Item> itemList = new List<Item>();
    public Text nameUi;
    public Text textUi;
    public GameObject selectButton;
    public List<GameObject> selectButtons = new List<GameObject>();
    public ItemManager itemManager;

    /// <summary>
    /// Category index set by EnterMenu: 0 weapons, 1 shields, 2 spells, 3 armor. Any other value
    /// leaves the list empty and the title unchanged.
    /// </summary>
    private int type = 0;

    void Start()
    {
        // The template button stays hidden, and only its clones are shown.
        selectButton.SetActive(false);
    }

    void Update()
    {
        
    }

    private void OnEnable()
    {
        // Game time is frozen while the menu is visible. OnDisable sets it back to 1, so Exit also
        // resumes play.
        Time.timeScale = 0;
    }

    private void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void Exit()
    {
        this.gameObject.SetActive(false);
    }

    public void selectItem(int x)
    {
        itemManager.gameObject.SetActive(true);
        // x indexes itemList as it was built by the most recent updateItemList call.
        itemManager.EnterMenu(itemList[x]);
    }

    public void updateItemList()
    {
        // Old clones are destroyed first so that repeated calls don't stack duplicate buttons.
        itemList = new List<Item>();
        foreach(GameObject x in selectButtons)
        {
            Destroy(x);
        }
        selectButtons = new List<GameObject>();
        
        switch(type)
        {
            case 0:
                nameUi.text = "Weapon";
                foreach (Item x in ManagerClass.Instance.GetComponent<User>().UserItemList)
                {
                    if (x is Weapon)
                        itemList.Add(x);
                }
                break;
            case 1:
                nameUi.text = "Shield";
                foreach (Item x in ManagerClass.Instance.GetComponent<User>().UserItemList)
                {
                    if (x is Shield)
                        itemList.Add(x);
                }
                break;
            case 2:
                nameUi.text = "SubWeapon";
                foreach (Item x in ManagerClass.Instance.GetComponent<User>().UserItemList)
                {
                    if (x is Spell)
                        itemList.Add(x);
                }
                break;
            case 3:
                nameUi.text = "Armor";
                foreach (Item x in ManagerClass.Instance.GetComponent<User>().UserItemList)
                {
                    if (x is Armor)
                        itemList.Add(x);
                }
                break;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            // Copies i so each listener captures its own index rather than the loop variable's
            // final value.
            int index = i;
            var obj = Instantiate(selectButton);
            obj.transform.parent = selectButton.transform.parent;
            // Each clone sits 30 units above the one before it, so the third item (i=2) is 90
            // units above the template.
            obj.GetComponent<RectTransform>().position = selectButton.GetComponent<RectTransform>().position + (new Vector3(0, 30 * (i + 1), 0));
            obj.GetComponent<Button>().onClick.AddListener(() => selectItem(index));
            obj.SetActive(true);
            obj.GetComponentInChildren<Text>().text = itemList[i].name;
            selectButtons.Add(obj);
        }

    }

    public void EnterMenu(int x)
    {
        type = x;
        updateItemList();
    }
}
