/*
 * Handles clicks on the selected list: the entry at x goes back to ui's available list and both
 * views refresh.
 */
using UnityEngine;

public class UiPlayerSelect2 : MonoBehaviour
{
    public UiPlayerSelect ui;

    private void start()
    {

    }


    void OnGUI()
    {

    }

    private void setScrollbarList()
    {



    }

    public void ClickItemView(int x)
    {
        ui.playerList.Add(ui.selectPlayerList[x]);
        ui.selectPlayerList.RemoveAt(x);
        ui.updateScrollbarList();

    }

}
