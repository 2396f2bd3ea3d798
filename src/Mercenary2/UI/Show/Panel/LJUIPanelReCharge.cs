/*
 * Panel for the recharge retry state. On setup it only sets its depth to 211, and Show and SetData
 * return the result of their base calls. Hide runs the base hide and then cancels the timer held
 * in appTimer. Destroy waits while isScaleDone is false; otherwise it drops its transform and
 * button references before the base teardown.
 */
#region UsingDirectives

using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.UI.Data;

#endregion

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 重新充值状态显示处理
    /// </summary>
    public class LJUIPanelReCharge : LJUIPanel
    {
        #region Constructor and Destructor

        public const string RetryBtnClickEvent = "RetryBtnClickEvent";

        private UnityEngine.Transform ConnectTipsTran = null; //数据连接页面
        private UnityEngine.Transform DisConectTipsTran = null;

        private LJUIButton ReTryBtn;
        private int appTimer = -1;

        public LJUIPanelReCharge(int id)
            : base(id)
        {
       }

        #endregion

        /// <summary>
        /// Public request slot that code outside this panel can set and read.
        /// </summary>
        public LJINetRequest Res
        {
            get;
            set;
        }

        public override void IntialValues()
        {
            SetPanelDepth(211);
        }

        #region Base

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (base.Show(arg))
                return true;
            return false;
        }

        /// <summary>
        /// 设置相关数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                return true;
            }
            return false;
        }

        public override void Hide()
        {
            base.Hide();

            // The base hide runs before the timer is cancelled, and appTimer keeps its value
            // afterwards.
            CancelTimer(appTimer);
        }

        public override void Destroy()
        {
            // While isScaleDone is false, only delayDestroy is set and the references stay in
            // place.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            ConnectTipsTran = null;
            DisConectTipsTran = null;

            ReTryBtn = null;
            base.Destroy();
        }

        #endregion
    }
}
