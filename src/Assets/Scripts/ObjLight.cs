/*
 * Switches the Light and LensFlare on this object together, with isOn tracking the state; Start
 * turns both off unless turnOnLight already ran.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class ObjLight : MonoBehaviour
{
    bool isOn;
    private Vector3 frontSight;

    // Start is called before the first frame update
    private void Start()
    {
        if (!isOn)
            turnOffLight();
    }

    public void turnOffLight()
    {
        isOn = false;
        GetComponent<Light>().enabled = false;
        GetComponent<LensFlare>().enabled = false;
    }

    public void turnOnLight()
    {
        isOn = true;
        GetComponent<Light>().enabled = true;
        GetComponent<LensFlare>().enabled = true;
    }
}
