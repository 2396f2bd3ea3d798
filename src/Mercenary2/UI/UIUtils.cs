using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;

namespace Cymevel.Mercenary2.UI
{
    /// <summary>
    /// Small helpers of the screens over the engine and NGUI.
    /// </summary>
    public static class UIUtils
    {
        /// <summary>
        /// A world position of a panel's widget as a screen position, through the UI camera
        /// (the main camera when there is none).
        /// </summary>
        public static Vector3 ConvertLocationToScreen(Transform trans, Vector3 position, bool clamp = true)
        {
            Camera camera = UICamera.currentCamera != null ? UICamera.currentCamera : Camera.main;
            return camera != null ? camera.WorldToScreenPoint(position) : position;
        }

        /// <summary>
        /// A world position in the local space of parent (itself when there is no parent).
        /// </summary>
        public static Vector3 InverseToLocal(Transform parent, Vector3 position)
        {
            return parent == null ? position : parent.InverseTransformPoint(position);
        }

        /// <summary>
        /// Field index of a text split at separator; empty when there is no such field.
        /// </summary>
        public static string SpliteStr(string text, char separator, int index)
        {
            string[] parts = string.IsNullOrEmpty(text) ? new string[0] : text.Split(separator);
            return index >= 0 && index < parts.Length ? parts[index] : string.Empty;
        }

        /// <summary>
        /// Shows or hides an object; a missing object is ignored.
        /// </summary>
        public static void SetActive(GameObject go, bool active)
        {
            if (go != null && go.activeSelf != active)
            {
                go.SetActive(active);
            }
        }

        /// <summary>
        /// A new empty child object of parent, on parent's layer.
        /// </summary>
        public static GameObject CreateChild(GameObject parent, string name)
        {
            if (parent == null)
            {
                return null;
            }
            GameObject child = new GameObject(name);
            child.layer = parent.layer;
            child.transform.parent = parent.transform;
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            return child;
        }

        /// <summary>
        /// Moves child under parent, onto parent's layer.
        /// </summary>
        public static void AddChild(GameObject parent, GameObject child)
        {
            if (parent == null || child == null)
            {
                return;
            }
            child.layer = parent.layer;
            child.transform.parent = parent.transform;
        }

        /// <summary>
        /// A copy of an object beside it, at the same place and scale.
        /// </summary>
        public static GameObject CopyObject(GameObject go)
        {
            if (go == null)
            {
                return null;
            }
            GameObject copy = (GameObject)Object.Instantiate(go);
            copy.layer = go.layer;
            copy.transform.parent = go.transform.parent;
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localScale = go.transform.localScale;
            return copy;
        }

        /// <summary>
        /// NGUI colour markup: text in the colour given as "rrggbb".
        /// </summary>
        public static string MakeEncodeColorStringEx(string color, string text)
        {
            return "[" + color + "]" + text + "[-]";
        }

        /// <summary>
        /// Lines up the active children of a row (buttons of a dialog) again, after some were
        /// shown or hidden, through its UIGrid or UITable.
        /// </summary>
        public static void LayoutChild(Transform trans, bool immediately)
        {
            LayoutChild(trans != null ? trans.gameObject : null);
        }

        public static void LayoutChild(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            UIGrid[] grids = go.GetComponents<UIGrid>();
            if (grids.Length > 0)
            {
                grids[0].Reposition();
                return;
            }
            UITable[] tables = go.GetComponents<UITable>();
            if (tables.Length > 0)
            {
                tables[0].Reposition();
            }
        }

        /// <summary>
        /// Makes a panel close when the player taps outside its area of the given size: the
        /// panel object gets a UIPanelCloseCtrl that calls onClose on such a tap.
        /// </summary>
        /// <summary>
        /// Takes away the close-on-tap-outside that AddAutoClose put on the panel.
        /// </summary>
        public static void CancelFullScreenCollider(Transform panelTran)
        {
            if (panelTran == null)
            {
                return;
            }
            foreach (UIPanelCloseCtrl ctrl in panelTran.gameObject.GetComponents<UIPanelCloseCtrl>())
            {
                ctrl.enabled = false;
            }
        }

        public static void AddAutoClose(Vector2 size, Transform panelTran, LJUIEventWidget.MessageListener onClose)
        {
            if (panelTran == null)
            {
                return;
            }
            UIPanelCloseCtrl[] ctrls = panelTran.gameObject.GetComponents<UIPanelCloseCtrl>();
            UIPanelCloseCtrl ctrl = ctrls.Length > 0 ? ctrls[0] : panelTran.gameObject.AddComponent<UIPanelCloseCtrl>();
            ctrl.size = size;
            ctrl.onClose = onClose;
            ctrl.enabled = true;
        }

        /// <summary>
        /// Turns off the colliders of a model shown in a panel, so taps reach the panel's
        /// widgets; enable turns them on again.
        /// </summary>
        public static void ClearTranformCollider(Transform tran, bool enable)
        {
            if (tran == null)
            {
                return;
            }
            foreach (Collider collider in tran.GetComponentsInChildren<Collider>(true))
            {
                collider.enabled = enable;
            }
        }
    }
}
