/*
 * Turns button events from the arena main panel into navigation. After base setup the panel
 * handler sorts messages by type, and ProcessPanelMessage maps each known event string to one
 * click method. Most click methods first write a value into shared state, such as the arena data,
 * player settings or fight helper, and then open the next panel through the UI utility. Because
 * the write comes first, the opened panel can read that value.
 */
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Show.Panel;
using LJMsgUIShow = Cymevel.Mercenary2.Message.LJMsgUIShow;
using LJUIHelperFight = Cymevel.Mercenary2.LJUIHelperFight;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;
using LJUIDataArena = Cymevel.Mercenary2.UI.Data.LJUIDataArena;
using LJUIDataShop = Cymevel.Mercenary2.UI.Data.LJUIDataShop;
using LJUIDataFight = Cymevel.Mercenary2.UI.Data.LJUIDataFight;
using LJShopType = Cymevel.Mercenary2.Data.LJShopType;
using LJPlayerSetting = Cymevel.Mercenary2.Data.LJPlayerSetting;


namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicArenaMain : LJUILogic
    {
        public LJUILogicArenaMain(byte id, LJUIPanel panel)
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

        void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is string)
            {
                string msg = (string)obj;
                ProcessPanelMessage(msg);
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                    
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive; an unknown string calls no click method.
        /// </summary>
        private void ProcessPanelMessage(string message)
        {
            if (message == "CloseBtnClickEvent")
            {
                OnBtnBackClick();
            }
            else if (message == "BtnRankingEvent")
            {
                OnBtnRankingClick();
            }
            else if (message == "BtnRecordEvent")
            {
                OnBtnRecordClick();
            }
            else if (message == "BtnRuleEvent")
            {
                OnBtnRuleClick();
            }
            else if (message == "BtnShopEvent")
            {
                OnBtnShopClick();
            }
            else if (message == "BtnSetDefendTeamEvent")
            {
                OnBtnSetDefendTeamClick();
            }
            else if (message == "BtnChallengeEvent")
            {
                OnBtnChallengeClick();
            }
        }

        private void OnBtnBackClick()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaMain);
        }

        /// <summary>
        /// IsPeakedNessArena is set to false on the shared arena data before the ranking panel
        /// opens. The rule panel click does the same.
        /// </summary>
        private void OnBtnRankingClick()
        {
            LJUIDataArena.Instance.IsPeakedNessArena = false;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaRanking);
        }

        private void OnBtnRecordClick()
        {
            // The peak record notice setting is cleared as the record panel is opened.
            LJPlayerSetting.Instance.PeakedRecordNotice = false;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaRecord);
        }

        private void OnBtnRuleClick()
        {
            LJUIDataArena.Instance.IsPeakedNessArena = false;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaRule);
        }

        private void OnBtnShopClick()
        {
            // The shop is opened through the shop data's GoToShop with the match shop type, not
            // through ShowPanel directly.
            LJUIDataShop.Instance.GoToShop(LJShopType.ShopMatch);
        }

        /// <summary>
        /// Defend-team setup and challenge both open the same fight-select panel with the same
        /// arguments. Only the state written first differs: IsChangeDefendHeroMode here, and a PvP
        /// fight type in OnBtnChallengeClick.
        /// </summary>
        private void OnBtnSetDefendTeamClick()
        {
            LJUIDataArena.Instance.IsChangeDefendHeroMode = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect, true, false);
        }

        private void OnBtnChallengeClick()
        {
            LJUIHelperFight.Instance.FightType = LJFightType.PvpFight;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightSelect, true, false);
        }
    }
}
