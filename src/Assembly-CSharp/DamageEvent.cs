using Midenor;
using UnityEngine;

public class DamageEvent : MonoBehaviour
{
    public CamMoveInfo startCamera;
    public float durability;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The object hides only when durability reaches zero or below and a camera is set. Without a
    /// camera, durability keeps dropping below zero.
    /// </summary>
    public void DeductPoints(Weapon w) {
        Debug.Log("damage Event");
        durability -= w.damage;
        if (durability<=0)
        {
            if(startCamera)
            {
                startCamera.RunCam();
                this.gameObject.SetActive(false);
            }
           
        }
        else
        {
        }
    }

}
