/*
 * Keeps the city's main panel filled with the player's values and turns its button events into
 * screens. On show it queries the player data once and registers a change handler; hide or destroy
 * removes that handler. The query answer and every later change both go through UpdateMainData,
 * which fills the shared LJUIDataMain and passes it to the panel. Two buttons open no screen: one
 * sends a gold exchange and the other starts a stamina purchase.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic of the city's main panel and top bar: each button event opens the screen its name
    /// says, and the player's money and stamina reach the panel through LJUIDataMain.
    /// </summary>
    public class LJUILogicMain : LJUILogic
    {
        public LJUILogicMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            // The life cycle messages arrive as boxed enum values and the button events as
            // strings; any other object, null included, is dropped.
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                ProcessPanelMessage((string)obj);
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    // The query fills the panel once when it appears, and the change handler then
                    // keeps it current, so the panel only follows the player data while it is
                    // shown.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                // Destroy falls through to the same removal, so the handler is dropped even when
                // the panel is destroyed without being hidden first.
                case LJUIDefine.PanelBaseMessage.PanelDestory:
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
                    break;
            }
        }

        /// <summary>
        /// Event name → screen; an unknown name does nothing.
        /// </summary>
        private void ProcessPanelMessage(string message)
        {
            // Every case label must be a compile-time constant string, so a new event has to be
            // declared const on its panel before it can be routed here.
            switch (message)
            {
                case LJUIPanelMain.HeadBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMainInfo, true, false, true);
                    break;
                // This case uses the constant from LJUIPanelHud, not LJUIPanelMain, so it only
                // matches when the main panel sends that same string.
                case LJUIPanelHud.ChatBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIChatMain, true);
                    break;
                case LJUIPanelMain.HeroBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHeroList, true, false, true);
                    break;
                case LJUIPanelMain.SignBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUISign, true);
                    break;
                case LJUIPanelMain.BuyBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMall, true, false, true);
                    break;
                case LJUIPanelMain.MailBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMail, true);
                    break;
                case LJUIPanelMain.BagBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBag, true, false, true);
                    break;
                case LJUIPanelMain.MainTaskClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IDUITaskMain, true);
                    break;
                case LJUIPanelMain.DailyTaskClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IDUITaskDaily, true);
                    break;
                case LJUIPanelMain.BuyGoldBtnClickEvent:
                    // Diamonds for gold (the gold wheel, panel 98, is not in the project).
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe,
                        new LJDtPlayerMe.OPExchangeMoney { type = MercenarySoldier2.Protocols.LJExchangeMoneyTypeEnum.Diamond2Gold, Times = 1 }));
                    break;
                case LJUIPanelMain.BuyEnergyBtnClickEvent:
                    // Buying stamina goes through LJUIDataBuyPhysical instead of opening a screen
                    // here.
                    LJUIDataBuyPhysical.Instance.BuyPhysical();
                    break;
                case LJUIPanelMain.BookBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBookHeroMainEx, true, false, true);
                    break;
                case LJUIPanelMain.JewelBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPanRecharge, true);
                    break;
                // Three different events share one tips panel, which is opened with different
                // ShowPanel arguments from the other screens.
                case LJUIPanelMain.PhysicalTipsBtnClickEvent:
                case LJUIPanelMain.ContributionBtnClickEvent:
                case LJUIPanelMain.weakContributionBtnClickEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPhysicalTips, false, true);
                    break;
            }
        }

        /// <summary>
        /// An answer that is not LJDtPlayerMe, or is null, is ignored.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            if (playerMe != null)
            {
                UpdateMainData(playerMe);
            }
        }

        /// <summary>
        /// changeParams is not read, so any change to the player data copies every field again.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            if (playerMe != null)
            {
                UpdateMainData(playerMe);
            }
        }

        /// <summary>
        /// Copies the player's values into LJUIDataMain, which the panels read, and shows them.
        /// </summary>
        private void UpdateMainData(LJDtPlayerMe playerMe)
        {
            LJUIDataMain main = LJUIDataMain.Instance;
            main.name = playerMe.Name;
            main.level = playerMe.Level;
            main.exp = playerMe.Exp;
            main.heroLevel = playerMe.MaxHeroLevel;
            main.vipLevel = (byte)playerMe.VipLevel;
            main.headIconId = playerMe.HeadIconResId;
            main.allianceId = playerMe.AllianceId;
            main.allianceName = playerMe.AllianceName;
            main.diamond = playerMe.Diamond;
            main.gold = playerMe.Gold;
            main.curStren = playerMe.CurStrength;
            main.maxStren = playerMe.MaxStrength;
            // The UI names differ from the player's: arena money is RacePoint, expedition money is
            // DragonMoney, maze money is MazeMoney.
            main.arenaMoney = playerMe.RacePoint;
            main.expeditionMoney = playerMe.DragonMoney;
            main.mazeMoney = playerMe.MazeMoney;
            main.StaminaPoint = playerMe.StaminaPoint;
            main.StaminaPointMax = playerMe.StaminaPointMax;
            // Total contribution comes from AllianceCoin, and the player's own contribution comes
            // from DayContribution.
            main.totalContribution = playerMe.AllianceCoin;
            main.playerContribution = playerMe.DayContribution;
            // The whole singleton is handed over each time, so the panel redraws from all of its
            // fields, not only the ones that changed.
            Panel.SetData(main);
        }
    }
}
