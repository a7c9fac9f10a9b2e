/*
 * Switches a group of scene objects and monsters on or off together, passing each one to the
 * player UI's time machine effect. fade hides them all, while appear first sets the scene skybox
 * and then shows them. Both coroutines do their work before the first yield, so everything happens
 * in the frame the call is made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeObject : MonoBehaviour
{
    public string time;
    public string TimeTitle;
    public string info;
    public bool isLock = false;

    public Material skyBox;
    public List<Monster> subMonsters;
    public List<GameObject> objectList;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void fade()
    {
        StartCoroutine(fadeEffect());
    }
    public void appear()
    {
        StartCoroutine(appearEffect());
    
    }

    IEnumerator fadeEffect()
    {
        foreach (var obj in objectList)
        {
            // The effect is requested while the object is still active, before it is hidden.
            ManagerClass.Instance.playerUi.GetComponent<UI>().CreateTimeMachineEffect3(obj);
            obj.SetActive(false);

        }

        foreach (var mon in subMonsters)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().CreateTimeMachineEffect3(mon.gameObject);
            mon.gameObject.SetActive(false);

        }
        yield return null;

    }
    IEnumerator appearEffect()
    {
        // This replaces the skybox for the whole scene, not just for this object.
        RenderSettings.skybox = skyBox;
        foreach (var obj in objectList)
        {
            // Here the order is reversed: the object is activated first and then given the effect.
            obj.SetActive(true);
            ManagerClass.Instance.playerUi.GetComponent<UI>().CreateTimeMachineEffect3(obj);

        }

        foreach (var mon in subMonsters)
        {
            mon.gameObject.SetActive(true);
            ManagerClass.Instance.playerUi.GetComponent<UI>().CreateTimeMachineEffect3(mon.gameObject);

        }
        yield return null;


    }

    public void  Interact()
    {
        // This only clears the lock; nothing in this class sets it back to true.
        isLock = false;
    }
}
