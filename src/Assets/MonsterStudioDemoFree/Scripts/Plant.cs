/*
 * Pauses a plant's ConstantForce for a random 3 to 6 seconds when the player touches it or
 * FootprintEffect is called, then turns it back on.
 */
using System.Collections;
using UnityEngine;

public class Plant : MonoBehaviour
{
    public bool hit;
    public ConstantForce cf;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
            if (cf.enabled)
                StartCoroutine(TrackTime());
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
            if (cf.enabled)
                StartCoroutine(TrackTime());
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
        }
    }

    public void FootprintEffect()
    {
        StartCoroutine(TrackTime());
    }

    private IEnumerator TrackTime()
    {
        // The force is switched off before the first yield, which runs inside StartCoroutine, so
        // the enabled checks in the triggers stop repeated starts.
        cf.enabled = false;
        yield return new WaitForSeconds(Random.Range(3f, 6f));
        cf.enabled = true;
        yield return null;
    }
}
