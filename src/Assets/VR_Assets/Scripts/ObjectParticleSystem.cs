/*
 * Spawns copies of obj around this object in bursts, each with a random scale, offset, rotation
 * and push. With a negative loop_count, bursts repeat every elapseTime forever. Otherwise,
 * loop_count bursts run and then the emitter destroys itself. The spawned copies stay in place,
 * since they are not its children.
 */
using System.Collections;
using System.Collections.Generic;
using EZCameraShake;
using UnityEngine;

public class ObjectParticleSystem : MonoBehaviour
{
    public GameObject obj;
    public Vector3 min_size;
    public Vector3 max_size;
    public Vector3 min_pos;
    public Vector3 max_pos;

    public float elapseTime;

    public float burst_count;

    public int loop_count;

    public float emissionForce;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(Emission());
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void emission()
    {
        var sx = Random.Range(min_size.x, max_size.x);
        var sy = Random.Range(min_size.y, max_size.y);
        var sz = Random.Range(min_size.z, max_size.z);
        // Scale is written to the template so the clone inherits it.
        obj.transform.localScale = new Vector3(sx, sy, sz);
        var newobj = Instantiate(obj);

        var x = Random.Range(min_pos.x, max_pos.x);
        var y = Random.Range(min_pos.y, max_pos.y);
        var z = Random.Range(min_pos.z, max_pos.z);
        newobj.transform.position = transform.position + new Vector3(x, y, z);

        newobj.gameObject.transform.Rotate(Random.Range(-180f, 180f), Random.Range(-180f, 180f),
            Random.Range(-180f, 180f));

        var rx = Random.Range(-1f, 1f);
        var ry = Random.Range(-1f, 1f);
        var rz = Random.Range(-1f, 1f);
        // Each axis is between -1 and 1, so the push can reach about 1.73 times emissionForce.
        var direction = new Vector3(rx, ry, rz);

        if (newobj.GetComponent<Rigidbody>())
            newobj.GetComponent<Rigidbody>().AddForce(direction * emissionForce);
    }

    private IEnumerator Emission()
    {
        if (loop_count < 0)
            while (true)
            {
                // burst_count is a float compared with an int, so 2.5 spawns three copies.
                for (var i = 0; i < burst_count; i++) emission();

                yield return new WaitForSeconds(elapseTime);
            }

        // A loop_count of 0 spawns nothing and destroys the emitter at once.
        for (var j = 0; j < loop_count; j++)
        {
            for (var i = 0; i < burst_count; i++) emission();

            yield return new WaitForSeconds(elapseTime);
        }

        Destroy(gameObject);
    }
}
