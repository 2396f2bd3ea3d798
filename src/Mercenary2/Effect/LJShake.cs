using UnityEngine;

namespace Cymevel.Mercenary2.Effect
{
    /// <summary>
    /// Camera shake: for duration seconds the offset jumps every interval seconds to a new random
    /// point within intensity, on both axes (NORMAL), across (HOR) or up and down (VIR).
    /// </summary>
    public class LJShake : MonoBehaviour
    {
        public enum LJShakeMode
        {
            NORMAL,
            HOR,
            VIR,
        }

        private float intensity;
        private float endTime;
        private float interval;
        private float nextTime;
        private LJShakeMode mode;
        private Vector3 offset = Vector3.zero;

        public void Shake(float intensity, float duration, float interval, LJShakeMode mode)
        {
            this.intensity = intensity;
            this.interval = interval;
            this.mode = mode;
            endTime = Time.time + duration;
            nextTime = Time.time;
        }

        public Vector3 GetCameraShakeOffset()
        {
            return offset;
        }

        void Update()
        {
            if (Time.time >= endTime)
            {
                offset = Vector3.zero;
                return;
            }
            if (Time.time < nextTime)
            {
                return;
            }
            nextTime = Time.time + interval;
            float x = mode == LJShakeMode.VIR ? 0f : Random.Range(-intensity, intensity);
            float y = mode == LJShakeMode.HOR ? 0f : Random.Range(-intensity, intensity);
            offset = new Vector3(x, y, 0f);
        }
    }
}
