/*
 * Shakes the camera once through EZCameraShake on first start and again on every later re-enable.
 */
using UnityEngine;

public class CameraShakeEffector : MonoBehaviour {

    public float magnitude;
    public float roughness;
    public float fadeInTime;
    public float fadeOutTime;
    bool started; // 처음 켜질 때는 Start가 흔든다
	// Use this for initialization
	void Start () {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, roughness, fadeInTime, fadeOutTime);
        started = true;
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so started prevents a double shake.
    /// </summary>
    private void OnEnable()
    {
        if (started)
            EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, roughness, fadeInTime, fadeOutTime);

    }
    
}
