/*
 * Moves controlOjbect every frame from the cross-platform Horizontal and Vertical axes. Movement
 * is scaled by frame time, so a full axis gives one unit per second.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CraneControl : MonoBehaviour
{
  
    public GameObject controlOjbect;

    public Transform camTr;
    public Transform camTarget;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        bool isFireButton = CrossPlatformInputManager.GetButtonDown("Fire1");
        bool isDefense = CrossPlatformInputManager.GetButtonDown("Fire2");
        bool isRide = CrossPlatformInputManager.GetButtonDown("Fire3");
        // Translate works in the object's own space by default, so Vertical drives its local x
        // axis and Horizontal drives its local z axis.
        controlOjbect.transform.Translate(v * Time.deltaTime, 0, h*Time.deltaTime);

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {

        if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player)
        {
        }
    }

}
