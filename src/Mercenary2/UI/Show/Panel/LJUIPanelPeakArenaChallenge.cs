/*
 * Shows up to three peak arena opponents and lets the player challenge one, view one's team or ask
 * for a new set. Each slot is an LJFightHeroUnit, built once in IntialValues from children named
 * with the suffixes 1 to 3. Show registers OnDataChange and sends a challengers operation. When
 * the arena data changes, InitChallengeHeroUI copies the first three entries of mChallengerMap
 * into the slots. Clicks store the chosen index in LJUIDataArena and raise an event for the owner.
 * A timer advanced in OnUpdate limits how often the exchange button can ask for new opponents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

/// <summary>
/// 巅峰竞技场选择对手界面
/// </summary>
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPeakArenaChallenge : LJUIPanel
    {    
        /// <summary>
        /// Keeps the widget references for one opponent slot and the record index of the opponent
        /// it shows.
        /// </summary>
        protected class LJFightHeroUnit
        {
            public GameObject Go;
            public LJUILabel LabelLevel;
            public LJUILabel LabelName;
            public LJUILabel LabelRank;
            public LJUILabel LabelVictory;
            public LJUIImage IconPhoto;
            public int RecordIndex;

            public LJFightHeroUnit()
            {
            }

            /// <summary>
            /// Turns the slot on, records heroIndx as RecordIndex and writes each value only into
            /// the labels and icon that were found.
            /// </summary>
            public void HeroUnitUI(int heroIndx, int heroIconId, String name, int heroLevel, int Rank, int Victory)
            {
                UIUtils.SetActive(Go, true);
                RecordIndex = heroIndx;
                if (LabelLevel != null)
                    LabelLevel.SetText(heroLevel.ToString(), 0);

                if (LabelName != null)
                    LabelName.SetText(name, 0);

                if (LabelRank != null)
                    LabelRank.SetText(Rank.ToString(), 0);

                if (LabelVictory != null)
                    LabelVictory.SetText(Victory.ToString(), 0);
                if (IconPhoto != null)
                    IconPhoto.SetIcon(heroIconId);
            }

            public void ClearHero()
            {             
                UIUtils.SetActive(Go, false);
            }

            public void Release()
            {
                Go = null;
                LabelLevel = null;
                LabelName = null;
                LabelRank = null;
                LabelVictory = null;
                if (IconPhoto != null)
                    IconPhoto.Destroy();
                IconPhoto = null;
            }
        }

        /// <summary>
        /// Prefix for the slot objects, which become "LJUIChallenge1" to "LJUIChallenge3".
        /// </summary>
        private const string _ItemName = "LJUIChallenge";
        public const string BtnBackEvent = "BtnBackEvent";
        public const string BtnExchangeEvent = "BtnExchangeEvent";
        public const string BtnLookTeamEvent = "BtnLookTeamEvent";
        public const string BtnChallengEvent = "BtnChallengEvent";
        /// <summary>
        /// Seconds since Show or the last accepted exchange. It stops rising at 1, which is the
        /// exchange cooldown.
        /// </summary>
        private float _ChallengeTimer = 0f;

        private LJUIButton _btnBack = null;
        private LJUIButton _btnExchange = null;
        /// <summary>
        /// Set in Destroy so that a data reply arriving afterwards does not touch released widgets.
        /// </summary>
        private bool _bDstroy = false;

        //巅峰竞技场数据
        private LJDtPeakedNessArena _Peakedness = null;
		//挑战英雄
		List<LJFightHeroUnit> _Challenge = new List<LJFightHeroUnit>();



        public LJUIPanelPeakArenaChallenge(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
            _btnBack = FindWidget_Quick<LJUIButton>("LJUIButtonClose");
            _btnExchange = FindWidget_Quick<LJUIButton>("LJUIButtonBarter");

            _btnBack.AddMsgHandler(OnBtnBackClick);
            _btnExchange.AddMsgHandler(OnBtnExchangeHeroClick);
            this._bDstroy = false;
           
            // Slots have to exist before any data arrives, because InitChallengeHeroUI indexes
            // _Challenge[0] to _Challenge[2].
            InitChallengeHeroCtrl();
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
                return false;
            // Resetting the timer means the exchange button ignores clicks for the first second
            // after each Show.
            _ChallengeTimer = 0f;

            //添加数据模型改变通知事件
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPeakedness,
                                            this.OnDataChange));

            // Asks the data layer for challengers. The result is read in OnDataChange, which was
            // registered just above.
            LJDtPeakedNessArena.OPPeakedChallengers operateParam = new LJDtPeakedNessArena.OPPeakedChallengers();
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtOperation(LJDataGlobal.IdDtPeakedness,
                    operateParam));

            return true;
        }

        private void InitChallengeHeroCtrl()
        {
			// The loop counts from 1 because the prefab names and button userData use the numbers
			// 1 to 3.
			for (int i = 1; i <= 3; i++)
			{
				LJFightHeroUnit heroUnit = new LJFightHeroUnit();
				String PrefabName = _ItemName + i;
                heroUnit.Go = FindChild(_ItemName + i, cachedTransform).gameObject;
                LJUIButton buttonChallenge = base.FindWidget<LJUIButton>("LJUIButtonChallenge" + i);
                // userData keeps the 1-based slot number as text, and the click handlers turn it
                // back into a list index.
                buttonChallenge.userData = i.ToString();
                buttonChallenge.AddMsgHandler(OnBtnChallengeHeroClick);
				heroUnit.LabelLevel = FindWidget<LJUILabel>("LJUILabelChaHeroLevel" + i, FindChild(PrefabName));
				heroUnit.IconPhoto = FindWidget<LJUIImage>("LJUIImageChaSelectHeroIcon" + i, FindChild(PrefabName));
				heroUnit.LabelRank = FindWidget<LJUILabel>("LJUILabelRankInfo" + i, FindChild(PrefabName));
				heroUnit.LabelVictory = FindWidget<LJUILabel>("LJUILabelPowerInfo" + i, FindChild(PrefabName));
				heroUnit.LabelName = FindWidget<LJUILabel>("LJUILabelArmyName" + i, FindChild(PrefabName));
                LJUIButton ButtonPhoto = FindWidget<LJUIButton>("LJUIButtonChaHeroIcon" + i, FindChild(PrefabName));
                ButtonPhoto.userData = i.ToString();
                ButtonPhoto.AddMsgHandler(OnBtnLookHeroInfoClick);
                // Slots stay hidden until HeroUnitUI fills them with an opponent.
                UIUtils.SetActive(heroUnit.Go, false);

				_Challenge.Add(heroUnit);
			}
        }

        private void InitChallengeHeroUI()
        {
            if (null == _Peakedness || null == _Challenge)
                return;
            // Only the first min(count, 3) entries are shown. With two challengers, slots 0 and 1
            // are filled and slot 2 is left as it was.
            int _dtHeroNum = _Peakedness.mChallengerMap.Count;

            for (int i = 0; i < 3; i++)
			{
				LJFightHeroUnit heroUnit = _Challenge[i];
                if (heroUnit == null)
                    return;

				if (i < _dtHeroNum)
				{
					Cymevel.MercenarySoldier2.Protocols.LJSublimeChallengeInfo heroInfo = _Peakedness.mChallengerMap[i];
					if (heroInfo != null)
					{
                        // RecordIndex comes from the server's Index, not from the slot position,
                        // and the challenge click passes it on.
                        heroUnit.RecordIndex = heroInfo.Index;
						heroUnit.HeroUnitUI(heroInfo.Index, heroInfo.Icon, heroInfo.Name, heroInfo.Level, heroInfo.Rank, heroInfo.WinTimes);				
					}
				}
			}
        }

        private void OnDataQuery(LJData data)
        {
            // Stops any work after Destroy, because _Challenge is null by then.
            if (_bDstroy)
            {
                return ;
            }
             if (data is LJDtPeakedNessArena)
            {
                _Peakedness = data as LJDtPeakedNessArena;
            }
            if (null != _Peakedness)
            {
                InitChallengeHeroUI();                      
            }
        }

        public override void Destroy()
        {		
            // The flag is set first so callbacks that arrive during teardown see it.
            _bDstroy = true;
			//清理内存，清理对象池			
			_btnBack = null;
            _btnExchange = null;
            for (int i = 0; i < _Challenge.Count; i++)
            {
                _Challenge[i].Release();
            }
            _Challenge.Clear();
            _Challenge = null;
            base.Destroy();
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Each change notification replaces the cached data and redraws all the slots.
            if (data is LJDtPeakedNessArena)
            {
                _Peakedness = data as LJDtPeakedNessArena;
                InitChallengeHeroUI();
            }
        }

        private void OnBtnBackClick(object data)
        {
            SendMessage(BtnBackEvent);
        }

        private void OnBtnChallengeHeroClick(object obj)
        {
            LJUIButton _ChallengeButton = obj as LJUIButton;
            if (_ChallengeButton != null)
            {
                // With userData "2", targetIndex becomes 1, which selects the second slot. Values
                // outside 1 to 3 return early and raise no event.
                int targetIndex = System.Convert.ToInt32(_ChallengeButton.userData) - 1;
                if (targetIndex < 0 || targetIndex >= 3)
                {
                    return;
                }
                LJFightHeroUnit heroUnit = _Challenge[targetIndex];
                if (heroUnit != null)
                {
                    // Stores the opponent's RecordIndex for whatever handles BtnChallengEvent.
                    LJUIDataArena.Instance.CurPeakRecordIndex = heroUnit.RecordIndex;
                }
            }
          
            // This runs even when the sender is not a button, so the event can be raised without a
            // new index having been stored.
            SendMessage(BtnChallengEvent);
        }

        private void OnBtnExchangeHeroClick(object data)
        {
            // Clicks within one second of Show or of the last accepted exchange are ignored
            // completely.
            if (_ChallengeTimer < 1f)
            {
                return;
            }
            _ChallengeTimer = 0f;

            LJDtPeakedNessArena.OPPeakedChallengers operateParam = new LJDtPeakedNessArena.OPPeakedChallengers();
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtOperation(LJDataGlobal.IdDtPeakedness,
                    operateParam));

            // Raised only when the cooldown allowed the new challengers request.
            SendMessage(BtnExchangeEvent);
         }

        private void OnBtnLookHeroInfoClick(object obj)
        {
            LJUIButton _LookInfoButton = obj as LJUIButton;
            if (_LookInfoButton != null)
            {
                int targetIndex = System.Convert.ToInt32(_LookInfoButton.userData) - 1;
                if (targetIndex < 0 || targetIndex >= 3)
                {
                    return;
                }
                LJFightHeroUnit heroUnit = _Challenge[targetIndex];
                if (heroUnit != null)
                {
                    // Stores the zero-based slot position (0 to 2), not the opponent's
                    // RecordIndex.
                    LJUIDataArena.Instance.CurPeakRecordIndex = targetIndex;
                }
            }
            SendMessage(BtnLookTeamEvent);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // The timer is capped near 1 instead of growing forever, which is enough for the
            // cooldown check.
            if (_ChallengeTimer < 1f)
            {
                _ChallengeTimer += Time.deltaTime;
            }
        }

    }
}
