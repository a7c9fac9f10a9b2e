/*
 * Holds one user's inventory, playable characters and a point balance that never goes below zero.
 * Items and characters are matched by name. A duplicate item adds its count to the owned entry and
 * destroys the incoming object. A duplicate character is simply destroyed. New items are marked
 * DontDestroyOnLoad so they outlive scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Cameras;

public class User : MonoBehaviour
{
    public string name;
    int point;
    public List<Item> userItemList;
    public List<Player> playCharacter_list;

    public string Name { get { return name; } set { name = value; } }
    public List<Item> UserItemList { get { return userItemList; } set { userItemList = value; } }
    public List<Player> PlayCharacter_list { get { return playCharacter_list; } set { playCharacter_list = value; } }

    void Start()
    {
        // Start replaces any list assigned in the inspector with an empty one, so characters only
        // come from addPlayCharacter calls made after Start.
        playCharacter_list = new List<Player>();
    }


    public void addItem(Item item)
    {
        bool owned = false;
        foreach (Item i in userItemList)
        {
            if (i.name == item.name)
            {
                owned = true;
                i.count += item.count;
                Destroy(item.gameObject);
                break;
            }
        }
        if (owned == false)
        {
            userItemList.Add(item);
            DontDestroyOnLoad(item);
        }
        // Unity defers Destroy to the end of the frame, so item.name can still be read here after
        // a merged item was destroyed.
        ManagerClass.Instance.playerUi.GetComponent<UI>().uiPickItemEffect(item.name);
    }

    public bool removeItem(Item item)
    {
        bool delItem = false;
        foreach (Item i in userItemList)
        {
            if (i.name == item.name)
            {
                delItem = true;
                // Each call removes one unit, and the entry and its object are deleted only when
                // the count drops below 1 (count 1 becomes 0 and is deleted). The break right
                // after the change stops the loop from going on over a modified list.
                i.count--;
                if (i.count < 1)
                {
                    userItemList.Remove(i);
                    Destroy(i.gameObject);
                }
                break;
            }
        }

        return delItem;
    }

    public void addPlayCharacter(Player character)
    {
        bool owned = false;
        foreach (Player i in playCharacter_list)
        {
            if (i.name == character.name)
            {
                owned = true;
               
                Destroy(character.gameObject);
                break;
            }
        }
        if (owned == false)
        {
            playCharacter_list.Add(character);
        }
        
    }

    public bool removePlayCharacter(Player character)
    {
        bool delItem = false;
        foreach (Player i in playCharacter_list)
        {
            if (i.name == character.name)
            {
                delItem = true;
                playCharacter_list.Remove(i);
                break;
            }
        }

        return delItem;
    }

    public bool addPoint(int x)
        
    {
        int point_tmp = point + x;
        // A change that would go below zero is refused. With point 10, addPoint(-15) gives -5,
        // returns false and leaves point at 10.
        if(point_tmp >= 0)
        {
            point = point_tmp;
            return true;
        }
        else
        {
            return false;
        }
    }

    public int getPoint()
    {
        return point;
    }

    void OnGUI()
    {



    }
}
