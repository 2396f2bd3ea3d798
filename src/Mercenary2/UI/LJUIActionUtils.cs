/*
 * Plays UI tween animations on game objects. The two position methods attach an NGUI TweenPosition
 * to the target, or reuse one it already has, and restart it. They then set the endpoints,
 * duration, loop style and a finish listener, and play it forward. Action_Position first converts
 * its endpoints through the target's parent with UIUtils.InverseToLocal, while
 * Action_LocalPosition uses them as given. The icon methods look up the object named "SlotPanel"
 * on every call and hand the work to its UISlotControl, doing nothing when either is missing.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.PanelManager;
namespace Cymevel.Mercenary2.UI 
{
    public class LJUIActionUtils
    {
        public LJUIActionUtils()
        {
        }

        public static void Action_Position(GameObject target, Vector3 screenFrom, Vector3 screenTo, float during,
         UIWidgetContainer.MessageListener handler, bool loop = false)
        {
            // A null target is ignored, so no tween is created and the handler never runs.
            if (target != null)
            {
                TweenPosition tween = target.GetComponent<TweenPosition>();
                // Reusing the existing component keeps one tween per object. ResetToBeginning
                // rewinds it so the new run starts from the new from value rather than from where
                // the previous run stopped.
                if (tween == null)
                {
                    tween = target.AddComponent<TweenPosition>();
                }
                else
                {
                    tween.ResetToBeginning();
                }
                
                // Both points are converted against the parent transform because the tween's from
                // and to are positions in the parent's space.
                Vector3 locFrom = UIUtils.InverseToLocal(target.transform.parent, screenFrom);
                Vector3 locTo = UIUtils.InverseToLocal(target.transform.parent, screenTo);
                tween.from = locFrom;
                tween.to = locTo;
                tween.duration = during;
                // Loop restarts from the beginning after each pass; Once plays a single pass.
                tween.style = loop ? UITweener.Style.Loop : UITweener.Style.Once;
                tween.AddMessageListener(tween, handler);
                tween.PlayForward();
            }
        }

        public static void Action_LocalPosition(GameObject target, Vector3 localFrom, Vector3 localTo, float during,
          UIWidgetContainer.MessageListener handler, bool loop = false)
        {
			
            if (target != null)
            {
                TweenPosition tween = target.GetComponent<TweenPosition>();
				
                if (tween == null)
                {
					
                    tween = target.AddComponent<TweenPosition>();
                }
                else
                {
                    tween.ResetToBeginning();
                }

                tween.from = localFrom;
                tween.to = localTo;
                tween.duration = during;
                tween.style = loop ? UITweener.Style.Loop : UITweener.Style.Once;
                tween.AddMessageListener(tween, handler);
				
                tween.PlayForward();
            }
        }

        /// <summary>
        /// icon 使用移动动画接口
        /// 连接 SlotPanel 
        /// </summary>
        public static void MoveIconAction(GameObject obj, Vector3 from, Vector3 to, float during, EventDelegate.Callback handler, bool loop = false)
        {
            // GameObject.Find only returns active objects, so the request is dropped without
            // notice while SlotPanel is inactive or absent.
            GameObject locobj = GameObject.Find("SlotPanel");
            if (locobj != null)
            {
                UISlotControl locclass = locobj.GetComponent<UISlotControl>();
                if (locclass != null)
                {
                    // UISlotControl takes loop before handler, which is the reverse of this
                    // method's parameter order.
                    locclass.MoveIconAction(obj, from, to, during, loop, handler);
                }
            }
        }

        /// <summary>
        /// icon 使用渐变动画接口
        /// 连接 SlotPanel 
        /// </summary>
        public static void AlphaIconAction( GameObject obj, float from, float to, float during )
        {
            GameObject locobj = GameObject.Find("SlotPanel");
            if (locobj != null)
            {
                UISlotControl locclass = locobj.GetComponent<UISlotControl>();
                if (locclass != null)
                {
                    locclass.AlphaIconAction(obj, from, to, during);
                }
            }
        }

        /// <summary>
        /// icon 使用移动动画接口
		/// 连接 SlotPanel
        /// </summary>
		public static void MoveIconActionEX(GameObject obj, Vector3 scale, Vector3 from, Vector3 to, float during, EventDelegate.Callback handler, bool loop = false)
		{
			GameObject locobj = GameObject.Find("SlotPanel");
			if (locobj != null)
			{
				UISlotControl locclass = locobj.GetComponent<UISlotControl>();
				if (locclass != null)
				{
					locclass.MoveIconActionEX(obj, scale, from, to, during, loop, handler);
				}
			}
		}

    }
}
