using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// The darkened screen while a final skill stops time, and the boss skill warning.
    /// </summary>
    public class LJTimeStopManager : MonoBehaviour
    {
        public static LJTimeStopManager Instance { get; private set; }

        /// <summary>
        /// Time.time at which the current time stop ends.
        /// </summary>
        public float StopEndTime { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void TimeStop(float time)
        {
            StopEndTime = Time.time + time;
        }

        public void UseBossSkill(float time)
        {
            StopEndTime = Time.time + time;
        }

        public void DestroyResource()
        {
            if (Instance == this)
            {
                Instance = null;
            }
            Destroy(this);
        }
    }
}
