/*
 * Moves hunters between an available list and a selected list, both shown in scroll views, and
 * previews the first two selected ones. Clicks on the available list land in ClickItemView, which
 * moves the entry across and rebuilds both views and the previews.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;



public class UiPlayerSelect : MonoBehaviour
{

    public GameObject playerCharacter;

    public System.Collections.Generic.List<Player> playerList;

    public GameObject scrollBarList;
    public GameObject scrollBarList2;

    public System.Collections.Generic.List<Player> selectPlayerList;

    private bool player_list_view_load;

    void Start()
    {
        // Works on a copy of the user's list, so moving entries out does not change the user's
        // roster.
        playerList = new System.Collections.Generic.List<Player>();
        foreach (Player p in ManagerClass.Instance.GetComponent<User>().playCharacter_list)
        {
            playerList.Add(p);
        }
    }


    private GameObject obj;
    private GameObject sub_obj;
    void OnGUI()
    {
        // The flag makes the views build once, on the first GUI event.
        if (player_list_view_load == false)
        {
            updateScrollbarList();
            player_list_view_load = true;
        }

    }

    public void viewCharacters()
    {
        if (obj)
            Destroy(obj);
        if (sub_obj)
            Destroy(sub_obj);

        // Only the first two selected hunters are shown, at (0,1,0) and (1,2,0); earlier previews
        // are destroyed first so none pile up.
        if (selectPlayerList.Count > 0 && selectPlayerList[0])
        {
            obj = Instantiate(selectPlayerList[0].gameObject);
            obj.GetComponent<ThirdPersonUserControl>().enabled = false;
            obj.transform.position = new Vector3(0, 1, 0);
            obj.GetComponent<Rigidbody>().isKinematic = true;
        }
        if (selectPlayerList.Count > 1 && selectPlayerList[1])
        {
            sub_obj = Instantiate(selectPlayerList[1].gameObject);
            sub_obj.GetComponent<ThirdPersonUserControl>().enabled = false;
            sub_obj.transform.position = new Vector3(1, 2, 0);
            sub_obj.GetComponent<Rigidbody>().isKinematic = true;
        }

    }
    public void updateScrollbarList()
    {
        if (selectPlayerList == null)
            selectPlayerList = new System.Collections.Generic.List<Player>();

        scrollBarList.GetComponent<ScrollableList>().listViewUpdate(playerList);
        scrollBarList2.GetComponent<ScrollableList>().listViewUpdate(selectPlayerList);
        viewCharacters();
    }
    public void ClickItemView(int x)
    {
        if (selectPlayerList == null)
            selectPlayerList = new System.Collections.Generic.List<Player>();

        // Add comes before Remove because Remove reads playerList[x]; Remove drops the first equal
        // entry.
        selectPlayerList.Add(playerList[x]);
        playerList.Remove(playerList[x]);
        updateScrollbarList();

    }
    public void Back()
    {
        SceneManager.LoadScene("MissionSelect");
    }
}
