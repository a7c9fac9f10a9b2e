/*
 * Shows the hunter roster in two views: owned hunters from the user's PlayCharacter_list and a
 * purchasable BuyHunterList. hunterList points at whichever list is shown, so clicks index the
 * visible one, and each click spawns a preview copy of the chosen hunter. Buying charges the
 * hunter's point value, and Cure removes a hunter for a refund. The gold label is redrawn on every
 * GUI event.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UiHunters : MonoBehaviour
{
    public GameObject playerCharacter;

    public System.Collections.Generic.List<Player> hunterList;
    public System.Collections.Generic.List<Player> BuyHunterList;

    public GameObject BuyScrollBarList;

    public GameObject MyHumtersScrollBarList;

    public GameObject BuyView;
    public GameObject MyHuntersView;

    public UnityEngine.UI.Text selectBuyCharacterName;
    public UnityEngine.UI.Text selectMyCharacterName;
    public UnityEngine.UI.Text CurrentGold;

    private Player selectCharacter;

    private GameObject obj;




    void Start()
    {
        MyHuntersMenu();
    }



    void OnGUI()
    {
        CurrentGold.text = " " + ManagerClass.Instance.GetComponent<User>().getPoint();
    }

    public void viewCharacter()
    {

        // Only one preview exists at a time; the copy has its control script off and a kinematic
        // body so it stays put at (0,1,0).
        if (obj)
            Destroy(obj);

        obj = Instantiate(selectCharacter.gameObject);
        obj.GetComponent<ThirdPersonUserControl>().enabled = false;
        obj.transform.position = new Vector3(0, 1, 0);
        obj.GetComponent<Rigidbody>().isKinematic = true;
    }

    public void ClickItemView(int x)
    {
        selectCharacter = hunterList[x];
        if (BuyView.active)
            selectBuyCharacterName.text = selectCharacter.name + " Gold: " + selectCharacter.point;
        else if (MyHuntersView.active)
            selectMyCharacterName.text = selectCharacter.name + " Gold: " + selectCharacter.point;

        viewCharacter();


    }

    public void Back()
    {
        SceneManager.LoadScene("UserMainMenu");
    }

    public void MyHuntersMenu()
    {
        BuyView.SetActive(false);
        MyHuntersView.SetActive(true);

        // The user's list itself is assigned, not copied.
        hunterList = ManagerClass.Instance.GetComponent<User>().PlayCharacter_list;

        MyHumtersScrollBarList.GetComponent<ScrollableList>().listViewUpdate(hunterList);
    }
    public void BuyMenu()
    {
        MyHuntersView.SetActive(false);
        BuyView.SetActive(true);
        hunterList = BuyHunterList;
        BuyScrollBarList.GetComponent<ScrollableList>().listViewUpdate(hunterList);
    }



    /// <summary>
    /// Gold is refunded only if the user actually removed the character; the roster view is rebuilt
    /// either way.
    /// </summary>
    public void Cure()
    {
        //add gold
        if (ManagerClass.Instance.GetComponent<User>().removePlayCharacter(selectCharacter))
            ManagerClass.Instance.GetComponent<User>().addPoint(selectCharacter.point);
        MyHuntersMenu();
    }

    public void Buy()
    {
        // The price is charged as a negative addPoint, and the hunter is added only when that call
        // returns true.
        bool check = ManagerClass.Instance.GetComponent<User>().addPoint(selectCharacter.point * -1);

        if (check)
        {
            ManagerClass.Instance.GetComponent<User>().addPlayCharacter(selectCharacter);
        }
        BuyMenu();
    }
}
