// Small working replacement for the EZCameraShake package, which no registry here serves: a
// camera shaker that jitters its own transform and then puts it back.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        Vector3 offset;
        float magnitude, fadeIn, fadeOut, elapsed = -1f;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Shakes for fadeInTime + fadeOutTime seconds, the jitter growing over the fade-in and
        /// dying away over the fade-out.
        /// </summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            this.magnitude = magnitude;
            fadeIn = fadeInTime;
            fadeOut = fadeOutTime;
            elapsed = 0f;
            Debug.Log("[camera] shake");
        }

        // The offset is taken off before moving, so whatever else moves the camera is kept.
        void Update()
        {
            if (elapsed < 0f)
                return;
            transform.position = transform.position - offset;
            elapsed += Time.deltaTime;
            float strength = elapsed < fadeIn ? elapsed / fadeIn : 1f - (elapsed - fadeIn) / fadeOut;
            if (elapsed >= fadeIn + fadeOut)
            {
                offset = Vector3.zero;
                elapsed = -1f;
                return;
            }
            offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * (magnitude * strength * 0.1f);
            transform.position = transform.position + offset;
        }
    }
}
