/*
 * Shows the outcome of an alliance battle: win or lose art, both sides' stars, honour gained, and
 * both alliances' logos and names. Show asks the data layer for the fight result and for alliance
 * data, with OnDataQuery as the callback for both. OnDataQuery keeps whichever reply it gets and
 * calls FillData only once both are held, since FillData reads from both. The confirm button sends
 * the base CloseBtnClickEvent.
 */
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 公会战战报
    /// </summary>
    public class LJUIPanelAllianceBattleResult : LJUIPanel
    {

        public LJUIImage playerImage;
        public LJUIImage enemyImage;
        public LJUILabel honourLabel;
        public LJUILabel allianceHonourLabel;
        public LJUILabel allianceNameLabel;
        public LJUILabel enemyAllianceNameLabel;
        public LJUILabel starLabel;
        public LJUILabel enemyStarLabel;

        private LJDtAlliance _alliance;
        private LJDtAllianceBattle _allianceBattle;
        LJUIButton closeBtn;
        private LJUIImage battleResult;

        public LJUIPanelAllianceBattleResult(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Widgets must be found here before Show's queries can lead to FillData, which writes into
        /// them.
        /// </summary>
        public override void IntialValues()
        {
            playerImage = FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait1");
            enemyImage = FindWidget<LJUIImage>("LJUIImageBattleHeadPortrait2");
            honourLabel = FindWidget<LJUILabel>("LJUILabelHonourNature1");
            allianceHonourLabel = FindWidget<LJUILabel>("LJUILabelHonourNature2");
            allianceNameLabel = FindWidget<LJUILabel>("LJUILabelFriendName");
            enemyAllianceNameLabel = FindWidget<LJUILabel>("LJUILabelEnemyName");
            starLabel = FindWidget<LJUILabel>("LJUILabelMark1");
            enemyStarLabel = FindWidget<LJUILabel>("LJUILabelMark2");
            closeBtn = FindWidget<LJUIButton>("LJUIButtonConfirm");
            battleResult = FindWidget<LJUIImage>("LJUIImageWin2");

            closeBtn.AddMsgHandler(OnClickClose);
        }

        /// <summary>
        /// Both queries are sent before base.Show runs, and the return value is base.Show's alone.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {


            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle,
                    OnDataQuery,
                    new LJDtQueryParam[] { new LJDtAllianceBattle.QpAllianceFightResult() }));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance,
                   OnDataQuery,
                   new LJDtQueryParam[] { new LJDtAlliance.QPAllianceAfter() }));

            return base.Show(arg);
        }


        public void OnDataQuery(LJData data)
        {

            // Replies of other types are ignored; a later reply of the same type replaces the
            // stored one and, once both are held, fills the panel again.
            if (data is LJDtAllianceBattle)
            {
                _allianceBattle = data as LJDtAllianceBattle;
            }

            if (data is LJDtAlliance)
            {
                _alliance = data as LJDtAlliance;
            }

            if (_allianceBattle != null && _alliance != null)
            {
                FillData();
            }
        }


        public void FillData()
        {
             // The sprite is picked by IsWin; own side's logo and name below come from the
             // alliance data, the opponent's from the battle data's Fight record.
             battleResult.SetSpriteByName(_allianceBattle.AllianceFightResult.IsWin ? "UINewIconWinNew" : "UINewIconNewLose");
            starLabel.SetText(_allianceBattle.AllianceFightResult.Star.ToString());
            enemyStarLabel.SetText(_allianceBattle.AllianceFightResult.EnemyStar.ToString());
            // The player's Honour goes to the player label, and AllianceHonour goes to the
            // alliance label.
            allianceHonourLabel.SetText(_allianceBattle.AllianceFightResult.AllianceHonour.ToString());
            honourLabel.SetText(_allianceBattle.AllianceFightResult.Honour.ToString());
            playerImage.SetIcon(_alliance.AllianceData.LogoId);
            enemyImage.SetIcon(_allianceBattle.Fight.AllianceLogo);
            allianceNameLabel.SetText(_alliance.AllianceData.Name);
            enemyAllianceNameLabel.SetText(_allianceBattle.Fight.AllianceName);
           
        }

        /// <summary>
        /// Only the displayed label and image references are cleared here; the stored data,
        /// closeBtn and battleResult are not.
        /// </summary>
        public override void Destroy()
        {
            playerImage = null;
            enemyImage = null;
            honourLabel = null;
            allianceHonourLabel = null;
            allianceNameLabel = null;
            enemyAllianceNameLabel = null;
            starLabel = null;
            enemyStarLabel = null;
            base.Destroy();
        }

        public void OnClickClose(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }
    }
}
