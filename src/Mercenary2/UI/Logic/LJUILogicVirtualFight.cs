/*
 * Connects a panel's messages to this logic object. After the base initialisation succeeds, it
 * registers a handler with the panel. That handler checks the runtime type of each incoming object
 * and passes it to one of two processing methods.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicVirtualFight : LJUILogic
    {
        public LJUILogicVirtualFight(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>True:初始化成功，False:初始化失败</returns>
        protected override bool Initial()
        {
            // The handler is registered only when base initialisation succeeds. On failure nothing
            // is subscribed and false is returned, so the caller sees the failure.
            if (base.Initial())
            {
                //添加界面消息监听处理
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 处理界面消息
        /// </summary>
        /// <param name="obj">消息参数</param>
        private void OnPanelMsgHandler(object obj)
        {
            // An object that is neither a PanelBaseMessage nor a string is ignored. A null obj
            // passes neither type test, so it is dropped as well.
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string message = (string)obj;
                ProcessPanelMessage(message);
            }
        }

        /// <summary>
        /// 处理界面菜单消息
        /// </summary>
        /// <param name="message">消息编号</param>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
         
        }
        
        /// <summary>
        /// 处理界面消息
        /// </summary>
        /// <param name="message">消息编号</param>
        private void ProcessPanelMessage(string message)
        {
          
        }
        

    }
}
