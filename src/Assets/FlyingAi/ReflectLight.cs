/*
 * Lures the NPC tagged girlNpc toward this object while it stays inside this object's trigger and
 * a ray from lightOrigin reaches it without being blocked. Each physics step the stay handler
 * caches the NPC, casts the ray and, on a clear hit, sets the NPC's move target and isLight flag.
 * The exit handler clears that flag on the cached NPC.
 */
using UnityEngine;
using ExtraData;
using UnityEngine.UI;

public class ReflectLight : MonoBehaviour
{
    // Start is called before the first frame update
    private Npc1 girlNpc;
    public Transform lightOrigin;
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "girlNpc")
        {
            Debug.Log("onLight");

            girlNpc = other.GetComponent<Npc1>();
            // The ray's length is the distance from the origin to the NPC, so colliders beyond the
            // NPC are never reported.
            float distance = Vector3.Distance(lightOrigin.position, girlNpc.transform.position);

            Debug.DrawRay(lightOrigin.position, lightOrigin.forward, Color.green);

            RaycastHit hit;


            if (Physics.Raycast(lightOrigin.position, lightOrigin.forward, out hit, distance))
            {
                Debug.Log("hitLight tag:" + hit.collider.name);
                // The first collider hit must belong to an Npc1; any other collider in between
                // blocks the light.
                if (hit.collider.GetComponentInParent<Npc1>())
                {
               
                    if (hit.collider.GetComponentInParent<Npc1>().gameObject.tag == "girlNpc")
                    {
                        if (!hit.collider.GetComponentInParent<Npc1>().captureLight)
                        {
                            // The target is one unit above this object's pivot; this step is
                            // skipped while the NPC has captureLight set.
                            girlNpc.MovePosition = this.transform.position + new Vector3(0, 1, 0);
                       
                            girlNpc.isLight = true;
                        } 
                    }


                }
                else
                {
                   
                    // When a collider that is not part of an NPC blocks the ray, the move target
                    // becomes the NPC's own current position.
                    girlNpc.MovePosition = girlNpc.transform.position;

                }
            }
            else
            {

            }
            return;
        }

 
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "girlNpc")
        {
            girlNpc.isLight = false;
        }
    }
    
}
