/*
 * Shows a message on this object's Text by raising its alpha and lowering it again in 0.01 steps.
 * titleOn shows a fixed line after a two-second delay with no hold, while dialogueOn shows the
 * given text and holds it for the given seconds between the fades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubText : MonoBehaviour
{
    GameObject text_ui;
    IEnumerator alpha(Text tm)
    {
        yield return new WaitForSeconds(2f);
        // About 100 steps add roughly 1 to alpha relative to its current value, and the next loop
        // takes that back off; each wait lasts at least one frame.
        for (float f = 0f; f < 1; f += 0.01f)
        {
            tm.color += new Color(0f, 0f, 0f, 0.01f);
            yield return new WaitForSeconds(0.01f);
        }
        for (float f = 0f; f < 1; f += 0.01f)
        {
            tm.color -= new Color(0f, 0f, 0f, 0.01f);
            yield return new WaitForSeconds(0.01f);
        }
    }
    IEnumerator alpha(Text tm, float time)
    {
        for (float f = 0f; f < 1; f += 0.01f)
        {
            tm.color += new Color(0f, 0f, 0f, 0.01f);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(time );
        for (float f = 0f; f < 1; f += 0.01f)
        {
            tm.color -= new Color(0f, 0f, 0f, 0.01f);
            yield return new WaitForSeconds(0.01f);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Must run before titleOn or dialogueOn, which read text_ui.
        text_ui = this.gameObject;

    }
    public void titleOn()
    {
        text_ui.GetComponent<Text>().text = "You were Hunted.";
        StartCoroutine(alpha(text_ui.GetComponent<Text>()));
    }
    public void dialogueOn(string t,float time)
    {
        text_ui.GetComponent<Text>().text = t;
        StartCoroutine(alpha(text_ui.GetComponent<Text>(),time));
    }
}
