/*
 * Runs the camp panel. setPlayer binds the camera and the panel to the player held by the shared
 * UI and rebuilds its usable item list. After that, every GUI event redraws the three stat sliders
 * and the current item. For crafting, a recipe is selected from itemList. createItem checks owned
 * items against the recipe's requirements, adds a copy, removes the inputs and reruns MakeMenu to
 * refresh both scroll views.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;



public class UiEncampment : MonoBehaviour
{
    public GameObject playerCharacter;
    public Player player;
    public GameObject[] hp_bar;
    public GameObject[] stamina_bar;
    public GameObject[] fear_bar;
    public GameObject cam;
    public GameObject ItemView;
    public GameObject bonfire;

    private Item selectItem;
    private int ItemIndex;

    public System.Collections.Generic.List<Item> itemList;
    public System.Collections.Generic.List<Item> MakeitemList;

    public GameObject MakeScrollBarList;

    public GameObject UserItemScrollBarList;

    public GameObject MakeView;

    public UnityEngine.UI.Text selectCreateItemName;

    void Start()
    {
        Debug.Log("start");
        // Without a player the panel hides itself; setPlayer is what assigns one.
        if (!player)
            this.gameObject.SetActive(false);
    }

    public void setPlayer()
    {
        playerCharacter = ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject;

        cam.GetComponent<SmoothFollow>().target = playerCharacter.transform;
        cam.GetComponent<SmoothFollow>().Player = playerCharacter.transform;
        cam.transform.position = playerCharacter.transform.position;
        cam.GetComponent<SmoothFollow>().enabled = true;

        player = playerCharacter.GetComponent<Player>();
        player.m_Animator.Play("Sit");

        // A fresh list on each call keeps repeated setPlayer calls from duplicating entries; only
        // the SubItem entries of the user's items are copied in.
        player.itemList = new System.Collections.Generic.List<SubItem>();

        foreach (Item item in ManagerClass.Instance.GetComponent<User>().UserItemList)
        {
            if (item is SubItem)
                player.itemList.Add(item as SubItem);
        }
    }


    void OnEnable()
    {
    }

    void OnGUI()
    {
        if (player)
        {
            barUpdate();

            // A step of zero redraws the current item without moving; with an empty list the
            // bounds check fails and the view is left as it is.
            itemViewNext(0);

        }

    }

    void barUpdate()
    {
        float percentage = player.current_hp / player.max_hp;
        // Only the first slider in each array is driven, and it is set to the current/max ratio.
        hp_bar[0].GetComponent<Slider>().value = percentage;

        percentage = player.current_stamina / player.max_stamina;
        stamina_bar[0].GetComponent<Slider>().value = percentage;

        percentage = player.current_fear / player.max_fear;
        fear_bar[0].GetComponent<Slider>().value = percentage;

    }

    public void itemViewNext(int x)
    {
        // Moves are ignored rather than clamped: at index 2 of 3 items, x = 1 gives 3, which fails
        // the check, so the index stays 2.
        if (ItemIndex + x >= 0 && ItemIndex + x < player.itemList.Count)
        {

            ItemIndex += x;

            Item i = player.itemList[ItemIndex];

            ItemView.GetComponentInChildren<Image>().sprite = i.image;
            ItemView.GetComponentInChildren<Text>().text = i.name + " " + i.count;
        }

    }

    public void ItemUse()
    {
        if (ItemIndex < 0 || ItemIndex >= player.itemList.Count)
            return;
        SubItem i = player.itemList[ItemIndex];
        if (i.count > 0)
            i.Use(player);

    }

    public void Escape()
    {
        this.gameObject.SetActive(false);
    }

    public void continueMission()
    {
        player.m_Animator.Play("PickUp");
    }

    public void Turn(int speed, Transform obj, Vector3 target)
    {
        Vector3 dSpeed = target - obj.position;
        float step = speed * Time.deltaTime;
        // Turns obj toward -dSpeed, the direction from target back to obj, so obj comes to face
        // away from target by at most speed*deltaTime radians per call; only the resulting yaw is
        // applied, and pitch and roll are kept.
        Vector3 newDir = Vector3.RotateTowards(obj.forward, -dSpeed, step, 0.0F);
        Quaternion rot2 = Quaternion.LookRotation(newDir);
        obj.rotation = Quaternion.Euler(obj.eulerAngles.x, rot2.eulerAngles.y, obj.eulerAngles.z);
    }


    //-------------manufacture-------------------
    public void ClickItemView(int x)
    {
        // x indexes itemList, so it must follow the order last passed to the make scroll view.
        selectItem = itemList[x];
        string requireItemList = string.Empty;
        foreach (Item i in selectItem.requiresItems)
        {
            requireItemList += i.name + "\n";
        }

        if (MakeView.active)
            selectCreateItemName.text = selectItem.name +
            " Requires:\n " + requireItemList;
    }

    IEnumerator MakeMenu()
    {
        MakeView.SetActive(true);

        yield return new WaitForSeconds(.1f);
        MakeitemList = new System.Collections.Generic.List<Item>();
        MakeitemList = player.manufacture_available_ItemList;
        // Clearing the selection after each craft makes createItem do nothing until another recipe
        // is clicked.
        selectItem = null;

        updateMakeScrollView();
        updateUserItemScrollView();

        yield return null;
    }


    public void updateMakeScrollView()
    {
        itemList = MakeitemList;
        MakeScrollBarList.GetComponent<ScrollableList>().listViewUpdate(itemList);
    }

    public void updateUserItemScrollView()
    {
        UserItemScrollBarList.GetComponent<ScrollableList>().listViewUpdate(ManagerClass.Instance.GetComponent<User>().userItemList);
    }

    public void createItem()
    {
        if (selectItem == null)
            return;
        int check = 0;
        foreach (Item own_i in ManagerClass.Instance.GetComponent<User>().userItemList)
        {
            // count is a local copy, so one owned stack can meet several same-named requirements,
            // up to its count, without changing the real item.
            int count = own_i.count;
            //check related item
            foreach (Item selectItem_resource in selectItem.requiresItems)
            {
                Debug.Log("make " + selectItem_resource.name + "/" + own_i.name);

                if (selectItem_resource.name == own_i.name && count > 0)
                {
                    check++;
                    count--;
                }

            }
        }

        //success
        if (check == selectItem.requiresItems.Length)
        {
            // Example: a recipe needing Wood, Wood and Stone, with one Wood and three Stone owned,
            // gives check 2, not 3, so nothing is made. On success each listed requirement is
            // passed once to removeItem.
            ManagerClass.Instance.GetComponent<User>().addItem(Instantiate(selectItem));
            foreach (Item selectItem_resource in selectItem.requiresItems)
            {
                ManagerClass.Instance.GetComponent<User>().removeItem(selectItem_resource);
            }
        }

        StartCoroutine(MakeMenu());

    }

}
