/*
 * Logic behind the book's equipment detail panel. Once the base initialises, it listens to the
 * panel's messages and hides the panel on auto-hide. It also keeps the shared book flag in step
 * with show and hide. String messages reach a handler that ignores them.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 图鉴装备-装备详细界面
    /// </summary>
    public class LJUILogicBookEquipInfo : LJUILogic
    {
        #region 方法区
        public LJUILogicBookEquipInfo(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        /// <summary>
        /// The handler is registered only when base initialisation succeeds; a false return leaves
        /// the panel without it.
        /// </summary>
        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 面板消息处理
        /// </summary>
        private void OnPanelMsgHandler(object obj)
        {
            // Messages are told apart by runtime type; anything that is neither a base message nor
            // a string is dropped.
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
        /// 面板基类消息处理
        /// </summary>
        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIBookEquipInfo);
            }
            else if(message == LJUIDefine.PanelBaseMessage.PanelShow)
            {
                LJUIDataBook.Instance.OnBookOpen();
            }
            else if (message == LJUIDefine.PanelBaseMessage.PanelHide)
            {
                LJUIDataBook.Instance.OnBookClose();
            }
        }

        /// <summary>
        /// 面板自身消息处理
        /// </summary>
        private void ProcessPanelMessage(string message)
        {

        }
        #endregion //方法区
    }
}
