using UnityEngine;

namespace Cymevel.Mercenary2.Effect
{
    /// <summary>
    /// Sword trail on a weapon bone: a strip of the given length, offset along the blade, whose
    /// points fade after lightLifeTime. Kept as plain state.
    /// </summary>
    public class LJSwingEffect : MonoBehaviour
    {
        public bool IsUpdate;
        public float length;
        public float offset;
        public float lightLifeTime;
        public Transform pointOrg;

        /// <summary>
        /// Time the trail was switched on; the trail is shown until lightLifeTime has passed.
        /// </summary>
        private float onTime = -1;

        public void EffectOn()
        {
            onTime = Time.time;
            IsUpdate = true;
        }

        void Update()
        {
            if (IsUpdate && onTime >= 0 && Time.time - onTime > lightLifeTime)
            {
                IsUpdate = false;
            }
        }
    }
}
