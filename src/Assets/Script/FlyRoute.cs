using UnityEngine;

/// <summary>
/// Holds route settings and linked routes for other scripts to read. It has no behaviour of its
/// own.
/// </summary>
public class FlyRoute : MonoBehaviour {
    public Transform lookAtTr;
    public Transform new_first_tr;
    public FlyRoute[] linkRoute;
    public float fly_time;
    public int turn_speed;
    public Vector3 rot_speed;
    // Use this for initialization
    void Start () {
       
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
