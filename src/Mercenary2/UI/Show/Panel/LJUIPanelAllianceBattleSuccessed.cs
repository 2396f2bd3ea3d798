/*
 * Shows the end-of-stage result of an alliance battle: win or loss, the heroes that fought, and,
 * in stage 2, honour and victory stars. IntialValues binds the named widgets and builds five hero
 * slots. Show sends a data query, and its callback OnDataQuery stores the result and calls
 * FillData to fill the view. In stage 1, a one-second countdown also runs and raises the continue
 * event by itself. Destroy is postponed while the panel's scale animation is unfinished.
 */
using System.Collections.Generic;
using UnityEngine;

using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// The panel does not act on its buttons itself; it raises ContinueBtnEvent or DataBtnEvent
    /// through SendMessage for listeners to handle.
    /// </summary>
    public class LJUIPanelAllianceBattleSuccessed : LJUIPanel
    {
        public const string ContinueBtnEvent = "ContinueBtnEvent";
        public const string DataBtnEvent = "DataBtnEvent";
        private LJUIButton _btnGoOn;
        private LJUIButton _btnData;
        private LJUILabel _honourNumber;
        private LJUILabel _autoNextTime;
        private GameObject _goHonour;
        private GameObject _goWin;
        private GameObject _goLost;
        private GameObject _UIStar1;
        private GameObject _UIStar2;

        /// <summary>
        /// Holds the widgets of one hero slot. HeroId is set to -1 by Clear to mark the slot as
        /// empty.
        /// </summary>
        class HeroWrapper
        {
            public int HeroId;
            public GameObject Go;
            public LJUILabel LabelLevel;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage[] IconStar;
            public string TableName;

            public HeroWrapper()
            {
                this.IconStar = new LJUIImage[5];
            }

            /// <summary>
            /// Builds the quality sprite name by appending the number, so quality 3 gives
            /// "UINewIconHeroQuality3". A star is visible when its index is below starCount: 3
            /// shows the first three of five, any value of 5 or more shows all, and 0 or less shows
            /// none.
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount)
            {
                this.HeroId = heroId;

                UIUtils.SetActive(this.Go, true);
                if (this.LabelLevel != null)
                    this.LabelLevel.SetText(heroLevel.ToString(), 0);

                if (this.IconPhoto != null)
                    this.IconPhoto.SetIcon(heroIconId);

                if (this.IconQuality != null)
                    this.IconQuality.SetSpriteByName("UINewIconHeroQuality" + heroQuality);

                for(int i=0; i<5; ++i)
                {
                    LJUIImage starImg = this.IconStar[i];
                    if (starImg != null)
                    {
                        if (i < starCount)
                            starImg.SetVisible(true);
                        else
                            starImg.SetVisible(false);
                    }
                }

                // Runs after the star visibility changes, so the table named for this slot is
                // reset with the current set of visible stars.
                panel.ResetNGUITable(this.TableName);
            }

            public void Clear()
            {
                this.HeroId = -1;
                UIUtils.SetActive(this.Go, false);
            }

            /// <summary>
            /// Destroys the image widgets and drops every reference, so the wrapper cannot be used
            /// again.
            /// </summary>
            public void Release()
            {
                this.Go = null;
                this.LabelLevel = null;
                if (this.IconPhoto != null)
                {
                    this.IconPhoto.Destroy();
                    this.IconPhoto = null;
                }

                if (this.IconQuality != null)
                {
                    this.IconQuality.Destroy();
                    this.IconQuality = null;
                }

                for (int i = 0; i < this.IconStar.Length; i++)
                {
                    this.IconStar[i].Destroy();
                    this.IconStar[i] = null;
                }
                this.IconStar = null;
            }
        }

        /// <summary>
        /// Five slots built in IntialValues; slot i displays the hero at index i of the challenger
        /// list.
        /// </summary>
        List<HeroWrapper> _heros = new List<HeroWrapper>();

        /// <summary>
        /// Null until a query callback delivers LJDtAllianceBattle data; FillData does nothing
        /// while it is null.
        /// </summary>
        LJDtAllianceBattle _dtallianceBattle = null;

        public LJUIPanelAllianceBattleSuccessed(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Widgets are found by name with the slot number as a suffix. Star j of slot i puts j in
        /// front, so slot 2, star 3 is "3LJUIImageStar2".
        /// </summary>
        public override void IntialValues()
        {
            this._honourNumber = this.FindWidget<LJUILabel>("LJUILabelHonourQuantity", null, true);
            this._autoNextTime = this.FindWidget<LJUILabel>("LJUILabelCountDown", null, true);

            this._goWin = this.FindChild("LJUILeftWin", this.cachedTransform, false).gameObject;
            this._goLost = this.FindChild("LJUILeftLose", this.cachedTransform, false).gameObject;
            this._goHonour = this.FindChild("LJUIShield", this.cachedTransform, false).gameObject;

            this._UIStar1 = this.FindChild("LJUIImageVictory1", this.cachedTransform, false).gameObject;
            this._UIStar2 = this.FindChild("LJUIImageVictory2", this.cachedTransform, false).gameObject;

            this._btnGoOn = this.FindWidget<LJUIButton>("LJUIButtonClose", null, true);
            this._btnData = this.FindWidget<LJUIButton>("LJUIButtonData", null, true);
            this._btnGoOn.AddMsgHandler(onBtnGoClick);
            this._btnData.AddMsgHandler(OnBtnDataClick);

            // Uses the field's initial value of 5, because Show has not run yet.
            _autoNextTime.SetTextByKeyWord("CountDown", _leftTime.ToString(), string.Empty);
            _goHonour.SetActive(false);
            for (int i = 1; i <= 5; i++)
            {
                HeroWrapper heroer = new HeroWrapper();
                heroer.Go = this.FindChild("LJUIHero" + i, this.cachedTransform, false).gameObject;
                heroer.LabelLevel = this.FindWidget<LJUILabel>("LJUILabelLevelInfo" + i, null, true);
                heroer.IconPhoto = this.FindWidget<LJUIImage>("LJUIImageHeroIcon" + i, null, true);
                heroer.IconQuality = this.FindWidget<LJUIImage>("LJUIImageQualityGray" + i, null, true);

                for (int j = 1; j <= 5; j++)
                {
                    string starName = j + "LJUIImageStar" + i;
                    heroer.IconStar[j - 1] = this.FindWidget<LJUIImage>(starName, null, true);
                }

                heroer.TableName = "LJUIStar" + i;
                _heros.Add(heroer);
            }
        }

        /// <summary>
        /// Returns false without querying or starting the timer if the base panel refuses to show.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
                return false;

            Time.timeScale = 1f;

            // The answer arrives later in OnDataQuery, so the view is filled asynchronously.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle, OnDataQuery, new LJDtQueryParam[]
				{
					new LJDtAllianceBattle.QPAllianceBattleFightEnd()
				}));
            if (LJUIHelperFight.Instance.AllianceFightStageNum == 1)
            {
                // Cancels any running countdown, so that showing the panel again restarts it at 5
                // rather than running two timers.
                if (_timer != -1)
                {
                    CancelTimer(_timer);
                }
                _leftTime = 5;
                // UpdateTime cancels this timer itself once the count reaches zero.
                _timer = SetTimer(1f, UpdateTime, false);
            }

            return true;
        }
        /// <summary>
        /// Data of another type leaves the stored result unchanged, and FillData still runs if an
        /// earlier result was kept.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtAllianceBattle)
            {
                _dtallianceBattle = data as LJDtAllianceBattle;              
            }

            if (_dtallianceBattle != null)
                FillData();
        }

        /// <summary>
        /// In stage 2 the winStar value selects the stars: 0 shows none, 1 shows the first, 2 shows
        /// both, and any value above 2 shows only the first.
        /// </summary>
        public void FillData()
        {
            if (_dtallianceBattle == null)
            {
                return;
            }
            if(LJUIHelperFight.Instance.AllianceFightStageNum == 2)
            {            
                _goHonour.SetActive(true);
                _autoNextTime.Visible = false;
                _honourNumber.SetText(_dtallianceBattle.honour.ToString(), 0);
                _UIStar1.SetActive(false);
                _UIStar2.SetActive(false);
                if (_dtallianceBattle.winStar >= 1)
                {
                    _UIStar1.SetActive(true);
                }
                if (_dtallianceBattle.winStar == 2)
                {
                    _UIStar2.SetActive(true);
                }
            }            
            // Any result other than Fail counts as a win. Each call takes this branch again and
            // increments the victory counter again.
            if(_dtallianceBattle.WarResult == LJWarResult.Fail)
            {
                _goWin.SetActive(false);
                _goLost.SetActive(true);
            }
            else
            {
                _goWin.SetActive(true);
                _goLost.SetActive(false);
                LJUIHelperFight.Instance.AllianceWorldFightVictoryNum++;
            }
            // Hides every slot first, so slots beyond the new hero count stay hidden.
            for (int i =0; i<_heros.Count; i++ )
            {
                _heros[i].Clear();
            }//清空数据
            
            List<LJDtHero> heros = null;
            // Stage 1 shows the first challenger list; any other stage shows the second.
            if (LJUIHelperFight.Instance.AllianceFightStageNum == 1)
            {
                heros = LJUIDataAllianceBattle.Instance.allianceBattleInfo.ChallengerHeros1;
            }
            else
            {
                heros = LJUIDataAllianceBattle.Instance.allianceBattleInfo.ChallengerHeros2;
            }
            // Heroes map to slots by index, so the list is expected to hold no more than the five
            // slots.
            for(int i =0; i<heros.Count; i++)
            {
                LJDtHero hero = heros[i];
                int heroID = hero.Id;
                int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroID);
                int heroLevel = hero.Level;
                int heroQuality = (byte)hero.Quality;
                int heroStar = (byte)hero.Star;
                _heros[i].FillData(this, heroID, heroIconId, heroQuality, heroLevel, heroStar);
            }

            
        }

        /// <summary>
        /// While scaling is unfinished, it only sets delayDestroy and returns, leaving all
        /// references in place.
        /// </summary>
        public override void Destroy()
        {
            if (!this.isScaleDone)
            {
                this.delayDestroy = true;
                return;
            }

            this._btnGoOn = null;
            this._btnData = null;
            this._goWin = null;
            this._goLost = null;
            this._UIStar1 = null;
            this._UIStar2 = null;
            this._honourNumber = null;
            for (int i = 0; i < _heros.Count; i++)
            {
                _heros[i].Release();
            }
            _heros = null;

            base.Destroy();
        }

        /// <summary>
        /// The count is shown before it is decremented. From 5, the label reads 5, 4, 3, 2, 1 on
        /// five ticks, and the sixth tick finds 0, cancels the timer and raises the continue event
        /// as if the button were pressed.
        /// </summary>
        void UpdateTime(object o)
        {
            if (_leftTime <= 0)
            {
                CancelTimer(_timer);
                onBtnGoClick(null);
            }
            else
            {
                _autoNextTime.SetTextByKeyWord("CountDown", _leftTime.ToString(), string.Empty);
                _leftTime--;
            }
        }

        private void OnBtnDataClick(object obj)
        {
            this.SendMessage(DataBtnEvent);
        }

        private void onBtnGoClick(object obj)
        {
            this.SendMessage(ContinueBtnEvent);
        }


        /// <summary>
        /// -1 means no timer has been started; Show checks it before cancelling.
        /// </summary>
        private int _timer = -1;
        private int _leftTime = 5;
    }
}
