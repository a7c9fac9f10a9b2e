/*
 * Scatters density clones of plant around this object and moves their ConstantForce with shared
 * gusts. Start spawns the clones into newObjectList and then starts WindEffect. Every 0.1 to 0.5
 * seconds, WindEffect picks one wind vector and gives each plant not marked hit a copy scaled 1 to
 * 2 times. While the player is inside this patch's trigger, every plant whose force is on gets
 * FootprintEffect, which pauses its wind. Entering the trigger also spawns one grass footprint
 * particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Plants : MonoBehaviour
{
    public GameObject plant;
    public int density;
    public Vector3 min_scale, max_scale;
    public float size;
    public Vector3 min_wind_force, max_wind_force;
    private List<GameObject> newObjectList;

    // Start is called before the first frame update
    private void Start()
    {
        newObjectList = new List<GameObject>();

        for (var i = 0; i < density; i++)
        {
            var sx = Random.Range(min_scale.x, max_scale.x);
            var sy = Random.Range(min_scale.y, max_scale.y);
            var sz = Random.Range(min_scale.z, max_scale.z);

            // The scale is set on the template before Instantiate so the clone copies it.
            plant.transform.localScale = new Vector3(sx, sy, sz);

            var plants = Instantiate(plant, transform);
            var x = Random.Range(-size, size);
            var y = Random.Range(-size, size);
            // Clones land in a square of side 2*size on the XZ plane at this object's height; a
            // size of 2 gives x and z between -2 and 2.
            plants.transform.position = transform.position + new Vector3(x, 0, y);

            newObjectList.Add(plants);
        }

        StartCoroutine(WindEffect());
    }


    // Update is called once per frame
    private void Update()
    {
    }

    private IEnumerator WindEffect()
    {
        while (true)
        {
            var wx = Random.Range(min_wind_force.x, max_wind_force.x);
            var wy = Random.Range(min_wind_force.y, max_wind_force.y);
            var wz = Random.Range(min_wind_force.z, max_wind_force.z);

            foreach (var obj in newObjectList)
            {
                if (obj.GetComponent<Plant>().hit)
                    continue;

                var windforce = new Vector3(wx, wy, wz);
                // The force is set even on paused plants, so it takes effect when TrackTime
                // switches the force back on.
                obj.GetComponent<Plant>().cf.force = windforce * Random.Range(1f, 2f);
            }

            var time = Random.Range(0.1f, 0.5f);
            yield return new WaitForSeconds(time);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            foreach (var obj in newObjectList)
            {
                if (obj.GetComponent<Plant>().cf.enabled)
                    obj.GetComponent<Plant>().FootprintEffect();
            }

            var par = Instantiate(ManagerClass.Instance.playerUi.GetComponent<UI>().footPrintEffectGrass);
            par.gameObject.transform.position = transform.position;
            par.GetComponent<MyParticle>().play_end_destory = true;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
            foreach (var obj in newObjectList)
                if (obj.GetComponent<Plant>().cf.enabled)
                    obj.GetComponent<Plant>().FootprintEffect();
    }
}
