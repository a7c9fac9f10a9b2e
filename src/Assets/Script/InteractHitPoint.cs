using UnityEngine;

public class InteractHitPoint : MonoBehaviour {
	public CamMoveInfo camEvent;
	public GameObject interactOjbect;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DeductPoints(Weapon w) {
		if (camEvent != null) {
			camEvent.RunCam ();
		}

		if (interactOjbect != null) {
			// DontRequireReceiver: a target without an InteractHit method raises no error.
			interactOjbect.SendMessage ("InteractHit", w, SendMessageOptions.DontRequireReceiver);
		}
    }
}
