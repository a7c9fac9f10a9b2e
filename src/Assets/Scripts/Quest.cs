using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Quest : MonoBehaviour
{
    public string name;
    public List<string> dialogues;

    public Item needsItem;
    public Item rewardItem;

    public List<GameObject> interactObjectList;
    public List<Quest> select_quest;
    public string selectButtonText;
    public Quest NoQuest;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The user gets a fresh copy of the reward. The message uses the template's name because a
    /// Unity clone's name ends in "(Clone)".
    /// </summary>
    public void RewardItem()
    {
        ManagerClass.Instance.GetComponent<User>().addItem(Object.Instantiate(rewardItem));
        ManagerClass.Instance.playerUi.GetComponent<UI>().uiPickItemEffect(rewardItem.name);
    }
}
