/*
 * Forwards level-loading progress from the data layer to its panel. Initial registers a panel
 * handler and subscribes OnDataChange to the level-loading data, and the subscription is removed
 * when the panel reports PanelDestory. Each progress change becomes a new LJUIDataLevelLoading
 * that is passed to Panel.SetData.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.UI.Logic
{
    //UILevelLoading
    public class LJUILogicLevelLoading : LJUILogic
    {
        public LJUILogicLevelLoading(byte id, LJUIPanel panel)
            : base(id,panel)
        {
        }

        protected override bool Initial()
        {
            // If the base setup fails, neither the panel handler nor the data subscription is
            // added.
            if (!base.Initial())
                return false;
            //Panel监听器
            Panel.AddMsgHandler(OnPanelMsgHandler);
            //游戏数据监听器
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtLevelLoading, OnDataChange));
            return true;
        }

        /// <summary>
        /// Panel消息处理器
        /// </summary>
        /// <param name="obj">LJUIDefine.PanelBaseMessage | Custom messsage defined by panel</param>
        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)//面板生命周期消息
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
            }
        }

        /// <summary>
        /// 过程面板基础消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
            {
                // A delegate made from the same method on the same object compares equal to the
                // one added in Initial, which lets this message name it for removal.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtLevelLoading, OnDataChange));
            }
        }

        /// <summary>
        /// 数据改变处理器
        /// </summary>
        /// <param name="data"></param>
        /// <param name="changeParams"></param>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Change notices from any other data object are skipped.
            if (!(data is LJDtLevelLoading))
                return;
            // Each progress operation in the batch triggers its own SetData. For progress values
            // 0.3 then 0.6 in one list, the bar is set twice and ends at 0.6. Other operation
            // types are ignored.
            for (int index = 0; index < changeParams.Count; index++)
            {
                LJDtOperationParam param = changeParams[index];
                if (param is LJDtLevelLoading.OPProgress)
                {
                    LJDtLevelLoading.OPProgress progressParam = param as LJDtLevelLoading.OPProgress;
                    //向面板填充数据
                    Panel.SetData(new LJUIDataLevelLoading { Progress = progressParam.NewProgress });
                }
            }
        }

        /// <summary>
        /// 数据查询处理器
        /// </summary>
        /// <param name="data"></param>
        private void OnDataQuery(LJData data)
        {
        }
    }
}
