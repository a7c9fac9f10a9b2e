/*
 * Shows the girl NPC's mp on four bulbs. A coroutine started in Start loops forever, switching all
 * four bulbs off on each pass. It then lights a random set whose size follows current_mp / max_mp.
 * Because the chosen set changes every pass, the bulbs appear to blink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlCap : MonoBehaviour
{
    public Npc1 girlNpc;
    public GameObject[] bulbList;
    // Start is called before the first frame update
    public GameObject[] bulbList_red;
    void Start()
    {
        StartCoroutine(BlinkEffect());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator BlinkEffect() {

        while (true)
        {
            float per = girlNpc.current_mp / girlNpc.max_mp;
            // Below 1% every bulb stays dark. From 1% up to 10%, the bulbs are also switched off
            // and none are relit.
            if (per < 0.01f)
            {
                bulbList[0].SetActive(false);
                bulbList[1].SetActive(false);
                bulbList[2].SetActive(false);
                bulbList[3].SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
            else {
              
                bulbList[0].SetActive(false);
                bulbList[1].SetActive(false);
                bulbList[2].SetActive(false);
                bulbList[3].SetActive(false);
                if (per > 0.1f)
                {
                    // The loop lights ceil(per * 4) distinct bulbs: per 0.3 gives 1.2, so i runs 0
                    // and 1 and two bulbs light; per 1 lights all four.
                    for (int i = 0; i < per * 4; i++)
                    {

                        int rand = Random.Range(0, 4);
                        if (bulbList[rand].activeSelf)
                        {
                            // Drawing a bulb that is already lit undoes the increment and draws
                            // again, so each pass lights a different bulb.
                            i--;

                        }
                        else
                        {
                            bulbList[rand].SetActive(true);
                        }

                    }
                    // Lit bulbs hold for 0.5 s, plus the 0.01 s wait below, before the next
                    // reshuffle.
                    yield return new WaitForSeconds(0.5f);


                }


            }
            yield return new WaitForSeconds(0.01f);
        }

        }
    
}
