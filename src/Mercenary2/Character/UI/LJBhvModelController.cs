using UnityEngine;

namespace Cymevel.Mercenary2.Character.UI
{
    /// <summary>
    /// The model view's controller: the model that dragging on the view turns.
    /// </summary>
    public class LJBhvModelController : MonoBehaviour
    {
        public Transform ControlObject { get; private set; }

        public void SetControlObject(Transform target)
        {
            ControlObject = target;
        }
    }

    /// <summary>
    /// Lets a drag on the model it is put on turn it (the new-hero popup's model).
    /// </summary>
    public class UIModelRotateCtrl : MonoBehaviour
    {
    }
}
