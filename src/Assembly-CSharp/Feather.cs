/*
 * Makes a feather drift: while it falls faster than 0.5 units per second it spins and drifts at
 * random rates, a fast-moving player kicks it with a random force, and it destroys itself after a
 * random lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Feather : MonoBehaviour
{
    public Rigidbody rig;
    Vector3 Rv;
    float Vx;
    float Vy;
    float Vz;
    public float min_lifeTime = 1;
    public float max_lifeTime = 1;
    // Start is called before the first frame update
    void Start()
    {
        Rv = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
        StartCoroutine(LifeTime());
        StartCoroutine(shake());

    }

    // Update is called once per frame
    void Update()
    {

        if (rig.velocity.y < -0.5)
        {
            // The rotation is applied per frame in degrees, and Translate moves in local space, so
            // the drift turns with the feather's spin.
            gameObject.transform.Rotate(Rv.x, Rv.y, Rv.z);
            gameObject.transform.Translate(Vx * Time.deltaTime, Vy * Time.deltaTime, Vz * Time.deltaTime);
        }
        else
        {

        }
    }
    void FixedUpdate()
    {
    }
    IEnumerator shake()
    {

        while (true)
        {
            // Each interval of 0.01 to 5 seconds picks drift speeds scaled by that interval; for
            // example, 2 seconds gives components between -2 and 2. While blow is set, the
            // interval and the speeds are ten times larger.
            float time = Random.Range(0.01f, 5f);
            if (ManagerClass.Instance.currentGameInfo != null && ManagerClass.Instance.currentGameInfo.currentMap != null)
                if (ManagerClass.Instance.currentGameInfo.currentMap.blow)
                {
                    time *= 10f;
                }
            Vx = Random.Range(-1f, 1f) * time;
            Vy = Random.Range(-1f, 1f) * time;
            Vz = Random.Range(-1f, 1f) * time;
            yield return new WaitForSeconds(time);
        }
    }

    IEnumerator LifeTime()
    {

        // With the default 1 and 1 the feather lives exactly one second.
        yield return new WaitForSeconds(Random.Range(min_lifeTime, max_lifeTime));

        StopAllCoroutines();
        Destroy(this.gameObject);
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            Vector3 v = other.gameObject.GetComponent<Rigidbody>().velocity;
            // Only a player rigidbody moving faster than 0.5 along some axis disturbs the feather.
            if (v.x > 0.5f || v.x < -0.5f || v.y > 0.5f || v.y < -0.5f || v.z > 0.5f || v.z < -0.5f)
            {
                Vector3 random = new Vector3(Random.Range(-10f, 10f),
                                            Random.Range(-10f, 10f),
                                             Random.Range(-10f, 10f));
                rig.AddForce(random);
                Rv = new Vector3(Random.Range(-1.0f, 1.0f),
                                Random.Range(-1.0f, 1.0f),
                                Random.Range(-1.0f, 1.0f));

            }
        }
    }

}
