/*
 * Shop screen with a sell view over the user's items and a buy view over BuyitemList. Switching
 * views clears the selection and points itemList at the shown list, so ClickItemView indexes what
 * is visible. Sell pays out an item's point value and Buy charges it, and the gold label is
 * redrawn on each GUI event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class UiShop : MonoBehaviour
{

    public GameObject playerCharacter;

    public System.Collections.Generic.List<Item> itemList;
    public System.Collections.Generic.List<Item> BuyitemList;

    public GameObject BuyScrollBarList;

    public GameObject SellScrollBarList;

    public GameObject BuyView;
    public GameObject SellView;

    public UnityEngine.UI.Text selectIBuyItemName;
    public UnityEngine.UI.Text selectSellItemName;
    public UnityEngine.UI.Text CurrentGold;

    private Item selectItem;



    void Start()
    {
        SellMenu();
    }



    void OnGUI()
    {
        CurrentGold.text = " " + ManagerClass.Instance.GetComponent<User>().getPoint();
    }

    public void ClickItemView(int x)
    {
        selectItem = itemList[x];
        Debug.Log(x);
        if (BuyView.active)
            selectIBuyItemName.text = selectItem.name + " Gold: " + selectItem.point;
        else if (SellView.active)
            selectSellItemName.text = selectItem.name + " Gold: " + selectItem.point;

    }

    public void Back()
    {
        SceneManager.LoadScene("UserMainMenu");
    }

    public void SellMenu()
    {
        BuyView.SetActive(false);
        SellView.SetActive(true);
        selectItem = null;
        updateSellScrollView();

    }
    public void BuyMenu()
    {
        SellView.SetActive(false);
        BuyView.SetActive(true);
        selectItem = null;
        updateBuyScrollView();
    }


    public void updateSellScrollView()
    {
        itemList = ManagerClass.Instance.GetComponent<User>().UserItemList;
        SellScrollBarList.GetComponent<ScrollableList>().listViewUpdate(itemList);
    }

    public void updateBuyScrollView()
    {
        itemList = BuyitemList;
        BuyScrollBarList.GetComponent<ScrollableList>().listViewUpdate(itemList);
    }


    public void Sell()
    {
        if (selectItem == null)
            return;

        // Only an item with a positive count pays out and is passed to removeItem.
        if (selectItem.count > 0)
        {
            ManagerClass.Instance.GetComponent<User>().addPoint(selectItem.point);
            ManagerClass.Instance.GetComponent<User>().removeItem(selectItem);
        }

        // When the count reads zero after the sale, the label and selection are cleared so further
        // Sell calls return early.
        if (selectItem.count == 0)
        {
            selectSellItemName.text = "No Select";
            selectItem = null;
        }

        updateSellScrollView();

    }

    public void Buy()
    {
        if (selectItem == null)
            return;

        // The price goes through addPoint as a negative amount; the item is added only when that
        // call returns true.
        bool check = ManagerClass.Instance.GetComponent<User>().addPoint(selectItem.point * -1);

        if (check)
        {
            // A copy is added, so the shop's own item is not handed to the user.
            ManagerClass.Instance.GetComponent<User>().addItem(Instantiate(selectItem));

        }
        updateBuyScrollView();
    }

}
