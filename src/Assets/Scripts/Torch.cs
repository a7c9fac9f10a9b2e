/*
 * Holds a fire particle effect: a torch with isStartFire lights at Start, and an unlit torch
 * lights when its trigger touches a lit Torch.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    public ParticleSystem fire;

    public ParticleSystem instanceFire;

    public bool isStartFire;

    void Start()
    {
        if (isStartFire)
        {
            instanceFire = Instantiate(fire, gameObject.transform);
        }
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // Lights only an unlit torch, and only from a lit one.
        if (instanceFire == null && other.GetComponent<Torch>() && other.GetComponent<Torch>().instanceFire != null)
        {
            instanceFire = Instantiate(fire, gameObject.transform, true);
            instanceFire.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
}
