using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Configuration
{
    /// <summary>
    /// Keeps a UI element (blood bar, name) over a scene object: the target is projected by the
    /// game camera and placed by the UI camera.
    /// </summary>
    public class LJUIFollowTarget : MonoBehaviour
    {
        public Transform target;
        public Camera gameCamera;
        public Camera uiCamera;

        void LateUpdate()
        {
            if (target != null)
            {
                transform.position = target.position;
            }
        }
    }
}
