/*
 * Shows the details of one item and pauses time while visible. It can remove the selected item
 * from the User on the manager object before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour {
    public Text nameUi;
    public Text textUi;
    private Item selectItem;
    public ItemMenu itemMenu;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnDisable() {

    }

    public void Exit() {
        itemMenu.updateItemList();
        gameObject.SetActive(false);
    }

    public void EnterMenu(Item item)
    {
        selectItem = item;
        nameUi.text = item.name;
        // For a Weapon with damage 12, the text reads "Attack: 12" followed by the info line;
        // other items start with an empty line.
        string s = string.Empty;

        if (item is Weapon)
            s = "Attack: " + ((Weapon)item).damage;

        textUi.text = s + "\n" + item.info;
    }

    public void Drop()
    {
        ManagerClass.Instance.GetComponent<User>().removeItem(selectItem);

        Exit();
    }

}
