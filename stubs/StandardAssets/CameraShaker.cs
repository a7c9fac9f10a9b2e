// Stand-in for the asset-store package EZCameraShake: CameraShaker.Instance and ShakeOnce, which shakes its transform's local position, rising over fadeInTime and dying away over fadeOutTime.
using System.Collections;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        Vector3 offset;

        void Awake() { Instance = this; }

        /// <summary>
        /// roughness is ignored and nothing is returned here; EZCameraShake uses roughness for how
        /// fast the shake varies and returns the shake instance.
        /// </summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            StartCoroutine(Shake(magnitude, roughness, fadeInTime, fadeOutTime));
        }

        IEnumerator Shake(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            float t = 0, total = fadeInTime + fadeOutTime;
            while (t < total)
            {
                float strength = t < fadeInTime ? t / fadeInTime : 1 - (t - fadeInTime) / fadeOutTime;
                var next = Random.insideUnitSphere * magnitude * strength * 0.1f;
                transform.localPosition += next - offset;
                offset = next;
                t += Time.deltaTime;
                yield return null;
            }
            transform.localPosition -= offset;
            offset = Vector3.zero;
        }
    }
}
