/*
 * Drives the expedition map panel: fifteen stage buttons, each with an enemy icon and a reward
 * box, plus a preview of one enemy's five heroes. IntialValues finds the widgets and registers
 * OnDataChange with the expedition data. SetData then passes LJUIDataExpedition to
 * UpdateEnemyData, which reveals stages in groups of three, sets each box's effect and animation,
 * scrolls the map and places the arrow. Clicks on stages and boxes send operations to the data
 * side, open the select panel, or fill the enemy preview and the reward tip. A reward-claim notice
 * clears refreshMap, so the next update leaves the map in place and may show the drawn items;
 * Destroy unregisters the handler and releases the widgets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Widget;
using LogicBattleTool;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2;
using Cymevel.MercenarySoldier2.Domain;


using ExpeditionReward = Cymevel.Mercenary2.UI.Data.LJUIDataExpedition.ExpeditionReward;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelExpeditionMain : LJUIPanel
    {
        /// <summary>
        /// Event names the panel sends through SendMessage: the rule, exchange and start-fight
        /// names from their click handlers, and RefreshMapEvent from OnDataChange after a claim
        /// notice.
        /// </summary>
        public const string StartFightEvent = "StartFightEvent";
        public const string RuleBtnEvent = "RuleBtnEvent";
        public const string ExchangeBtnEvent = "ExchangeBtnEvent";
        public const string ResetBtnEvent = "ResetBtnEvent";
        public const string RefreshMapEvent = "RefreshMapEvent";
        
        /// <summary>
        /// Number of stages on the map. The stage-button, enemy-icon and reward-box arrays all have
        /// this length, and their widgets are named with the suffixes 1 to 15.
        /// </summary>
        private const int RewardBoxNum = 15;
        private LJUILabel leftCountLabel;

        private LJUIButton[] processStarsBtn = new LJUIButton[RewardBoxNum];
        private LJUIImage[] enemyIcons = new LJUIImage[RewardBoxNum];
        private UICloudHolder[] cloudHolder = new UICloudHolder[RewardBoxNum];//云的动态显示
        private LJUIImage[] processFightImages = new LJUIImage[RewardBoxNum];

        private LJUIButton startBtn;
        private LJUIButton ruleBtn;
        private LJUIButton exchangeBtn;
        private LJUIButton resetBtn;
        private LJUIButton closeBtn;

        private Transform tipsTran;
        private Transform egTipsTran; //征服币Tip
        private Transform EnemyTran;
        private LJUILabel goldLabel;
        private LJUILabel eGoldLabel;
        private LJUIImage gradientBack;
        private LJUIImage leftFristImage;

        /// <summary>
        /// Mission ids (1-based) of the boxes that can be claimed, set from the last data in
        /// UpdateEnemyData. OnBoxClick reads it and does nothing while it is null.
        /// </summary>
        private List<int> _rewardBoxs { get; set; }
        private Transform scrollPanelTran; //拉动地图的panel
        private Transform tipsBackTran;

        private LJUIImage arrowImage;

        private RewardBoxInfo rewardBoxInfo;

        /// <summary>
        /// When true, the next UpdateEnemyData scrolls the map and moves the arrow. OnDataChange
        /// clears it on a claim notice, and UpdateEnemyData sets it back after that refresh.
        /// </summary>
        private bool refreshMap = true;

        /// <summary>
        /// The last data passed to UpdateEnemyData. ShowEffect and FillEnemyHeroWrapper read its
        /// reward boxes and enemy icon ids, and ShowEffect does nothing while it is null.
        /// </summary>
        LJUIDataExpedition _dataExpedition;

        public LJUIPanelExpeditionMain(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Runs once to bind the widgets. Stage buttons and reward boxes get userData "1" to "15"
        /// so the shared handlers know which one was clicked, and they start hidden until
        /// UpdateEnemyData reveals them.
        /// </summary>
        public override void IntialValues()
        {
            leftCountLabel = FindWidget<LJUILabel>("LJUILabelNumber");

            for(int i = 0; i < processStarsBtn.Length; ++i)
            {
                processStarsBtn[i] = FindWidget<LJUIButton>("LJUIButtonCase" + (i+1));
                processStarsBtn[i].userData = (i + 1).ToString();
                processStarsBtn[i].AddMsgHandler(OnPointClick);
                // Both click and hold reach OnPointClick, which checks the button state and acts
                // only on a click.
                processStarsBtn[i].SetOPType(LJUIButton.OperateType.BothClick_Hold);
                enemyIcons[i] = FindWidget<LJUIImage>("LJUIIconCase" + (i + 1), processStarsBtn[i].cachedTransform);
                processStarsBtn[i].Visible = false;
            }

            rewardBoxInfo = new RewardBoxInfo();
            rewardBoxInfo.RewardBoxBtn = new LJUIButton[RewardBoxNum];
            rewardBoxInfo.RewardEffect = new GameObject[RewardBoxNum];
            rewardBoxInfo.RewardBoxAnimation = new Animation[RewardBoxNum];
            for (int i = 0; i < RewardBoxNum; ++i)
            {
                rewardBoxInfo.RewardBoxBtn[i] = FindWidget<LJUIButton>("LJUIButtonCaseBox" + (i+1));
                rewardBoxInfo.RewardBoxBtn[i].userData = (i + 1).ToString();
                rewardBoxInfo.RewardBoxBtn[i].AddMsgHandler(OnBoxClick);
                rewardBoxInfo.RewardEffect[i] = FindChild("Tx_Ui_HeroLvUp" + (i + 1), cachedTransform).gameObject;
                rewardBoxInfo.RewardEffect[i].SetActive(false);
                // Each box's Animation sits on its LJUIImageCase child; UpdateEnemyData plays
                // Remind, open or close on it.
                rewardBoxInfo.RewardBoxAnimation[i] = FindChild("LJUIImageCase", rewardBoxInfo.RewardBoxBtn[i].cachedTransform).gameObject.GetComponent<Animation>();
                rewardBoxInfo.RewardBoxAnimation[i].gameObject.SetActive(false);
            }

            startBtn = FindWidget<LJUIButton>("LJUIButtonStart");
            ruleBtn = FindWidget<LJUIButton>("LJUIButtonRule");
            exchangeBtn = FindWidget<LJUIButton>("LJUIButtonShop");
            resetBtn = FindWidget<LJUIButton>("LJUIButtonReset");
            closeBtn = FindWidget<LJUIButton>("LJUIButtonClose");

            tipsTran = FindChild("LJUIPanelDropTips", cachedTransform);
            // Tapping the tips area calls OnTipsClose; the tip background sprite is passed to the
            // click area as areaBack.
            UIClickArea clickArea = tipsTran.gameObject.AddComponent<UIClickArea>();
            clickArea.closeHandler = OnTipsClose;
            tipsBackTran = FindChild("LJUIImageTips", tipsTran);
            clickArea.areaBack = tipsBackTran.GetComponent<UISprite>();
            egTipsTran = FindChild("2LJUIExpeditionCoin", cachedTransform);
            EnemyTran = FindChild("LJUIEnemy", cachedTransform);
            scrollPanelTran = FindChild("ScrollPanel", cachedTransform);
            goldLabel = FindWidget<LJUILabel>("2LJUILabelGold", tipsTran);
            eGoldLabel = FindWidget<LJUILabel>("2LJUILabelExpeditionCoin", tipsTran);
            gradientBack = FindWidget<LJUIImage>("GradientBack");
            leftFristImage = FindWidget<LJUIImage>("LJUIImageDeity1");
         
            arrowImage = FindWidget<LJUIImage>("LJUIImageGreenArrow");
            arrowImage.SetVisible(false);

            // The reward tip, the gradient, the arrow and the enemy preview all start hidden.
            UIUtils.SetActive(tipsTran.gameObject, false);
 

            gradientBack.SetVisible(false);

            ruleBtn.AddMsgHandler(OnRuleBtnClick);
            exchangeBtn.AddMsgHandler(OnExchangeBtnClick);
            resetBtn.AddMsgHandler(OnResetBtnClick);
            closeBtn.AddMsgHandler(OnCloseBtnClick);

            _imgEnemyPhoto = FindWidget<LJUIImage>("LJUIImageHeroIcon", EnemyTran);
            _labelEnemyName = FindWidget<LJUILabel>("LJUILabelName", EnemyTran);
            _processLabel = FindWidget<LJUILabel>("LJUILabelProgress", EnemyTran);
            _imgEnemySide = FindWidget<LJUIImage>("LJUIImageQualitySide", EnemyTran);
            _labelEnemyAlliance = FindWidget<LJUILabel>("LJUILabelAlliance", EnemyTran);
            _labelEnemyLevel = FindWidget<LJUILabel>("LJUILabelHerohostilityLevel", EnemyTran);
            _fightPowerLabel = FindWidget<LJUILabel>("LJUILabelEnemyPowerInfo", EnemyTran);
            _GrayBgMapBtn = FindWidget<LJUIButton>("LJUIImageGrayBgMap");
            _GrayBgMapBtn.AddMsgHandler(OnCloseGrayBgMap);

            FindEnemyHeroWidget();

            UIUtils.SetActive(EnemyTran.gameObject, false);

            // From here on, expedition data changes reach OnDataChange; Destroy removes this
            // handler.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtExpediton, OnDataChange));

            
        }

        private LJUIImage _imgEnemySide;
        //敌方信息
        private LJUILabel _labelEnemyName;
        private LJUIImage _imgEnemyPhoto;
        private LJUILabel _labelEnemyLevel;
        private LJUILabel _labelEnemyAlliance;
        private LJUILabel _fightPowerLabel;
        private LJUILabel _processLabel;

        private LJUIButton _GrayBgMapBtn;

        protected class LJEnemyHeroWrapper
        {
            /// <summary>
            /// HeroId -1 marks an empty slot; FillData sets it and Clear resets it.
            /// </summary>
            public int HeroId = -1;
            public GameObject Go;
            public LJUILabel LabelDead;
            public LJUILabel LabelLevel;
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage IconGrayBg;
            /// <summary>
            /// Five star images, shown left to right up to the hero's star count.
            /// </summary>
            public LJUIImage[] IconStar = new LJUIImage[5];
            public LJUIProgressBar BarHp;
            public LJUIProgressBar BarMp;
            public string TableName;

            /// <summary>
            /// Shows one enemy hero slot. Health at or below zero counts as dead: the dead label
            /// and gray background show and both bars read 0. Otherwise the bars take the given
            /// fractions, for example 0.5 health and 0.25 energy. The optional widgets are
            /// null-checked; the two bars are not.
            /// </summary>
            public void FillData(LJUIPanel panel, int heroId, int heroIconId, int heroQuality, int heroLevel, int starCount, 
                float hpPercent, float mpPercent)
            {
                this.HeroId = heroId;
                UIUtils.SetActive(this.Go, true);

                if(this.LabelLevel != null)
                    this.LabelLevel.SetText(heroLevel.ToString());
                if (hpPercent <= 0f)
                {
                    if (this.LabelDead != null)
                        this.LabelDead.Visible = true;
                    if (this.IconGrayBg != null)
                        this.IconGrayBg.Visible = true;
                }
                else
                {
                    if (this.LabelDead != null)
                        this.LabelDead.Visible = false;
                    if (this.IconGrayBg != null)
                        this.IconGrayBg.Visible = false;
                }
                if(this.IconPhoto != null)
                    this.IconPhoto.SetIcon(heroIconId);
                if(this.IconQuality != null)
                    this.IconQuality.SetSpriteByName("UINewIconHeroQuality"+heroQuality);
                for(int i = 0; i < 5; i++)
                {
                    LJUIImage spr = this.IconStar[i];
                    if(spr != null)
                    {
                        if(i < starCount)
                            spr.SetVisible(true);
                        else
                            spr.SetVisible(false);
                    }
                }
                // Star visibility has just changed, so the star table named for this slot is reset
                // afterwards.
                panel.ResetNGUITable(this.TableName);

                if(hpPercent <= 0)
                {
                    this.BarHp.SetValue(0);
                    this.BarMp.SetValue(0);    }
                else
                {
                    this.BarHp.SetValue(hpPercent);
                    this.BarMp.SetValue(mpPercent);
                }
            }

            /// <summary>
            /// Marks the slot empty and hides its root object; FindEnemyHeroWidget starts every
            /// slot this way.
            /// </summary>
            public void Clear()
            {
                this.HeroId = -1;
                UIUtils.SetActive(this.Go, false);
            }

            /// <summary>
            /// Drops the widget references and destroys the photo, quality, gray background and
            /// star images. It is called from the panel's Destroy.
            /// </summary>
            public void Release()
            {
                this.Go = null;
                this.LabelDead = null;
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
                if (this.IconGrayBg != null)
                {
                    this.IconGrayBg.Destroy();

                    this.IconGrayBg = null;
                }
                if (this.IconStar != null)
                {
                    for (int i = 0; i < this.IconStar.Length; i++)
                    {
                        this.IconStar[i].Destroy();
                        this.IconStar[i] = null;
                    }
                    this.IconStar = null;
                }
               this.BarHp = null;
               this.BarMp = null;
            }
        }

        /// <summary>
        /// Five hero slots for the enemy preview, filled in order by FillEnemyHeroWrapper.
        /// </summary>
        private List<LJEnemyHeroWrapper> _enemyHeroWrapperList = new List<LJEnemyHeroWrapper>();
        /// <summary>
        /// Builds one wrapper for each hero slot LJUIHero1 to LJUIHero5 and looks up its widgets
        /// under that slot's root.
        /// </summary>
        private void FindEnemyHeroWidget()
        {
            for (int i = 1; i <= 5; i++)
            {
                LJEnemyHeroWrapper wrapper = new LJEnemyHeroWrapper();

                wrapper.Go = FindChild("LJUIHero" + i, cachedTransform).gameObject;
                wrapper.LabelDead = FindWidget<LJUILabel>("LJUILabelDie" + i, wrapper.Go.transform, false);
                wrapper.LabelLevel = FindWidget<LJUILabel>("LJUILabelLevelInfo" + i, wrapper.Go.transform, false);
                wrapper.IconPhoto = this.FindWidget<LJUIImage>("LJUIImageEnemyHeroIcon" + i, wrapper.Go.transform, false);
                wrapper.IconQuality = this.FindWidget<LJUIImage>("LJUIImageQualityGray" + i, wrapper.Go.transform, false);
       
                wrapper.IconGrayBg = this.FindWidget<LJUIImage>("LJUIImageGrayBg" + i, wrapper.Go.transform, false);
                wrapper.BarHp = this.FindWidget<LJUIProgressBar>("LJUIProgressHp" + i, wrapper.Go.transform, false);
                wrapper.BarMp = this.FindWidget<LJUIProgressBar>("LJUIProgressPower" + i, wrapper.Go.transform, false);

                for (int j = 1; j <= 5; j++)
                {
                    // Star names put the star number first and the slot number last, so star 2 of
                    // slot 3 is "2LJUIImageStar3". They are searched from the panel root, not from
                    // the slot.
                    string strStar = j+"LJUIImageStar" + i;
                    wrapper.IconStar[j-1] = FindWidget<LJUIImage>(strStar);
                }
                wrapper.TableName = "LJUIStar" + i;
                wrapper.Clear();
                _enemyHeroWrapperList.Add(wrapper);
            }
        }

        /// <summary>
        /// Opens the preview of the enemy at the 1-based stage index. It needs the server's enemy
        /// infos, keyed by the stage number as a string. With no infos nothing is shown; with infos
        /// but no entry for this stage, the preview opens with its earlier contents. The portrait
        /// comes from the data's EnemyIconIds at index - 1.
        /// </summary>
        private void FillEnemyHeroWrapper(int index)
        {
            if (LJUIDataExpedition.Instance.EnemyCharInfos == null)
                return;
            UIUtils.SetActive(EnemyTran.gameObject, true);
            LJParsePlayer enemyJson = null;
            if (LJUIDataExpedition.Instance.EnemyCharInfos.ContainsKey(index.ToString()))
            {
                enemyJson = LJParsePlayerTools.ParsePlayer(LJUIDataExpedition.Instance.EnemyCharInfos[index.ToString()]);
                string enemyName = enemyJson.Player.CharName;
                string enemyAlance = enemyJson.Player.Alliance;
                int level = enemyJson.Player.Level;
                int enemyIconId = _dataExpedition.Edt.EnemyIconIds[index - 1];
                // Any nonzero VIP rank counts as VIP and shows the side image.
                bool isVip = (enemyJson.Player.VipRank == 0) ? false : true;
                _imgEnemyPhoto.SetIcon(enemyIconId);
                _labelEnemyName.SetText(enemyName);
                _processLabel.SetText((index) + "-15");//处理Name的显示，Name为"1-15"的形式
                if (isVip)
                {
                    _imgEnemySide.SetVisible(true); //vip的背景
                }
                else
                {
                    _imgEnemySide.SetVisible(false);
                }
                _labelEnemyAlliance.SetText(enemyAlance);
                _labelEnemyLevel.SetText(level.ToString());
                
                long enemyPofressValue = 0;
                Dictionary<int, LJGameLivingAbstarct> enemyLivings = LJStringConvertPlayer.Deserialize(enemyJson);
                    
                // Fills slots in hero order, so an enemy with more than five heroes would overrun
                // the five wrappers; slots left over are cleared below.
                for (int i = 0; i < enemyJson.Heroes.Count; ++i)
                {
                    LJParseHero heroJson = enemyJson.Heroes[i];
                    
                     int heroId = heroJson.Id;
                    int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                    int heroQuality = (int)(heroJson.Quality);
                    int heroLevel = heroJson.Level;
                    int starCount = (int)(heroJson.Star);

                    int hp = heroJson.CurHealth;
                    // The energy share is the enemy's initial energy over the final-skill energy;
                    // for example, 50 of 100 gives 0.5.
                    int mp = LJUIUtils.Instance.GetGameMasterTab().EnemyInitEnergy;
                    float _hp = LJParsePlayerTools.ParsePlayerToDtHero(enemyJson, i, enemyLivings).HealthTotal;
                    int _mp = BattleTool.Instance.FinalSkillEnergy;
                    
                    // Current health as a share of the hero's total health, as the data side
                    // builds the enemy's heroes; zero health gives 0, which FillData shows as dead.
                    float hpPercent = hp / (float)(_hp);
                    float mpPecent = mp / (float)(_mp);

                    _enemyHeroWrapperList[i].FillData(this, heroId, heroIconId, heroQuality, heroLevel, starCount, hpPercent, mpPecent);
                }
                // Slots beyond the hero count are emptied, so a three-hero enemy leaves slots 4
                // and 5 hidden.
                for (int i = enemyJson.Heroes.Count; i < _enemyHeroWrapperList.Count; ++i)
                {
                    _enemyHeroWrapperList[i].Clear();
                }
                _fightPowerLabel.SetText(enemyJson.Player.FighteValue.ToString());
            }
        }



        /// <summary>
        /// Closes the enemy preview and turns the box effects back on, undoing the HideEffect from
        /// when the preview opened.
        /// </summary>
        private void OnCloseGrayBgMap(object obj)
        {
            UIUtils.SetActive(EnemyTran.gameObject, false);
            ShowEffect();
        }
        /// <summary>
        /// Only the reward-claim notice is handled; any other operation in the change list is
        /// ignored.
        /// </summary>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtExpedition)
            {
                foreach (LJDtOperationParam param in changeParams)
                {
                    if (param is LJDtExpedition.OPExpeditionDrawRewardNotice)
                    {
                        //清空服务器返回的敌方信息
                        LJUIDataExpedition.Instance.EnemyCharInfos = null;
                        //刷新地图
                        refreshMap = false;
                        // refreshMap is cleared first so that the next UpdateEnemyData leaves the
                        // map where it is.
                        SendMessage(RefreshMapEvent);
                        var r = param as LJDtExpedition.OPExpeditionDrawRewardNotice;
                        // The drawn items go to the lottery data, where UpdateEnemyData checks
                        // them to decide whether to open the bag mall box panel.
                        LJUIDataLottery.Instance.MallBoxRewardItems = r.DrownItems;
                    }
                }
            }
        }

        private void OnTipsClose(object obj)
        {
            if (tipsTran != null)
            {
                UIUtils.SetActive(tipsTran.gameObject, false);
            }
        }

        /// <summary>
        /// The data must be LJUIDataExpedition, because it is cast directly once the base accepts
        /// it.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                UpdateInfo((LJUIDataExpedition)data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the map, then shows the remaining refresh count through the
        /// ExpeditionRefreshTimes string; Show hides that label until this runs.
        /// </summary>
        private void UpdateInfo(LJUIDataExpedition data)
        {
            UpdateEnemyData(data);

            leftCountLabel.SetVisible(true);
            leftCountLabel.SetText(LJUIUtils.Instance.GetString("ExpeditionRefreshTimes", 
                new string[]{data.LeftTimes.ToString()}));

            UpdateWayPoints(data.LevelIndex);

        }

        private void UpdateWayPoints(int index)
        {
            
        }

        /// <summary>
        /// Rebuilds the map from the data. Stages are revealed in groups of three: for LevelIndex
        /// 5, (5 - 1) / 3 = 1, so min = 3 and max = 5, and buttons 0 to 5 (stages 1 to 6) show.
        /// Stages already passed, with an index below LevelIndex - 1, swap their enemy icon for the
        /// one mapped in HeroIcon.
        /// </summary>
        void UpdateEnemyData(LJUIDataExpedition data)
        {
            _dataExpedition = data;
            List<int> enemyIcons = data.Edt.EnemyIconIds;
            int ind = (data.LevelIndex - 1) / 3;
            int min = ind * 3;
            int max = min + 2;
            int compleatLevel = 0;
            if (LJUIDataExpedition.Instance.EnemyCharInfos != null)
            {
                foreach (var l in LJUIDataExpedition.Instance.EnemyCharInfos)
                {
                    if (int.Parse(l.Key) > compleatLevel)
                    {
                        compleatLevel = int.Parse(l.Key);
                    }
                }
            }
            for (int i = 0; i < enemyIcons.Count; i++)
            {
                
                this.enemyIcons[i].SetIcon(enemyIcons[i]);
                if (i <= max)
                {
                    processStarsBtn[i].Visible = true;


                    this.enemyIcons[i].SetVisible(true);
                    if (i < (data.LevelIndex - 1))
                    {
                        this.enemyIcons[i].SetIcon(LJUIDataExpedition.Instance.HeroIcon[enemyIcons[i]]);
                    }
                }
                else
                {
                    processStarsBtn[i].Visible = false;
                    this.enemyIcons[i].SetVisible(false);
                }
            }

            
            // Box states are set in passes, and a later pass wins for the same box. Claimable
            // boxes glow and play Remind, passed boxes not in RewardBoxs play open, boxes past max
            // are hidden, and boxes from the current stage to max play close.
            for (int i = 0; i < RewardBoxNum; i++)
            {
                rewardBoxInfo.RewardEffect[i].SetActive(false);
            }

            for (int i = 0; i < data.RewardBoxs.Count; ++i)
            {
                // RewardBoxs holds 1-based mission ids, so each id is reduced by one to index the
                // arrays.
                rewardBoxInfo.RewardEffect[data.RewardBoxs[i] - 1].SetActive(true);
                rewardBoxInfo.RewardBoxAnimation[data.RewardBoxs[i] - 1].gameObject.SetActive(true);
                rewardBoxInfo.RewardBoxAnimation[data.RewardBoxs[i] - 1].Play("Remind");
            }

            for (int i = 0; i < data.LevelIndex - 1; i++)
            {
                if (!data.RewardBoxs.Contains(i + 1))
                {
                    rewardBoxInfo.RewardBoxAnimation[i].gameObject.SetActive(true);
                    rewardBoxInfo.RewardBoxAnimation[i].Play("open");

                }
            }

            for (int i = max+1; i < RewardBoxNum; i++)
            {
                rewardBoxInfo.RewardEffect[i].SetActive(false);
                rewardBoxInfo.RewardBoxAnimation[i].gameObject.SetActive(false);
            }
            // For LevelIndex 16 the loop starts at 15, so the RewardBoxNum bound stops it before
            // it runs.
            for (int i = data.LevelIndex - 1; i <= max && i < RewardBoxNum; i++)
            {
                rewardBoxInfo.RewardBoxAnimation[i].gameObject.SetActive(true);
                rewardBoxInfo.RewardBoxAnimation[i].Play("close");
            }

            // Scrolling uses the two outer deity images as limits: MinOffset is Deity1's left edge
            // and flagTran starts at Deity4's right edge. Each edge is the local x plus or minus
            // half the texture width.
            if (refreshMap)
            {
                var uiSpring = scrollPanelTran.GetComponent<UIScrollViewOriginal>();
                var panel = scrollPanelTran.GetComponent<UIPanel>();
                uiSpring.flagTran = new Vector3(FindChild("LJUIImageDeity4", cachedTransform).localPosition.x
                   + FindChild("LJUIImageDeity4", cachedTransform).gameObject.GetComponent<UITexture>().localSize.x / 2, 0, 0);
                uiSpring.MinOffset = new Vector3(FindChild("LJUIImageDeity1", cachedTransform).localPosition.x - FindChild("LJUIImageDeity1", cachedTransform).gameObject.GetComponent<UITexture>().localSize.x / 2, 0, 0);

                if (data.LevelIndex >= 0 && data.LevelIndex <= RewardBoxNum)
                {
                    var pos1 = new Vector3(0, 0, 0);
                    // Stages 1 to 3 keep the map at its start. Stages 4 to 11 move it by 205 minus
                    // the current button's x, so a button at x 905 gives a move of -700. Stages 12
                    // to 15 use a fixed -1528.
                    if (data.LevelIndex < 4)
                    {
                        uiSpring.MoveRelative(pos1);
                    }
                    else if (data.LevelIndex >= 4 && data.LevelIndex < 12)
                    {
                        pos1 = new Vector3(205 - processStarsBtn[data.LevelIndex - 1].cachedTransform.localPosition.x, 0, 0);
                        uiSpring.MoveRelative(pos1);
                    }
                    else
                    {
                        pos1.x = -1528;
                        uiSpring.MoveRelative(pos1);
                    }
                    Vector2 screenPos = new Vector2();
                    if (data.LevelIndex - 1 >= this.enemyIcons.Length)
                    {
                        screenPos = UICamera.currentCamera.WorldToScreenPoint(this.enemyIcons[this.enemyIcons.Length - 1].cachedTransform.position);
                    }
                    else
                    {
                        screenPos = UICamera.currentCamera.WorldToScreenPoint(this.enemyIcons[data.LevelIndex - 1].cachedTransform.position);
                    }
                    var width = UICameraAdjustor.StanderHeith * ((float)Screen.width / (float)Screen.height);
                    var currentX = screenPos.x - width / 2;
                    // max then reaches four stages further, capped at the last index. For
                    // LevelIndex 5, max 5 becomes 9 and flagTran is button 10's position. For
                    // LevelIndex 10, max 11 would give 15, so it becomes 14 and flagTran returns
                    // to Deity4's right edge.
                    max = ((max + 4) >= RewardBoxNum) ? (RewardBoxNum - 1) : (max + 4);

                    if (max == (RewardBoxNum - 1))
                    {
                        uiSpring.flagTran = new Vector3(FindChild("LJUIImageDeity4", cachedTransform).localPosition.x
                            + FindChild("LJUIImageDeity4", cachedTransform).gameObject.GetComponent<UITexture>().localSize.x / 2, 0, 0);

                    }
                    else
                    {
                        uiSpring.flagTran = processStarsBtn[max].cachedTransform.localPosition;
                    }
                }
                // The green arrow sits 70 units above the current stage's button; past the last
                // stage it is hidden.
                if (data.LevelIndex <= RewardBoxNum)
                {
                    LJUIButton pointBtn = null;
                    pointBtn = processStarsBtn[data.LevelIndex - 1];
                    Vector2 pointPos = (Vector2)(pointBtn.cachedTransform.localPosition);
                    arrowImage.SetVisible(true);
                    arrowImage.cachedTransform.localPosition = new Vector3(pointPos.x, pointPos.y + 70, 0);
                }
                else
                {
                    arrowImage.SetVisible(false);
                }

            }
            // OnBoxClick decides which boxes can be claimed from this list.
            _rewardBoxs = data.RewardBoxs;
            UICamera.currentCamera.enabled = true;
            // Only after a claim notice does it show the random-got panel, and only when the
            // notice brought items; later refreshes scroll the map again.
            if (!refreshMap)
            {
                if (LJUIDataLottery.Instance.MallBoxRewardItems.Count != 0)
                {
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBagMallBox, true, false, false, null);
                }
                refreshMap = true;
            }
        }
        /// <summary>
        /// Becoming the top panel turns the claimable-box effects back on; SwitchBack turns every
        /// effect off.
        /// </summary>
        public override void SwitchTop()
        {
            base.SwitchTop();
            ShowEffect();
        }

        public override void SwitchBack()
        {
            base.SwitchBack();
            HideEffect();
        }
        /// <summary>
        /// Re-enables only the effects of claimable boxes from the last data; before any SetData it
        /// does nothing.
        /// </summary>
        void ShowEffect()
        {
            if (_dataExpedition != null)
            {
                for (int i = 0; i < _dataExpedition.RewardBoxs.Count; ++i)
                {
                    rewardBoxInfo.RewardEffect[_dataExpedition.RewardBoxs[i] - 1].SetActive(true);
                }
            }
        }

        void HideEffect()
        {
            for (int i = 0; i < RewardBoxNum; ++i)
            {
                rewardBoxInfo.RewardEffect[i].SetActive(false);
            }
        }
        /// <summary>
        /// Stretches the gradient to the right from a cloud's parent x. The width is 2048 - (parent
        /// x - Deity1's left edge) and the height is 509. For a left edge of -1000 and a parent x
        /// of 200, the width is 2048 - 1200 = 848.
        /// </summary>
        void ProcessGradient(UICloudHolder ch)
        {
            if (gradientBack != null && leftFristImage != null)
            {
                Vector2 parentPos = ch.transform.parent.transform.localPosition;
                gradientBack.cachedTransform.localPosition = new Vector2(parentPos.x, gradientBack.cachedTransform.localPosition.y);
                float xr = leftFristImage.cachedTransform.localPosition.x - leftFristImage.GetSize().x / 2;
                float width = 2048 - (parentPos.x - xr);
                gradientBack.SetSize(new Vector2(width, 509));
                gradientBack.SetVisible(true);
            }
        }
        void OnStartFightBtnClick(object obj)
        {
            SendMessage(StartFightEvent);
        }

        void OnRuleBtnClick(object obj)
        {
            SendMessage(RuleBtnEvent);
        }
        /// <summary>
        /// With no refreshes left, it shows error 1601 and stops. Otherwise it asks for
        /// confirmation through a yes/no dialog.
        /// </summary>
        void OnResetBtnClick(object obj)
        {
            if (LJUIDataExpedition.Instance.LeftTimes == 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(1601, string.Empty);
                return;
            }


            string content = LJUIUtils.Instance.GetString("ExpeditionReset");
            string okStr = LJUIUtils.Instance.GetString("Yes");
            string cancelStr = LJUIUtils.Instance.GetString("No");

            LJUIUtils.Instance.ShowUIDialogYesNo(content, okStr, cancelStr, (data) =>
            {
                // The choice is read from the shared dialog data, not from the callback argument.
                // On Ok, the reset goes to the data side and the scroll panel returns to its start
                // offset and position.
                if (LJUIDataDialog.Instance.operate == OperateType.Ok)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtExpediton, new LJDtExpedition.OPExpeditionReset()));
                    UIPanel panel = scrollPanelTran.GetComponent<UIPanel>();
                    panel.clipOffset = new Vector2(0, 0);
                    panel.transform.localPosition = new Vector3(-14, 0, 0);
                }
            });
        }
        void OnExchangeBtnClick(object obj)
        {
            SendMessage(ExchangeBtnEvent);
        }

        void OnCloseBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// The box id comes from userData (1-based). A claimable box sends a draw-reward operation
        /// with that id, and a box at or after the current stage shows its reward tip. A passed box
        /// that cannot be claimed does nothing.
        /// </summary>
        void OnBoxClick(object obj)
        {
            
            LJUIButton boxBtn = (LJUIButton) obj;
            int index = int.Parse(boxBtn.userData);
            if (_rewardBoxs != null)
            {
                if (_rewardBoxs.Contains(index))
                {
                    LJDtExpedition.OPExpeditionDrawReward opReward = new LJDtExpedition.OPExpeditionDrawReward();
                    opReward.MissionId = index;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtExpediton, opReward));
                }
                else if(index >= LJUIDataExpedition.Instance.LevelIndex)
                {
                    //处理其他情况
                    Vector2 btnPos = (Vector2)boxBtn.GetWorldPos();
                    UIUtils.SetActive(tipsTran.gameObject, true);

                    UIPanel panel = scrollPanelTran.GetComponent<UIPanel>();
                    var tipPanel = tipsTran.GetComponentInChildren<UIPanel>();
                    if (panel != null && tipPanel != null)
                    {
                        // Setting the tip's depth above the scroll panel's keeps the tip drawn
                        // over the map.
                        tipPanel.depth = panel.depth + RewardBoxNum;
                    }
                    tipsTran.position = new Vector2(btnPos.x + 0.3f, btnPos.y + 0.5f);//这个数值是Tip框的位置

                    // Rewards is indexed by stage - 1; the conquest-coin row shows only when that
                    // reward has coins.
                    ExpeditionReward r = LJUIDataExpedition.Instance.Rewards[index - 1];
                    goldLabel.SetText(r.Gold.ToString());
   
                    if (r.ECoin != 0)
                    {
                        UIUtils.SetActive(egTipsTran.gameObject, true);
                        eGoldLabel.SetText(r.ECoin.ToString());
                    }
                    else
                    {
                        UIUtils.SetActive(egTipsTran.gameObject, false);
                    }

                          var innerTranLogin =  FindChild("LJUITips", tipsTran);
            
                    // The tip is laid out again after the coin row's visibility is set.
                    UIUtils.LayoutChild(innerTranLogin.gameObject);
                }
            }

        }

        /// <summary>
        /// Handles taps on stage buttons. The stage number comes from userData, and holds do
        /// nothing.
        /// </summary>
        void OnPointClick(object obj)
        {
            //登陆怪按钮的点击方法
            LJUIButton btn = (LJUIButton)obj;
            
            if (btn.GetButtonState() == LJUIButton.OperateType.Click)
            {
                // Once LevelIndex is past the last stage, the map takes no more stage clicks.
                if (LJUIDataExpedition.Instance.LevelIndex > RewardBoxNum)
                {
                    return;
                }
                int level = int.Parse(btn.userData);
                // Clicking the current stage opens its enemy (select); a later stage previews
                // its enemy; earlier stages do nothing.
                if (LJUIDataExpedition.Instance.LevelIndex == level)
                {

                    // The main panel hides itself before the select panel opens, shown as
                    // non-modal and not closed automatically.
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExpeditionMain));
                    LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                    arg.IsModel = false;
                    arg.IsCloseAuto = false;
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIExpeditionSelect, arg));
                }
                else if (level > LJUIDataExpedition.Instance.LevelIndex)
                {
                    // Box effects stay off while the preview is open; OnCloseGrayBgMap turns them
                    // back on.
                    HideEffect();
                    FillEnemyHeroWrapper(level);
                   
                    
                }
            }
            else if (btn.GetButtonState() == LJUIButton.OperateType.Hold)
            {

            }
        }

        /// <summary>
        /// Holds each box's button, glow effect and Animation, indexed by box number - 1.
        /// </summary>
        public class RewardBoxInfo
        {
            public LJUIButton[] RewardBoxBtn;
            public GameObject[] RewardEffect;
            public Animation[] RewardBoxAnimation;

            /// <summary>
            /// Destroys the box buttons and drops all three arrays. The effect objects and
            /// animations are only dereferenced, not destroyed.
            /// </summary>
            public void Clear()
            {
                if (RewardBoxBtn != null)
                {
                    foreach (var btn in RewardBoxBtn)
                    {
                        if (btn != null)
                        {
                            btn.Destroy();
                        }
                    }
                    RewardBoxBtn = null;
                }
                if (RewardEffect != null)
                {
                    RewardEffect = null;
                }
                if (RewardBoxAnimation != null)
                {
                    RewardBoxAnimation = null;
                }
            }
        }

        /// <summary>
        /// Called from Show; it hides the refresh-count label until SetData fills it.
        /// </summary>
        void IntialUIValue()
        {
            leftCountLabel.SetVisible(false);
          
            UpdateWayPoints(0);
        }

        /// <summary>
        /// Every show requests the blurred background before the base Show runs.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            IntialUIValue();
            arg.IsShowBlurBg = true;
            return base.Show(arg);
        }

        public override void Destroy()
        {
            // While isScaleDone is false, destruction is put off: delayDestroy is set and nothing
            // is released yet.
            if (!this.isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            // Unregisters the handler added in IntialValues, so later data changes no longer reach
            // this panel.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtExpediton, OnDataChange));

            leftCountLabel = null;

            processStarsBtn = null;
            processFightImages = null;

            startBtn = null;
            ruleBtn = null;
            exchangeBtn = null;
            resetBtn = null;
            closeBtn = null;

            tipsTran = null;
            egTipsTran = null; 
            goldLabel = null;
            eGoldLabel = null;

            if (rewardBoxInfo != null)
            {
                rewardBoxInfo.Clear();
            }
            rewardBoxInfo = null;

            // Each enemy slot releases its widgets before the list is emptied and dropped.
            if (_enemyHeroWrapperList != null)
            {
                for (int i = 0; i < _enemyHeroWrapperList.Count; i++)
                {
                    _enemyHeroWrapperList[i].Release();
                    _enemyHeroWrapperList[i] = null;
                }
                _enemyHeroWrapperList.Clear();
                _enemyHeroWrapperList = null;
            }

            base.Destroy();
        }
    }
}
