/*
 * Shows one explanatory text chosen from a set of rule and information strings. IntialValues
 * caches the label widget. Each Show reads the shared LJUIDataSign.Instance.wordsTipsType and sets
 * the label from the matching localisation key. Destroy is postponed while the panel's scale
 * animation is still running.
 */
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 用于提示的界面
    /// </summary>
    public class LJUIPanelTipsInfo : LJUIPanel
    {
        private LJUILabel labelTipsInfo;

        public LJUIPanelTipsInfo(int id)
            : base(id)
        {

        }

        public override void IntialValues()
        {
            // Finds the label by widget name. UpdateTips writes through this reference, so it must
            // be set before the first Show.
            this.labelTipsInfo  =   this.FindWidget<LJUILabel>("LJUILabelAttribute2");
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            // The text is chosen again on each Show, so the tip type has to be set on LJUIDataSign
            // before the show message is sent.
            UpdateTips();
            return true;
        }

		public override void Destroy ()
		{
			// While scaling has not finished, Destroy only marks delayDestroy and returns, leaving
			// the label reference and the base teardown in place.
			if(!this.isScaleDone)
			{
				delayDestroy = true;
				
				return;		  
			}
			this.labelTipsInfo                  =   null;
			base.Destroy ();
		}
      
		/// <summary>
		/// Maps each WordsTipsType to a key for LJUIUtils.GetString. For example, ExchargePan
		/// becomes "ExchangePanInfo" and MazeMainTips becomes "MazeRules". A type not listed here
		/// leaves the label showing whatever text it already had.
		/// </summary>
		private void UpdateTips()
        {
            if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.SignTips)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("SignInfo"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.ExpeditionMainTips)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("ExpeditionRules"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.ExchargePan)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("ExchangePanInfo"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.MazeMainTips)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("MazeRules"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.EveryDayFightTips)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("EveryDayFightInfo"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.AllianceRuleTips)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("GuildRule"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.PlunderTips)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("PlunderInfo"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.ActivitySevenDayTips)
            {

                // The seven-day activity uses the "SignExplain" key, which is separate from the
                // "SignInfo" key used by SignTips.
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("SignExplain"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.AllianceMainRule)
            {
                // The main alliance rule uses "GuildRemark", whereas AllianceRuleTips above uses
                // "GuildRule".
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("GuildRemark"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.ResourceFightRule)
            {
                // The resource fight rule reads the "ResPointRule" key.
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("ResPointRule"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.AllianceBattleRule)
            {
                // The alliance battle entries that follow use keys spelled exactly like their enum
                // names, including "AllianceBattleTechnolgyRule".
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("AllianceBattleRule"));             
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.AllianceBattleShopRule)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("AllianceBattleShopRule"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.AllianceBattleDonateRule)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("AllianceBattleDonateRule"));
            }
            else if (LJUIDataSign.Instance.wordsTipsType == WordsTipsType.AllianceBattleTechnolgyRule)
            {
                this.labelTipsInfo.SetText(LJUIUtils.Instance.GetString("AllianceBattleTechnolgyRule"));
            }
        }

    }
}
