/*
 * Shows the arena rules and the reward for the player's current rank, in either normal or peak
 * mode as chosen by LJUIDataArena.IsPeakedNessArena. The reward config is queried once in
 * IntialValues, while arena data, and in peak mode peak data, is queried on every show.
 * OnDataQuery caches each answer and calls FillDataArena once the set needed by the current mode
 * is complete. FillDataArena picks a reward tier with GetRewardIndex, reads that tier's reward
 * list for the mode and fills up to five icon and label pairs through FillReward.
 */
using System;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	public class LJUIPanelArenaRule : LJUIPanel
	{
		private GameObject _goScrollList;
		private LJUILabel _labelReward1,_labelReward2,_labelReward3,_labelReward4,_labelReward5;
		private LJUILabel _labelHistoryRank;
		private LJUILabel _labelHistoryRankNum;
		private LJUILabel _labelHistoryName;
		private LJUILabel _labelRank;
		private LJUILabel _labelPeakRank,_labelArenaRuleInfo,_labelHistoryRuleInfo,_labelHistoryRuleName;
		private LJUIImage _imgReward1, _imgReward2, _imgReward3, _imgReward4, _imgReward5;
		/// <summary>
		/// Largest key in the reward config, found when the config arrives; GetRewardIndex falls
		/// back to it for rank 0 and for ranks past every key.
		/// </summary>
		private int MaxRewardKey;
		private LJDtArenaRewardCfg _cfgArenaReward;
		private LJDtArena _dtArena;
		/// <summary>
		/// Only queried and required in peak mode; left null otherwise, which FillDataArena reads
		/// as peak rank 0.
		/// </summary>
		private LJDtPeakedNessArena _Peakedness;

		public LJUIPanelArenaRule(int id)
			: base(id)
		{
		}

		public override void IntialValues()
		{
			_goScrollList = FindChild("ScrollPanel", cachedTransform).gameObject;
			_labelReward1 = FindWidget<LJUILabel>("LJUILabelAward1");
			_labelReward2 = FindWidget<LJUILabel>("LJUILabelAward2");
			_labelReward3 = FindWidget<LJUILabel>("LJUILabelAward3");
			_labelReward4 = FindWidget<LJUILabel>("LJUILabelAward4");
			_labelReward5 = FindWidget<LJUILabel>("LJUILabelAward5");
			_labelHistoryRank = FindWidget<LJUILabel>("LJUILabelHistoryRank");
			_labelHistoryName = FindWidget<LJUILabel>("LJUILabelHistoryRank");
			_labelHistoryRankNum = FindWidget<LJUILabel>("LJUILabelPeopleRank");
			_labelRank = FindWidget<LJUILabel>("LJUILabelRankRange");
			_labelArenaRuleInfo = FindWidget<LJUILabel>("LJUILabelArenaRule");
			_labelHistoryRuleInfo = FindWidget<LJUILabel>("LJUILabelHistoryRule");
			_labelHistoryRuleName = FindWidget<LJUILabel>("LJUILabelHistoryRuleCaption");
			_imgReward1 = FindWidget<LJUIImage>("LJUIImageAward1");
			_imgReward2 = FindWidget<LJUIImage>("LJUIImageAward2");
			_imgReward3 = FindWidget<LJUIImage>("LJUIImageAward3");
			_imgReward4 = FindWidget<LJUIImage>("LJUIImageAward4");
			_imgReward5 = FindWidget<LJUIImage>("LJUIImageAward5");
			// Scroll content stays hidden until FillDataArena has data to show.
			NGUITools.SetActive(_goScrollList, false);
			// The config is queried once per panel build, unlike the arena data, which is queried
			// on every show.
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgArenaReward,
				OnDataQuery, new LJData.QPAll()));
		}

		public override void OnPanelShow()
		{
			LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtArena,
				OnDataQuery, new LJDtArena.QPArenaBase()));
			if (LJUIDataArena.Instance.IsPeakedNessArena)
			{
				var qpPeaked = new LJDtPeakedNessArena.QPPeakedNessArenaBase();
				LJGame.Instance.SendMessage(this, MsgTarget.Data,
					new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, OnDataQuery, qpPeaked));
			}
		}

		public override void Destroy()
		{
			// While scaling is unfinished, only delayDestroy is set and every reference is kept.
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			_labelHistoryName = null;
			_goScrollList = null;
			_labelReward1 = null;
			_labelReward2 = null;
			_labelReward3 = null;
			_labelReward4 = null;
			_labelHistoryRank = null;
			_labelHistoryRankNum = null;
			_labelRank = null;
			_labelArenaRuleInfo = null;
			_labelHistoryRuleInfo = null;
			_labelHistoryRuleName = null;
			if (_imgReward1 != null)
			{
				_imgReward1.Destroy();
				_imgReward1 = null;
			}
			if (_imgReward2 != null)
			{
				_imgReward2.Destroy();
				_imgReward2 = null;
			}
			if (_imgReward3 != null)
			{
				_imgReward3.Destroy();
				_imgReward3 = null;
			}
			if (_imgReward4 != null)
			{
				_imgReward4.Destroy();
				_imgReward4 = null;
			}
			if (_imgReward5 != null)
			{
				_imgReward5.Destroy();
				_imgReward5 = null;
			}
			_cfgArenaReward = null;
			_dtArena = null;
			base.Destroy();
		}

		private void OnDataQuery(LJData data)
		{
			if (data is LJDtArenaRewardCfg)
			{
				_cfgArenaReward = data as LJDtArenaRewardCfg;
				// Keeps the largest key seen; MaxRewardKey starts at 0, so an empty key list
				// leaves it at 0.
				var keys = _cfgArenaReward.GetTabKeys();
				for (int i = 0; i < keys.Count; ++i)
				{
					if (keys[i] > MaxRewardKey)
					{
						MaxRewardKey = keys[i];
					}
				}
			}
			if (data is LJDtArena)
			{
				_dtArena = data as LJDtArena;
			}
			// In peak mode filling waits for the peak data as well; both modes wait for
			// the reward config and the arena data.
			if (LJUIDataArena.Instance.IsPeakedNessArena)
			{
				if (data is LJDtPeakedNessArena)
				{
					_Peakedness = data as LJDtPeakedNessArena;
				}
				if (_Peakedness != null && _cfgArenaReward != null && _dtArena != null)
				{
					FillDataArena();
				}
			}
			else
			{
				if (_cfgArenaReward != null && _dtArena != null)
				{
					FillDataArena();
				}
			}
        }

        private void FillDataArena()
        { 
			NGUITools.SetActive(_goScrollList, true);
            int rankNum = _dtArena.ArenaMyPlayerInfo.Rank;
            int PeakedRank = _Peakedness == null ? 0 : _Peakedness.mRanking;

            string rankString = string.Empty;
			string rewardInfo = string.Empty;
			int rewardIndex = 0;
			if (LJUIDataArena.Instance.IsPeakedNessArena)
			{
				string format = LJUIUtils.Instance.GetString ("ArenaRewardHintPeaked");
				// Peak mode formats both ranks into one hint and takes the reward tier from the
				// peak rank, not the normal rank.
				rankString = string.Format (format, rankNum, PeakedRank);
				_labelRank.SetText (rankString);
				rewardIndex = GetRewardIndex (PeakedRank);

				if (_labelHistoryName != null)
				{
					_labelHistoryName.SetVisible(false);
				}
				_labelHistoryRankNum.SetVisible(false);
				_labelHistoryRuleInfo.SetVisible(false);
				_labelHistoryRuleName.SetVisible(false);
				_labelArenaRuleInfo.SetText(LJUIUtils.Instance.GetString("SublimeArenaRule"));
			}
			else
			{
				_labelHistoryRankNum.SetVisible(true);
				_labelHistoryRuleInfo.SetVisible(false);
				_labelHistoryRuleName.SetVisible(false);
				
				// Normal mode shows the current rank in the hint and the best rank held (TopMax)
				// separately, and takes the tier from the normal rank.
				string format = LJUIUtils.Instance.GetString ("ArenaRewardHint", _dtArena.ArenaMyPlayerInfo.Rank.ToString ());
				_labelRank.SetText (format);
				int rank = _dtArena.ArenaMyInfo.TopMax;
				_labelHistoryRankNum.SetText (rank.ToString ());
				_labelArenaRuleInfo.SetText (LJUIUtils.Instance.GetString ("ArenaRule"));
				_labelHistoryRuleInfo.SetText (LJUIUtils.Instance.GetString ("HistoryRule"));

				rewardIndex = GetRewardIndex (rankNum);
            }
			LJDtArenaRewardTab tab = _cfgArenaReward.GetTab(rewardIndex) as LJDtArenaRewardTab;

			// Each tier carries separate reward strings for peak and normal mode.
			if (LJUIDataArena.Instance.IsPeakedNessArena)
			{
				rewardInfo = tab.SublimeArenaMoney;
			}
			else
			{
				rewardInfo = tab.RewardMoney;
			}
			// Reward entries are separated by ',' and each is "type|key|count"; an empty key
			// counts as 0, so "2||100" gives type 2, key 0, count 100.
			string[] rewards = rewardInfo.Split(',');
			int count = rewards.Length;
			// Each of the five slots is hidden first and shown only when the list has a nonempty
			// entry at that position; three entries leave slots 4 and 5 hidden.
			_imgReward1.SetVisible(false);
			_labelReward1.SetVisible(false);
			if (count >= 1 && !string.IsNullOrEmpty(rewards[0]))
			{
				_imgReward1.SetVisible(true);
				_labelReward1.SetVisible(true);
				string[] reward = rewards[0].Split('|');
				int rewardType = System.Convert.ToInt32(reward[0]);
                int rewardKey = string.IsNullOrEmpty(reward[1]) == true ? 0 : System.Convert.ToInt32(reward[1]);
                int rewardNum = System.Convert.ToInt32(reward[2]);
                FillReward(_imgReward1, _labelReward1, rewardType, rewardKey, rewardNum);
			}
			_imgReward2.SetVisible(false);
			_labelReward2.SetVisible(false);
			if (count >= 2 && !string.IsNullOrEmpty(rewards[1]))
			{
				_imgReward2.SetVisible(true);
				_labelReward2.SetVisible(true);
				string[] reward = rewards[1].Split('|');
				int rewardType = System.Convert.ToInt32(reward[0]);
                int rewardKey = string.IsNullOrEmpty(reward[1]) == true ? 0 : System.Convert.ToInt32(reward[1]);
                int rewardNum = System.Convert.ToInt32(reward[2]);
                FillReward(_imgReward2, _labelReward2, rewardType, rewardKey, rewardNum);
			}
			_imgReward3.SetVisible(false);
			_labelReward3.SetVisible(false);
			if (count >= 3 && !string.IsNullOrEmpty(rewards[2]))
			{
				_imgReward3.SetVisible(true);
				_labelReward3.SetVisible(true);
				string[] reward = rewards[2].Split('|');
				int rewardType = System.Convert.ToInt32(reward[0]);
                int rewardKey = string.IsNullOrEmpty(reward[1]) == true ? 0 : System.Convert.ToInt32(reward[1]);
                int rewardNum = System.Convert.ToInt32(reward[2]);
                FillReward(_imgReward3, _labelReward3, rewardType, rewardKey, rewardNum);
			}
			_imgReward4.SetVisible(false);
			_labelReward4.SetVisible(false);
			if (count >= 4 && !string.IsNullOrEmpty(rewards[3]))
			{
				_imgReward4.SetVisible(true);
				_labelReward4.SetVisible(true);
				string[] reward = rewards[3].Split('|');
				int rewardType = System.Convert.ToInt32(reward[0]);
                int rewardKey = string.IsNullOrEmpty(reward[1]) == true ? 0 : System.Convert.ToInt32(reward[1]);
                int rewardNum = System.Convert.ToInt32(reward[2]);
                FillReward(_imgReward4, _labelReward4, rewardType, rewardKey, rewardNum);
			}
			_imgReward5.SetVisible(false);
			_labelReward5.SetVisible(false);
			if (count >= 5 && !string.IsNullOrEmpty(rewards[4]))
			{
				_imgReward5.SetVisible(true);
				_labelReward5.SetVisible(true);
				string[] reward = rewards[4].Split('|');
				int rewardType = System.Convert.ToInt32(reward[0]);
                int rewardKey = string.IsNullOrEmpty(reward[1]) == true ? 0 : System.Convert.ToInt32(reward[1]);
                int rewardNum = System.Convert.ToInt32(reward[2]);
                FillReward(_imgReward5, _labelReward5, rewardType, rewardKey, rewardNum);
			}
			// Layout is redone after slots were shown or hidden.
			ResetNGUITable("ScrollPanel");
		}
		/// <summary>
		/// Rank 0 maps to MaxRewardKey. Otherwise keys are read as ascending tier starts: an exact
		/// match returns that key, and the first larger key returns the one before it. With keys 1,
		/// 2, 3, 11, 51, rank 7 stops at 11 and returns 3, rank 51 returns 51, and rank 200 passes
		/// every key and returns MaxRewardKey.
		/// </summary>
		int GetRewardIndex(int rank)
		{
			if (rank == 0)
			{
				return MaxRewardKey;
			}
			var keys = _cfgArenaReward.GetTabKeys();
			for (int i = 0; i < keys.Count; ++i)
			{
				var key = keys[i];
				if (rank == key)
				{
					return key;
				}
				else if (rank < key)
				{
					return keys[i - 1];
				}
			}
			return MaxRewardKey;
		}

        void FillReward(LJUIImage imgReward, LJUILabel labelReward, int rewardType, int rewardKey, int rewardNum)
        {
			// Item rewards pick a sprite by key from the listed ids; an item key outside those ids
			// leaves the image and label as they were.
			if ((int)LJDropDownEnum.Item == rewardType)
			{
				if ((int)LJHeroExp.Excellent == rewardKey)//14001
				{
					imgReward.SetSpriteByName("UIIconNewExp1");
					labelReward.SetText(rewardNum.ToString());
				}
				if ((int)LJHeroExp.Good == rewardKey)//14002
				{
					imgReward.SetSpriteByName("UIIconNewExp2");
					labelReward.SetText(rewardNum.ToString());
				}
				if ((int)LJHeroExp.Notbad == rewardKey)//14003
				{
					imgReward.SetSpriteByName("UIIconNewExp3");
					labelReward.SetText(rewardNum.ToString());
				}
				if ((int)LJHeroExp.Normal == rewardKey)//34800
				{
					imgReward.SetSpriteByName("UIIconNewExp4");
					labelReward.SetText(rewardNum.ToString());
				}
				if ((int)LJHeroResources.Ingot == rewardKey)//20003   钻石
				{
					imgReward.SetSpriteByName("UINewIconRouleauGold");
					labelReward.SetText(rewardNum.ToString());
				}
				if ((int)LJHeroResources.PlayerExp == rewardKey)//20004    玩家经验
				{
					imgReward.SetSpriteByName("UIIconNewExp5");
					labelReward.SetText(rewardNum.ToString());
				}
			}
			else
			{
				// Any non-item type uses the money icon for that type, with the count as its
				// label.
				string spriteName = LJUIUtils.Instance.GetMoneyIconByType((LJDropDownEnum)rewardType);
				imgReward.SetSpriteByName(spriteName);
				labelReward.SetText(rewardNum.ToString());
			}
		}
	}
}
