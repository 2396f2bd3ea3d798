/*
 * Shows the result screen after an arena, peak or test fight. Show sends data queries picked by
 * the current fight type, and every answer comes back through OnDataQuery. OnDataQuery stores the
 * answer and runs the matching fill method once all the data that fight type needs has arrived.
 * The fill methods switch the win and lose groups and fill up to five HeroWrapper slots. The
 * buttons end the fight through LJUIHelperFight with an action chosen by fight type, and for peak
 * fights by stage and win count. A won test fight moves on by itself through a five-second timer,
 * which Hide cancels.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
	/// <summary>
	/// 战斗结果界面
	/// </summary>
	public class LJUIPanelArenaFightResult : LJUIPanel
	{
		/// <summary>
		/// Holds the widgets of one hero slot: FillData shows and fills the slot, Clear hides it,
		/// and Release drops its references and destroys its images.
		/// </summary>
		private class HeroWrapper
	    {
	        public int HeroId;

	        public GameObject Go;

	        public LJUILabel LabelLevel;

	        public LJUIImage IconPhoto;

			public LJUIImage IconQuality;

	        /// <summary>
	        /// Always five star slots, and FillData shows the first starCount of them. For example,
	        /// starCount 3 shows indices 0 to 2 and hides 3 and 4; zero or less hides all five, and
	        /// more than five shows all five.
	        /// </summary>
	        public LJUIImage[] IconStar = new LJUIImage[5];

	        /// <summary>
	        /// Name of the star table for this slot, passed to the panel's ResetNGUITable at the
	        /// end of FillData.
	        /// </summary>
	        public string TableName;

	        public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount)
	        {
	            HeroId = heroId;

	            UIUtils.SetActive(Go, true);

	            if (LabelLevel != null)
	            {
	                LabelLevel.SetText(heroLevel.ToString());
	            }

	            if (IconPhoto != null)
	            {
					IconPhoto.SetIcon(heroIconId);
	            }

				if (IconQuality != null)
	            {
					// The sprite name is the prefix with the quality number appended, so quality 3
					// gives "UINewIconHeroQuality3".
					IconQuality.SetSpriteByName("UINewIconHeroQuality"+heroQuality);
	            }

	            for (int i = 0; i < 5; i++ )
	            {
	                LJUIImage icon = IconStar[i];

	                if (icon != null)
	                {
	                    if (i < starCount)
	                    {
	                        icon.SetVisible(true);
	                    }
	                    else
	                    {
	                        icon.SetVisible(false);
	                    }
	                }
	            }

	            // Runs after the star visibility has been set, so the table is reset with the new
	            // set of visible stars.
	            panel.ResetNGUITable(TableName);
	        }

	        public void Clear()
	        {
	            // -1 marks the slot as holding no hero.
	            HeroId = -1;

                UIUtils.SetActive(Go, false);
	        }

	        public void Release()
	        {
	            Go = null;

	            LabelLevel = null;

				if (IconPhoto != null)
				{
					IconPhoto.Destroy();
					IconPhoto = null;
				}

				if (IconQuality != null)
				{
					IconQuality.Destroy();
					IconQuality = null;
				}

	            for (int i = 0; i < IconStar.Length; i++)
	            {
	                IconStar[i].Destroy();
	                IconStar[i] = null;
	            }

	            IconStar = null;
	        }
	    }
		
		/// <summary>
		/// Length of both the victory and lose image arrays, and the highest number of either
		/// marker FillPeakedData shows.
		/// </summary>
		private const int WinorLose = 2;
		
		private UnityEngine.GameObject _goWin;
		private UnityEngine.GameObject _goLost; 
		
		private LJUIButton _btnQuit;
        private LJUIButton _btnReplay;
        private LJUIButton _btnData;

		private UnityEngine.GameObject _uiLose;
		private UnityEngine.GameObject _uiLeftHero;

		private LJUIButton _btnGuideSkill;
		private LJUIButton _btnGuideStar;
		private LJUIButton _btnGuideUpgrade;
		private LJUIButton _btnGuideSumUp;
		/// <summary>
		/// The lose images are found under the names "LJUIImageVictory3" and "LJUIImageVictory4".
		/// </summary>
		public LJUIImage[] _VictoryImg = new LJUIImage[WinorLose];
		public LJUIImage[] _LoseImg = new LJUIImage[WinorLose];

		/// <summary>
		/// Five slots, built in IntialValues; list index i maps to the child names ending in i + 1.
		/// </summary>
		List<HeroWrapper> _heros = new List<HeroWrapper>();

		private LJDtArena _dtArena;
		private LJDtPlayerMe _dtPlayerMe;
		private LJDtPeakedNessArena _dtPeakedArena;
		private LJDtTestArena _dtTestArna;
		/// <summary>
		/// -1 means no timer. FillTestArenaData sets it, and Hide and PvpTestFight cancel it.
		/// </summary>
		private int appTimer = -1;

		public LJUIPanelArenaFightResult (int id) : base (id)
		{
		}

		public override void IntialValues ()
		{
			_goWin = FindChild("LJUILeftWin", cachedTransform).gameObject;
			_goLost = FindChild("LJUILeftLose", cachedTransform).gameObject;

			_btnQuit = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnReplay = FindWidget<LJUIButton>("LJUIButtonRepeat");
            _btnData = FindWidget<LJUIButton>("LJUIButtonData");
			
			_uiLose = FindChild("LJUILose", cachedTransform).gameObject;
			_uiLeftHero = FindChild("LJUILeftHero", cachedTransform).gameObject;

			_btnGuideSkill = FindWidget<LJUIButton>("1LJUIButtonGuideSkill");
			_btnGuideStar = FindWidget<LJUIButton>("2LJUIButtonGuideStar");
			_btnGuideUpgrade =FindWidget<LJUIButton>("3LJUIButtonGuideUpgrade");
			_btnGuideSumUp = FindWidget<LJUIButton>("4LJUIButtonGuideSumUp");
			_VictoryImg[0] = FindWidget<LJUIImage>("LJUIImageVictory1");
			_VictoryImg[1] = FindWidget<LJUIImage>("LJUIImageVictory2");



			// Both victory markers start hidden, and FillPeakedData shows as many as there are
			// peak wins.
			_VictoryImg[0].SetVisible(false);
			_VictoryImg[1].SetVisible(false);
			_LoseImg[0] = FindWidget<LJUIImage>("LJUIImageVictory3");
			_LoseImg[1] = FindWidget<LJUIImage>("LJUIImageVictory4");
			if(_LoseImg[0] != null){_LoseImg[0].SetVisible(false);}
			if(_LoseImg[1]!= null){_LoseImg[1].SetVisible(false);}
            
			// Child names are numbered 1 to 5, while the list and the star array start at 0.
			for (int i = 1; i<=5; i++)
			{
			    HeroWrapper hero = new HeroWrapper();
                hero.Go = FindChild("LJUIHero" + i, cachedTransform).gameObject;

                hero.LabelLevel = FindWidget<LJUILabel>("LJUILabelLevelInfo" + i);

                hero.IconPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon" + i);

                hero.IconQuality = FindWidget<LJUIImage>("LJUIImageQualityGray" + i);

                for (int j = 1; j <= 5; j++)
                {
                    // The star number is the prefix and the hero number the suffix, so star 2 of
                    // hero 4 is "2LJUIImageStar4".
                    string name = j + "LJUIImageStar" + i;
                    hero.IconStar[j-1] = FindWidget<LJUIImage>(name);
                }

                hero.TableName = "LJUIStar" + i;

			    _heros.Add(hero);
			}

			_btnQuit.AddMsgHandler(OnBtnQuitClick);
            _btnReplay.AddMsgHandler(OnBtnReplayClick);
            _btnData.AddMsgHandler(OnBtnDataClick);

			// All four guide buttons share one handler, so it makes no difference which one is
			// pressed.
			_btnGuideSkill.AddMsgHandler(OnBtnGuideClick);
			_btnGuideStar.AddMsgHandler(OnBtnGuideClick);
			_btnGuideUpgrade.AddMsgHandler(OnBtnGuideClick);
			_btnGuideSumUp.AddMsgHandler(OnBtnGuideClick);
		}

		/// <summary>
		/// Sends queries for the current fight type: PvP asks for the player and the arena base,
		/// peak fight and peak replay for the player and the peak base, peak view for the player
		/// and the view war record, and test fights only for the test arena. Any other fight type
		/// sends nothing, so the panel is never filled.
		/// </summary>
		public override bool Show (LJMsgUIShow.MsgArg arg)
		{
			if (!base.Show(arg))
				return false;
			// The panel stays between the bouts of a peak fight: each result screen fills once,
			// when this showing's answers are in.
			_dtPlayerMe = null;
			_dtPeakedArena = null;

			if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight || 
                LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight)
			{
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, 
                        new DataQueryHandler(OnDataQuery), 
                        new LJDtPlayer.QPHero()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtArena,
								new DataQueryHandler(OnDataQuery), 
								new LJDtArena.QPArenaBase()));
			}
			else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight ||
                LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight)
			{
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                        new DataQueryHandler(OnDataQuery),
                        new LJDtPlayer.QPHero()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, 
								new DataQueryHandler(OnDataQuery), 
								new LJDtPeakedNessArena.QPPeakedNessArenaBase()));
			}
			else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
			{
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                        new DataQueryHandler(OnDataQuery), 
                        new LJDtPlayer.QPHero()));

                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness,
								new DataQueryHandler(OnDataQuery), 
								new LJDtPeakedNessArena.OPPeakedViewWarRecord()));
			}
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpTestReplayFight || 
                    LJUIHelperFight.Instance.FightType == LJFightType.PvpTestFight)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                new LJMsgDtQuery(LJDataGlobal.IdDtTestArena, 
								new DataQueryHandler(OnDataQuery),
                                new LJDtTestArena.QPTestArena()));
            }

			return true;
		}

		/// <summary>
		/// If the scale animation has not finished, it only sets delayDestroy and returns without
		/// releasing anything.
		/// </summary>
		public override void Destroy ()
		{
			if (!isScaleDone)
			{
				delayDestroy = true;
				return;
			}
			
			_goWin = null;
			_goLost = null;
			
			_btnQuit = null;
			_btnReplay = null;
			_btnData = null;

			_uiLose = null;
			_uiLeftHero = null;

			_btnGuideSkill = null;
			_btnGuideStar = null;
			_btnGuideUpgrade = null;
			_btnGuideSumUp = null;

			// Each wrapper is released before its list entry is dropped, so its images are
			// destroyed as well as dereferenced.
			if (_heros != null)
			{
			    for (int i = 0; i < _heros.Count; i++)
			    {
			        _heros[i].Release();
                    _heros[i] = null;
			    }

                _heros.Clear();
                _heros = null;
			}

			// One loop covers both image arrays, because they share the length WinorLose.
			for(int i=0;i<WinorLose;i++)
			{
				if (_VictoryImg[i] != null)
				{
					_VictoryImg[i].Destroy();
				}
				if (_LoseImg[i]!=null) {
					_LoseImg[i].Destroy();
				}
				_LoseImg[i] = null;
				_VictoryImg[i] = null;
			}
			_dtArena = null;
			_dtPlayerMe = null;
			
			base.Destroy();
		}
		
		/// <summary>
		/// Stores the answer by its runtime type, then fills only when every answer the fight type
		/// needs is present. PvP and peak fights query two data sets into this same handler, so the
		/// fill runs when the second one arrives, whichever comes first.
		/// </summary>
		private void OnDataQuery(LJData data)
		{
			if (data is LJDtArena)
				_dtArena = data as LJDtArena;
			else if (data is LJDtPlayerMe)
				_dtPlayerMe = data as LJDtPlayerMe;
			else if (data is LJDtPeakedNessArena)
				_dtPeakedArena = data as LJDtPeakedNessArena;
			else if (data is LJDtTestArena)
				_dtTestArna = data as LJDtTestArena;

			if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight || 
                LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight)
			{
                if (_dtArena != null && _dtPlayerMe != null)
                {
                    FillArenaData();
                }
			}
			else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight || 
                    LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight ||
                    LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
			{
			    if (_dtPlayerMe != null && _dtPeakedArena != null)
                {
                    FillPeakedData();
                }
			}
            else if (LJUIHelperFight.Instance .FightType == LJFightType.PvpTestFight
                || LJUIHelperFight.Instance.FightType==LJFightType.PvpTestReplayFight)
            {
                if (_dtTestArna != null)
                {
                    FillTestArenaData();
                }
            }
		}

        private void FillTestArenaData()
        {
		   //是否为测试英雄胜利
            bool isTestWin = _dtTestArna.ArenaFightInfo.RecordInfo.WinerId == _dtTestArna.ArenaFightInfo.RecordInfo.ChalengerId;
            
            // The challenger winning counts as a test win. The four groups are set as two opposite
            // pairs.
            NGUITools.SetActiveSelf(_goWin, isTestWin);
            NGUITools.SetActiveSelf(_goLost, !isTestWin);
            NGUITools.SetActiveSelf(_uiLeftHero, isTestWin);
            NGUITools.SetActiveSelf(_uiLose, !isTestWin);
            //避免两次请求挑战次数
            if (isTestWin == LJUIHelperFight.Instance.IsTestFightWin)
            {
                //此时按之前的记录的时间自动跳转
                CancelTimer(appTimer);
                // The earlier timer is cancelled first, so only one timer is ever pending. After
                // five seconds PvpTestFight runs.
                appTimer = SetTimer(5f, this.PvpTestFight);

            }
            else
            {
                //请求挑战次数
				LJDtTestArena.OPTestArenaRecord opAreanRecord = new LJDtTestArena.OPTestArenaRecord();
                 LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtTestArena, opAreanRecord));
            }
        }

		/// <summary>
		/// The defender is the left side and the challenger the right. The method returns early,
		/// changing nothing, if either id is empty. Otherwise it clears all slots and fills them
		/// from the side the player is on. It then shows the rank-up panel one frame later.
		/// </summary>
		private void FillArenaData()
		{
			string playerCharId = _dtPlayerMe.CharId;

			LJArenaRecordInfo info = _dtArena.ArenFightInfo.RecordInfo;

			if (string.IsNullOrEmpty(info.ChalengerId) || string.IsNullOrEmpty(info.DefenderId))
			{
				return;
			}

			string leftCharId = info.DefenderId;
			string leftName = info.DefenderName;
			int leftIcon = info.DefenderIcon;
			int leftLevel = info.DefenderLevel;
			bool leftIsVip = info.DefenderVip != LJVipRankEnum.None;
			bool leftIsWin = info.WinerId == info.DefenderId;

			string rightCharId = info.ChalengerId;
			string rightName = info.ChalengerName;
			int rightIcon = info.ChallengerIcon;
			int rightLevel = info.ChallengerLevel;
			bool rightIsVip = info.ChallengerVip != LJVipRankEnum.None;
			bool rightIsWin = info.WinerId == info.ChalengerId;

			// Clearing first hides slots beyond the hero count. With three defend heroes, slots 3
			// and 4 stay hidden.
			for (int i = 0; i < _heros.Count; i++ )
			{
			    _heros[i].Clear();
			}

			// The defender branch only sets the win and lose groups. It leaves _uiLeftHero and
			// _uiLose as they were.
			if (playerCharId == leftCharId)
			{
			    for (int i = 0; i < _dtArena.ArenFightInfo.DefendHeros.Count; i++)
				{
					LJDtHero hero = _dtArena.ArenFightInfo.DefendHeros[i];

					int heroId = hero.Id;
					int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
					int heroLevel = hero.Level;
					
					// Quality and Star are cast through byte to get their numeric values for
					// FillData.
					int heroQuality = (byte)hero.Quality;
					int starCount = (byte)hero.Star;

					 _heros[i].FillData(this, heroId, heroIconId, heroQuality, heroLevel, starCount);
				}

				NGUITools.SetActiveSelf(_goWin, leftIsWin);
				NGUITools.SetActiveSelf(_goLost, !leftIsWin);
			}
			else
			{
				// When the challenger lost, the hero slots stay cleared.
				if (rightIsWin)
				{
					for (int i = 0; i < _dtArena.ArenFightInfo.ChallengerHeros.Count; i++)
					{
						LJDtHero hero = _dtArena.ArenFightInfo.ChallengerHeros[i];

						int heroId = hero.Id;
						int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
						int heroLevel = hero.Level;
						
						int heroQuality = (byte)hero.Quality;
						int starCount = (byte)hero.Star;

						_heros[i].FillData(this, heroId, heroIconId, heroQuality, heroLevel, starCount);
					}
				}

				NGUITools.SetActiveSelf(_goWin, rightIsWin);
				NGUITools.SetActiveSelf(_goLost, !rightIsWin);

				NGUITools.SetActiveSelf(_uiLeftHero, rightIsWin);
				NGUITools.SetActiveSelf(_uiLose, !rightIsWin);
			}

			// ShowUpPanel is run through the delay system one frame later, not right away.
			LJBhvDelaySystem.Instance.DelayFrame(ShowUpPanel, 1);
		}

		/// <summary>
		/// Reads the result of the current peak stage, using FightStageNum - 1 as the map index.
		/// Stage 1 gives map 0 and stage 3 gives map 2. If there is no fight data, the index is out
		/// of 0 to 2, or there is no challenge record, it returns without touching the screen.
		/// </summary>
		private void FillPeakedData()
		{
			if (_dtPeakedArena.mPeakedArenaFight == null)
				return;
			
			//get warrecord info
			int mapId = LJUIHelperFight.Instance.FightStageNum - 1;

			if (mapId < 0 || mapId >= 3)
				return;

			LJChallgeTeamMember challenge = _dtPeakedArena.mPeakedArenaFight.GetChallges(mapId);

			if (challenge == null)
				return;

            for (int i = 0; i < _heros.Count; i++)
            {
                _heros[i].Clear();
            }

			// The replay button is hidden for every peak type that reaches this point.
			if(_btnReplay!=null){_btnReplay.Visible=false;}

			bool isWin = challenge.WarResult.WarResult == LJWarResult.Success ? true : false;
			
			if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
			{
				// Only the peak view fight shows heroes, taken from the challenger's map team.
				List<LJDtHero> leftHeroIds = challenge.chaMapHero;

				if (leftHeroIds != null)
				{
				    for (int i = 0; i < leftHeroIds.Count; i++)
					{
                        LJDtHero hero = leftHeroIds[i];

                        int heroId = hero.Id;
						int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
						int heroLevel = hero.Level;
						
						int heroQuality = (byte)hero.Quality;
						int starCount = (byte)hero.Star;

						_heros[i].FillData(this, heroId, heroIconId, heroQuality, heroLevel, starCount);
				    }
				}

				NGUITools.SetActiveSelf(_goWin, isWin);
				NGUITools.SetActiveSelf(_goLost, !isWin);
				
				NGUITools.SetActiveSelf(_uiLeftHero, isWin);
				NGUITools.SetActiveSelf(_uiLose, !isWin);
			}
			else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight)
			{
				if (isWin)
				{
			    		NGUITools.SetActiveSelf(_goWin, true);
					NGUITools.SetActiveSelf(_goLost, false);
					
					NGUITools.SetActiveSelf(_uiLeftHero, true);

					// PeakedFightVictoryNum lives on the shared fight helper, so it keeps counting
					// across bouts and OnBtnQuitClick reads it.
					LJUIHelperFight.Instance.PeakedFightVictoryNum++;
				}
				else
				{
					NGUITools.SetActiveSelf(_goWin, false);
					NGUITools.SetActiveSelf(_goLost, true);
					
					NGUITools.SetActiveSelf(_uiLeftHero, false);
				}
				// Example: at stage 3 with 1 win, one victory marker shows, and lose = 3 - 1 = 2
				// gives two lose markers. At stage 2 with 2 wins, two victory markers show and
				// there are no lose markers.
				int victory = LJUIHelperFight.Instance.PeakedFightVictoryNum;
				if (victory > WinorLose)
				{
					victory = WinorLose;
				}
				for (int i = 0; i < victory; i++)
				{
				    if (_VictoryImg[i] != null)
				    {
				        _VictoryImg[i].SetVisible(true);
				    }
				}
				// This uses the capped win count, and the loss count is capped at WinorLose below.
				int lose = LJUIHelperFight.Instance.FightStageNum - victory;
				if (lose > WinorLose)
				{
					lose = WinorLose;
				}
				for (int i = 0; i < lose; i++)
				{
				    if (_LoseImg[i] != null)
				    {
				        _LoseImg[i].SetVisible(true);
				    }
				}
				// The lose group is hidden after a live peak bout, whether it was won or lost.
				NGUITools.SetActiveSelf(_uiLose, false);
			}
			else
			{
				// This branch is reached by the peak replay fight.
				NGUITools.SetActiveSelf(_goWin, isWin);
				NGUITools.SetActiveSelf(_goLost, !isWin);
				
				NGUITools.SetActiveSelf(_uiLeftHero, isWin);
				NGUITools.SetActiveSelf(_uiLose, !isWin);
			}
		}
		
		/// <summary>
		/// Opens the arena history tips panel only after a live PvP fight, and only when
		/// LJUIDataArena asks for the rank-up panel.
		/// </summary>
		private void ShowUpPanel()
		{
			if (LJUIHelperFight.Instance.FightType == LJFightType.PvpFight)
			{
				if (LJUIDataArena.Instance.IsShowRankUpPanel)
				{
					LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIArenaTipsHistory, true);
				}
			}
		}
		
		/// <summary>
		/// In a live peak fight, stages 1 and 2 move on to the next bout with PeakedAgain. The
		/// exception is stage 2 with 0 or 2 wins: the series ends there with FightAgain, as it does
		/// at stage 3. Example: stage 2 with 1 win raises the stage to 3 and starts another bout.
		/// </summary>
		private void OnBtnQuitClick(object data)
		{
		    if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight)
		    {
		        if (LJUIHelperFight.Instance.FightStageNum < 3)
                {
                    if (LJUIHelperFight.Instance.FightStageNum == 2)
                    {
                        if (LJUIHelperFight.Instance.PeakedFightVictoryNum == 0
                            || LJUIHelperFight.Instance.PeakedFightVictoryNum == 2)
                        {
                            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                            return;
                        }
                    }

                    LJUIHelperFight.Instance.FightStageNum++;
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PeakedAgain);
                }
                else
                {
                    LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
                }
		    }
		    else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedViewFight)
		    {
		        // Every other fight type simply ends with FightAgain.
		        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
		    }
		    else if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedReplayFight)
		    {
		        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
		    }
		    else
		    {
		        LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
		    }
		}

		/// <summary>
		/// Peak view and peak replay fights match no branch, so the button does nothing for them.
		/// </summary>
		private void OnBtnReplayClick(object data)
		{
			if (LJUIHelperFight.Instance.FightType == LJFightType.PeakedFight)
			{
                LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PeakedReplayFight);
			}
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpReplayFight
                || LJUIHelperFight.Instance.FightType == LJFightType.PvpFight)
			{
                LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PvpFightReplay);
			}
            else if (LJUIHelperFight.Instance.FightType == LJFightType.PvpTestReplayFight
             || LJUIHelperFight.Instance.FightType == LJFightType.PvpTestFight)
			{

                LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PvpTestFightReplay);
			}
		}

        private void OnBtnDataClick(object data)
        {
            // Opens the fight data panel on top without ending the fight.
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIFightData, true, false);
        }


		private void OnBtnGuideClick(object data)
		{

			// Stores 7 in fightLoseSkipToPanel before ending the fight with StayCity. The value is
			// the same for all four guide buttons.
			LJUIDataFight.Instance.fightLoseSkipToPanel = 7;
	 		LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.StayCity);
		}
		
		public override void Hide ()
		{
			base.Hide();
			// Cancelling the timer here keeps a hidden panel from moving on to the next test
			// fight.
			CancelTimer(appTimer);
		}

        /// <summary>
        /// Timer callback for a won test fight. It clears the timer and then starts the next test
        /// fight.
        /// </summary>
        private void PvpTestFight(object obj)
        {
            CancelTimer(appTimer);
            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.PvpTestFightAgain);
        }
		
	}
}
