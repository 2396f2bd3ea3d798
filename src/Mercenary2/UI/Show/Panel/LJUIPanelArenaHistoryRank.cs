/*
 * Shows the arena rank-up result in three labels. Show sends an arena query, and the answer only
 * triggers the fill. The label values come from LJUIDataArena: the rank-up diamond gain, the rank,
 * and the number of ranks climbed.
 */
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelArenaHistoryRank : LJUIPanel
	{
		private LJUILabel labelGainValue;
		private LJUILabel labelNowRank;
		private LJUILabel labelUpRank;

		private LJDtArena dtArena;
		
		public LJUIPanelArenaHistoryRank (int id) : base (id)
		{
		}
		
		public override void IntialValues ()
		{
			labelGainValue = FindWidget<LJUILabel>("LJUILabelGainValue");
			labelNowRank = FindWidget<LJUILabel>("LJUILabelRankValue");
			labelUpRank = FindWidget<LJUILabel>("LJUILabelUpRank");
		}
		
		public override bool Show (Message.LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
				return false;
			
			LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, 
				new LJMsgDtQuery(LJDataGlobal.IdDtArena, 
								new DataQueryHandler(OnDataQuery), 
								new LJDtArena.QPArenaBase()));
			
			return true;
		}
		
		public override void Destroy ()
		{
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			
			labelGainValue = null;
			labelNowRank = null;
			labelUpRank = null;
			
			dtArena = null;
			
			base.Destroy();
		}
		
		/// <summary>
		/// Any answer other than LJDtArena is ignored, and once the arena data is stored each later
		/// answer refills the labels.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtArena)
				dtArena = data as LJDtArena;

			if (dtArena != null)
			{
				FillData();
			}
		}
		
		/// <summary>
		/// The labels are filled from LJUIDataArena fields, not from the queried arena data.
		/// </summary>
		private void FillData()
		{
			labelGainValue.SetText(LJUIDataArena.Instance.RankUpWinDiamond.ToString());

			labelNowRank.SetText(LJUIDataArena.Instance.RankUpRank.ToString());
			
			labelUpRank.SetText(LJUIDataArena.Instance.RankUpNum.ToString());
		}
	}
}
