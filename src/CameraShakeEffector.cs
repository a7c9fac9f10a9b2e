using UnityEngine;

public class CameraShakeEffector : MonoBehaviour {

    public float magnitude;
    public float roughness;
    public float fadeInTime;
    public float fadeOutTime;
	// Use this for initialization
	void Start () {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, roughness, fadeInTime, fadeOutTime);
    }

    private void OnEnable()
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, roughness, fadeInTime, fadeOutTime);

    }
    
}
