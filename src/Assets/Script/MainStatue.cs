/*
 * Boss statue whose hp drops by one per DeductPoints call. The first time hp reaches zero, it
 * shows one random entry of DeadStatueList and hides every statue in AllStatue. The first Player
 * to enter the trigger activates startStatue.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MainStatue : MonoBehaviour {
    public int max_hp;
    public int current_hp;
    public List<Statue> DeadStatueList;
    public List<Star> HpStar;
    public bool isStart;
    public bool isDie;
    public GameObject startStatue;
    public List<Statue> AllStatue;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DeductPoints() {
        Debug.Log("mainstatue damage");
        if (current_hp > 0) {
            current_hp--;
        }
        if (current_hp <= 0 && !isDie) {
            isDie = true;

            if (DeadStatueList.Count > 0)
                DeadStatueList[Random.Range(0, DeadStatueList.Count)].gameObject.SetActive(true);

            foreach (var item in AllStatue) {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" && isStart == false) {
            startStatue.SetActive(true);
            isStart = true;
        }

    }
}
