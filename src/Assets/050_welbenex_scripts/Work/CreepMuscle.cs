/*
 * Makes the object pulse in scale. Every 0.01 s during the first inc_time seconds of a cycle, it
 * adds (inc_x, inc_y, inc_z) to the scale. After that, each axis shrinks by its dec value while it
 * is still above the scale captured in Start. Once no axis is above its start, the timer resets
 * and growth begins again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreepMuscle : MonoBehaviour
{
    public float inc_x;
    public float inc_y;
    public float inc_z;
    public float inc_time;
    public float dec_x;
    public float dec_y;
    public float dec_z;
    private float current_time;
    private Vector3 originScale;
    // Start is called before the first frame update
    void Start()
    {
        // originScale is the floor that the shrink phase works back down to.
        originScale = this.transform.localScale;
        StartCoroutine(WriggleEffect());
    }

    // Update is called once per frame
    void Update()
    {
        
      
    }
    IEnumerator WriggleEffect() {
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            current_time += 0.01f;


            // With inc_time 0.5, growth lasts about 50 steps of 0.01 s, each adding the inc
            // vector.
            if (current_time < inc_time)
            {

                Vector3 v = new Vector3(inc_x, inc_y, inc_z);
                this.transform.localScale += v;
            }
            else {
                Vector3 v = new Vector3(0, 0, 0);
                // Each axis is checked on its own, so an axis that reaches its start stops
                // shrinking while the others continue.
                if (this.originScale.x < this.transform.localScale.x)
                {
                    v += new Vector3(dec_x, 0, 0);
                }
                if (this.originScale.y < this.transform.localScale.y)
                {
                    v += new Vector3(0, dec_y, 0);
                }
                if (this.originScale.z < this.transform.localScale.z)
                {
                    v += new Vector3(0, 0, dec_z);
                }
                // A zero vector means every axis is back at or below its starting value, which
                // ends the cycle.
                if (v == new Vector3(0, 0, 0))
                {
                    current_time = 0;

                }
                else {
                    this.transform.localScale -= v;
                }
                
                
            }
            
        }
    }
}
