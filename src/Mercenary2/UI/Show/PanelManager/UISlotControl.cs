using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.PanelManager
{
    /// <summary>
    /// Marks the slot panel (depth 210) under the UI root: the layer that holds objects
    /// dragged or floated above the screens.
    /// </summary>
    public class UISlotControl : MonoBehaviour
    {
        /// <summary>
        /// Moves an icon from one world position to another over during seconds, then calls handler.
        /// </summary>
        public void MoveIconAction(GameObject obj, Vector3 from, Vector3 to, float during, bool loop, EventDelegate.Callback handler)
        {
            TweenPosition tween = obj.GetComponent<TweenPosition>();
            if (tween == null)
            {
                tween = obj.AddComponent<TweenPosition>();
            }
            tween.ResetToBeginning();
            tween.from = UIUtils.InverseToLocal(obj.transform.parent, from);
            tween.to = UIUtils.InverseToLocal(obj.transform.parent, to);
            tween.duration = during;
            tween.style = loop ? UITweener.Style.Loop : UITweener.Style.Once;
            tween.SetOnFinished(handler);
            tween.PlayForward();
        }

        /// <summary>
        /// The same move, with the icon at the given scale.
        /// </summary>
        public void MoveIconActionEX(GameObject obj, Vector3 scale, Vector3 from, Vector3 to, float during, bool loop, EventDelegate.Callback handler)
        {
            obj.transform.localScale = scale;
            MoveIconAction(obj, from, to, during, loop, handler);
        }

        /// <summary>
        /// Fades an icon from one alpha to another over during seconds.
        /// </summary>
        public void AlphaIconAction(GameObject obj, float from, float to, float during)
        {
            TweenAlpha tween = obj.GetComponent<TweenAlpha>();
            if (tween == null)
            {
                tween = obj.AddComponent<TweenAlpha>();
            }
            tween.ResetToBeginning();
            tween.from = from;
            tween.to = to;
            tween.duration = during;
            tween.PlayForward();
        }
    }
}
