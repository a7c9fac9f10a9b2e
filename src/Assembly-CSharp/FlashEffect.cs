/*
 * Pulses a light by raising its intensity one whole unit per step up to max_intensity and then
 * lowering it to 0, repeating while loop is set and then optionally destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlashEffect : MonoBehaviour
{
    public Light obj;
    public float max_intensity;
    public bool destory;
    public bool loop;
    public float time=0.01f;
    void Start()
    {
        StartCoroutine(flashTime());
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator flashTime()
    {

        while (true)
        {
            // Starting at 0 with max 3 and time 0.01, the steps are 0,1,2,3,2,1,0, about 0.07
            // seconds.
            for (int i = (int)obj.intensity; i < max_intensity; i++)
            {
                if (obj)
                    obj.intensity = i;
                yield return new WaitForSeconds(time);

            }
            for (int i = (int)max_intensity; i >= 0; i--)
            {
                if (obj)
                    obj.intensity = i;
                yield return new WaitForSeconds(time);

            }
            if (loop == false)
                break;
        }

        if (destory)
            Destroy(this.gameObject);


    }
}
