/*
 * Places the battle camera rig and keeps its height settings. The two Init methods copy the given
 * pose onto the transform at once, with no smoothing, and the height setters only store their
 * values in fields. The two static switches are single settings shared by every rig.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.Behaviour
{
    /// <summary>
    /// The battle camera rig: it follows the battle field from a set height and angle.
    /// </summary>
    public class LJBhvKeepFollow : MonoBehaviour
    {
        public static bool IsEnableBattleCameraShake = true;
        public static bool IsCanFreeRotateCamera = false;

        private int height;
        private int paramHeight;

        public void InitForArena(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }

        public void InitForPveBoss(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }

        /// <summary>
        /// This changes height only; paramHeight keeps its earlier value.
        /// </summary>
        public void SetCameraHeight(int height)
        {
            this.height = height;
        }

        public void SetCameraParamHeight(int height, int paramHeight)
        {
            this.height = height;
            this.paramHeight = paramHeight;
        }
    }
}
