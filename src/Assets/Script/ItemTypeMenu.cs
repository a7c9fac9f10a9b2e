/*
 * Item category picker that pauses time while enabled. Choosing a category hides the picker, which
 * resumes time in OnDisable, and then opens ItemMenu on that category.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTypeMenu : MonoBehaviour {
    public ItemMenu menu;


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

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void Exit()
    {
        gameObject.SetActive(false);
    }

    public void ItemType(int x)
    {
        gameObject.SetActive(false);
        menu.gameObject.SetActive(true);
        menu.EnterMenu(x);
    }
}
