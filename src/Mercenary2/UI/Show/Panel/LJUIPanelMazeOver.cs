/*
 * Shows the end screen of a maze run with two buttons: quitting hides the maze walk and maze fight
 * panels and ends the fight with StayCity, while continuing hides only the maze fight panel. No
 * data is loaded.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.Data;
    using UnityEngine;
    using Cymevel.Mercenary2.UI.Utils;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.Mercenary2.Load;

    /// <summary>
    /// 副本鬼影迷宫结束界面。
    /// </summary>
    public class LJUIPanelMazeOver : LJUIPanel
    {

        #region mono and public

        public LJUIPanelMazeOver(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Button references stay local, so Destroy has no fields to clear before the base
        /// teardown.
        /// </summary>
        public override void IntialValues()
        {
            LJUIButton btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
            LJUIButton btnGoon = FindWidget<LJUIButton>("LJUIButtonOk");
            btnClose.AddMsgHandler(OnClickBtnQuit);
            btnGoon.AddMsgHandler(OnClickBtnGoOn);
        }

        public override void OnPanelShow()
        {
        }

        /// <summary>
        /// Until the scale animation is done, only delayDestroy is flagged and teardown is skipped.
        /// </summary>
        public override void Destroy()
        {
            if (false == this.isScaleDone)
            {
                this.delayDestroy = true;
                return;
            }
            base.Destroy();
        }

        #endregion

        #region private

        private void OnDataQuery(LJData data)
        {
        }
        private void FillData()
        {
        }

        /// <summary>
        /// 点击后直接退出副本
        /// </summary>
        /// <param name="obj"></param>
        private void OnClickBtnQuit(object obj)
        {
            //关掉界面
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMazeWalk);
            // Both maze panels are hidden before the fight ends with StayCity.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMazeFightFiled);
            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.StayCity);//结束战斗
        }

        /// <summary>
        /// 立刻进入下一层
        /// </summary>
        /// <param name="obj"></param>
        private void OnClickBtnGoOn(object obj)
        {
            // Only the fight panel is hidden; the maze walk panel is not touched.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMazeFightFiled);
        }
        #endregion

    }
}
