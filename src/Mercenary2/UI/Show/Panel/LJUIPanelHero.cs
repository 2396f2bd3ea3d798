/*
 * Sets up the hero panel: it declares event-name constants, widget references and per-panel state,
 * then binds them in IntialValues. IntialValues looks up widgets by child name, hides elements
 * that start out invisible, and builds the six equipment slots with their star rows. It attaches
 * click handlers, selects the first tab and starts the effects through initTx. It then registers
 * OnDataChange for player data and sends five queries, all answered through OnDataQuery.
 * DoAfterRedepth runs the base redepth first and then re-applies the current tab through
 * OnLeftTabClick.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2;
using UnityEngine;
using Cymevel.Mercenary2.Character;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Character.UI;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// 英雄面板
    /// </summary>
    public partial class LJUIPanelHero : LJUIPanel
    {

        /// <summary>
        /// 技能升级事件
        /// </summary>
        public const string SkillLevelUpEvent = "SkillLevelUpEvent";

        /// <summary>
        /// 增加宝石事件
        /// </summary>
        public const string AddStoneClickEvent = "AddStoneClickEvent";
        /// <summary>
        /// 提升品阶事件
        /// </summary>
        public const string UpgradeQualityClickEvent = "UpgradeQualityClickEvent";
        /// <summary>
        /// 提升星级
        /// </summary>
        public const string UpgradeStarClickEvent = "UpgradeStarClickEvent";

        /// <summary>
        /// 左切换
        /// </summary>
        public const string LeftBtnClickEvent = "LeftBtnClickEvent";
        /// <summary>
        /// 右切换
        /// </summary>
        public const string RightBtnClickEvent = "RightBtnClickEvent";

        /// <summary>
        /// Event name for the model-view button; like the other event constants here, its value is
        /// the same text as its name.
        /// </summary>
        public const string ModelBtnClickEvent = "ModelBtnClickEvent";

        /// <summary>
        /// 装备事件
        /// </summary>
        public const string EquipBtnClickEvent = "EquipBtnClickEvent";

        /// <summary>
        /// 技能图标点击事件
        /// </summary>
        public const string SkillIconBtnClickEvent = "SkillIconBtnClickEvent";

        /// <summary>
        /// 技能点购买事件
        /// </summary>
        public const string SkillBuyBtnClickEvent = "SkillBuyBtnClickEvent";


        /// <summary>
        /// 快捷装备事件
        /// </summary>
        public const string EquipShortCutBtnClickEvent = "EquipShortCutBtnClickEvent";

        /// <summary>
        /// 增加星级进度
        /// </summary>
        public const string ImproveStarPieceBtnClickEvent = "ImproveStarPieceBtnClickEvent";

        /// <summary>
        /// 英雄心得+帮助
        /// </summary>
        public const string OnClickbtnHelp = "OnClickbtnHelp";
        public const string OnClickbtnHeroComment = "OnClickbtnHeroComment";
        public const string FeterBtnEventClick = "FeterBtnEventClick";

        private const int PROPERTY_MAX = 5;

        #region 动画 
        /// <summary>
        /// Names of the animation and particle effects used by this panel; they are matched as
        /// text, so each must be spelled exactly as the asset or object it refers to.
        /// </summary>
        public const string TXANIMATION = "UIAnimation_LJUIPanelHero_01";
        public const string ANIMATIONOBJ = "UIAnimation_01";
        public const string TXPARTICLENAME = "TX_UI_ Shengjietuowei";
        const string TX_UI_HEROUPGRADE = "Tx_Ui_HeroUpgrade";
        const string TX_UI_HEROUPGRADEE = "Tx_Ui_HeroUpgradeE";
        #endregion

        /// <summary>
        /// Which kind of switch is in progress, typed by the nested ChangeType of this partial
        /// class.
        /// </summary>
        LJUIPanelHero.ChangeType changeType;
        //显示英雄心写明等按钮
        LJUIButton HeroComment;
        LJUIButton HeroHelp;
        //临时放置图标
        LJUIImage strengthIcon;
        LJUIImage brainIcon;
        LJUIImage quickIcon;
        LJUIImage imgBrainIconSide;    // 靠近智力显示的职业图标
        LJUIImage fakeIconSide;        // 靠近等级显示的职业图标

        LJUILabel heroNameLabel;

        LJUIButton closeBtn;

        LJUIButton cantOpenExclusiveBtn;

        LJUILabel levelLabel;
        LJUILabel fightLabel;
        LJUILabel xpLabel;
        LJUIProgressBar stoneBar;

        LJUIButton addStoneBtn;
        LJUIButton upgradeQualityBtn;
        LJUIButton upgradeStarBtn;
        LJUIButton canUpgradeQualityBtn;
        LJUIButton canUpgradeStarBtn;
        LJUIButton leftBtn;
        LJUIButton rightBtn;

        /// <summary>
        /// Five quality-star images, filled in reverse order by IntialValues so that stars[0] is
        /// LJUIImageQStar5 and stars[4] is LJUIImageQStar1.
        /// </summary>
        LJUIImage[] stars = new LJUIImage[5];

        /// <summary>
        /// Six equipment slots; array index i binds to widgets whose names end in i + 1.
        /// </summary>
        UIEquipItem[] equips = new UIEquipItem[6];

        /// <summary>
        /// Four skill entries; IntialValues does not fill them.
        /// </summary>
        UISkillItem[] skills = new UISkillItem[4];

        LJUIPanel attPanel;
        LJUIPanel skillPanel;
        LJUIPanel constellationPanel;
        LJUIPanel exclusivePanel;
        LJUIPanel gravePanel;
        LJUIPanel promotionPanel;
        LJUITab leftTab;

        LJUIButton modelBtn;
        LJUIScrollist attScrollList;
        LJUICharacter currentModelEntity;
        LJUILabel descLabel;

        /// <summary>
        /// Character models stored under an int key so they can be reused.
        /// </summary>
        Dictionary<int, LJUICharacter> modelsCache = new Dictionary<int, LJUICharacter>();

        LJUILabel heroLocationLabel;


        LJBhvModelController modelController;

        LJUIButton skillBuyBtn;
        LJUILabel labelSkillPointInfo;

        LJUIButton shortCutBtn;

        LJUISound addSkillSound;

        LJUILabel labelSkillPointInfo2;

        /// <summary>
        /// 灾厄
        /// </summary>
        LJUIImage disasterImage;
        /// <summary>
        /// 守卫
        /// </summary>
        LJUIImage guardImage;
        LJUIButton heroDanceBtn;
        ExclusiveEquipBaseInfo exclusiveEquip = new ExclusiveEquipBaseInfo();

        LJUILabel labelUpgradeQualityLevel;
        UIStarDotInfo[] starDots = new UIStarDotInfo[10];
        LJUILabel labelHeroStarDot;
        LJUILabel labelHeroStarProperty;
        LJUILabel labelHeroStarProperty2;
        LJUILabel labelHeroFragmentCount;
        LJUIImage imgHeroIcon;
        LJUIButton improveStarPieceBtn;
        LJUIButton improveStarPieceGrayBtn;
        LJUIButton panelUpgradeStar;
        LJUILabel labelLevelStar;
        LJUILabel labelPromote1;
        LJUILabel labelPromote2;
        GameObject objConsume;
        /// <summary>
        /// Starts at -1 before any skill timer id is assigned; equipTimer follows the same
        /// convention.
        /// </summary>
        int skillTimer = -1;
        List<string> skillHints = new List<string>();
        List<GameObject> goSkillHints = new List<GameObject>();
        int equipTimer = -1;
        List<EquipHintsInfo> equipHints = new List<EquipHintsInfo>();
        List<GameObject> goEquipHints = new List<GameObject>();
        List<GameObject> goStarPieceHints = new List<GameObject>();
        GameObject goEquipHint;
        GameObject goStarPieceHint;
        /// <summary>
        /// Public default of 0.4 for how long hints are shown.
        /// </summary>
        public float hintShowTime = 0.4f;

        LJUILabel labelStarPeak;

        /// <summary>
        /// Public map from an int key to a saved Vector3 position.
        /// </summary>
        public Dictionary<int, Vector3> oldPositions = new Dictionary<int, Vector3>();

        private Transform equipEffect;

        private Transform propertyLineParent;
        private Transform trsLine;
        //UINewIconHeroName
        private LJUIImage heroNameBg;
        private Transform objProperty;
        private LJUILabel labelPrompt;

        //激活职业标志
        private LJUILabel labelEngraveName;
        ExclusiveEquipInfo exclusiveEquipInfo;
        ExclusiveEquipInfo UpgradeEquipInfo;
        /// <summary>
        /// Both flags start false.
        /// </summary>
        bool InitEngaraveValues = false;
        bool InitUpgradeValues = false;

        GameObject UpgradeMax;

        GameObject TargetHeadPortraitPromotion;

        //升品TX
        Transform tx_ui_heroUpGrade;
        Transform tx_ui_heroUpGradeE;
        Transform modelCamera;
        int curModelHeroId = 0;

        //定时器相关
        private Dictionary<int, TweenAlpha> tweenAlphaMap = new Dictionary<int, TweenAlpha>();
        /// <summary>
        /// All timer ids in this group start at -1 before any timer is assigned.
        /// </summary>
        int timerId = -1;
        public int timeId_tx = -1;
        bool isTop = true;
        /// <summary>
        /// Length of the upgrade animation; the particle length below is shorter, at 1.2 against
        /// 1.8.
        /// </summary>
        float upGradeAnimationLength = 1.8f;//升级动画长度
        float upGradeParticleLength = 1.2f;//升级时效果粒子展示长度
        int timeId_EngraveEffect = -1;
        int timeId_UpgradeEffect = -1;
        bool skillTimerStart = false;
        bool equipTimerStart = false;
        LJUIDataHero heroData;
        Dictionary<byte, List<float>> starValue;
        LJUILabel skillPointLabel;
        LJUIImage imageTx3d;
        int image3OldDepth;
        int equipDepth;
        int starPiece;

        int nHeroQuality;
        LJDtHero hero;

        LJDtPlayerMe _playerMe;
        LJDtEquipCfg _equipCfg;
        LJDtPNumberSettingCfg _numCfg;
        LJDtPItemCfg _itemCfg;
        LJDtFunctionOpenCfg _funCfg;
        public List<SkillHintBox> SkillHintlist = new List<SkillHintBox>();
        GameObject EngraveEffect;//进阶特效
        GameObject UpgradeEffect;//升级特效
        LJUIImage UpStarRed;
        Transform StarBtnTx;//升星按钮特效
        Transform ButtonEvolveOpenEffect;//升阶按钮特效

        bool TxShowing = false;
        GameObject skill_obj;
        GameObject attr_obj;
        GameObject constel_obj;
        GameObject exclusive_obj;
        GameObject cur_show_obj;

        LJUIButton fetterBtn;

        //记录从王城冲击回来的ActivityID
        public long FromActivityID;

        Dictionary<SkillTypeEnum, HeroSkill> hero_skills;

        /// <summary>
        /// Passes the panel id straight to LJUIPanel; all widget binding happens later in
        /// IntialValues.
        /// </summary>
        public LJUIPanelHero(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Binds every widget before any handler is attached or any data query is sent. A query
        /// reply can therefore only reach fields that have already been assigned.
        /// </summary>
        public override void IntialValues()
        {
            HeroComment = FindWidget_Quick<LJUIButton>("LJUIButtonAppraise");
            HeroHelp = FindWidget_Quick<LJUIButton>("LJUIButtonHelp");
            strengthIcon = FindWidget_Quick<LJUIImage>("LJUIImageStrength");
            // The three attribute icons start hidden.
            strengthIcon.SetVisible(false);
            brainIcon = FindWidget_Quick<LJUIImage>("LJUIImageBrains");
            brainIcon.SetVisible(false);
            quickIcon = FindWidget_Quick<LJUIImage>("LJUIImageQuick");
            quickIcon.SetVisible(false);
            heroNameLabel = FindWidget_Quick<LJUILabel>("LJUILabelHeroName");
            heroNameBg = FindWidget_Quick<LJUIImage>("UINewIconHeroName");
            imgBrainIconSide = FindWidget_Quick<LJUIImage>("LJUIImageHeroFrame");
            fakeIconSide = FindWidget_Quick<LJUIImage>("LJUIImageHeroFrameLevel");
            goEquipHint = FindChild_Quick("LJUILabelEquipHint").gameObject;

            // Looked up with FindWidget rather than FindWidget_Quick; the fetter handler is
            // attached right away, before the star widgets are bound.
            fetterBtn = FindWidget<LJUIButton>("LJUIButtonHeroFetter");
            fetterBtn.AddMsgHandler(OnClickFetter);

            // The index runs forward while the name suffix runs backward. For i = 0 the name is
            // "LJUIImageQStar5"; for i = 4 it is "LJUIImageQStar1". Each star is hidden until data
            // is shown.
            for (int i = 0; i < 5; i++)
            {
                stars[i] = FindWidget_Quick<LJUIImage>("LJUIImageQStar" + (5 - i));
                stars[i].Visible = false;
            }
            closeBtn = FindWidget_Quick<LJUIButton>("LJUIButtonClose");

            cantOpenExclusiveBtn = FindWidget_Quick<LJUIButton>("LJUIButtonEngraveOpen");
            levelLabel = FindWidget_Quick<LJUILabel>("LJUILabelHeroLevelInfo");
            fightLabel = FindWidget_Quick<LJUILabel>("LJUILabelHeroPowerInfo");
            xpLabel = FindWidget_Quick<LJUILabel>("LJUILabelHeroExpInfo");
            stoneBar = FindWidget_Quick<LJUIProgressBar>("LJUIProgressHeroStone");
            upgradeQualityBtn = FindWidget_Quick<LJUIButton>("LJUIButtonEvolve");
            upgradeStarBtn = FindWidget_Quick<LJUIButton>("LJUIButtonAddStar");
            canUpgradeQualityBtn = FindWidget_Quick<LJUIButton>("LJUIButtonEvolveOpen");
            // Of the widget lookups here, only this effect is checked for null before use; it is
            // switched off when found.
            ButtonEvolveOpenEffect = FindChild("TX_Xuankuanglong1");
            if (ButtonEvolveOpenEffect != null)
            {
                ButtonEvolveOpenEffect.gameObject.SetActive(false);
            }
            canUpgradeStarBtn = FindWidget_Quick<LJUIButton>("LJUIButtonAddStarOpen");
            leftBtn = FindWidget_Quick<LJUIButton>("LJUIButtonLeft");
            rightBtn = FindWidget_Quick<LJUIButton>("LJUIButtonRight");
            gravePanel = FindWidget_Quick<LJUIPanel>("LJUIEngarave");
            promotionPanel = FindWidget_Quick<LJUIPanel>("LJUIHeroPromotion");

            leftTab = FindWidget_Quick<LJUITab>("LJUITabGroup");

            modelBtn = FindWidget_Quick<LJUIButton>("LJUIButtonLookup");
            modelController = FindChild_Quick("ModelScene").GetComponent<LJBhvModelController>();
            shortCutBtn = FindWidget_Quick<LJUIButton>("LJUIButtonShortcut");
            addSkillSound = FindWidget_Quick<LJUISound>("LJUISkillUp");
            labelUpgradeQualityLevel = FindWidget_Quick<LJUILabel>("LJUILabelLevelUp");
            disasterImage = FindWidget_Quick<LJUIImage>("LJUIImageDisaster");
            guardImage = FindWidget_Quick<LJUIImage>("LJUIImageGuard");
            heroDanceBtn = FindWidget_Quick<LJUIButton>("LJUIButtonDance");
            // The upgrade-star panel is bound as a button, so clicking anywhere on it calls
            // OnCloseUpgradeStarBtnClick.
            panelUpgradeStar = FindWidget_Quick<LJUIButton>("LJUIPanelUpgradeStar");
            panelUpgradeStar.AddMsgHandler(OnCloseUpgradeStarBtnClick);
            labelLevelStar = FindWidget_Quick<LJUILabel>("LJUILabelLevelStar");
            labelPromote1 = FindWidget_Quick<LJUILabel>("LJUILabelPromote1");
            labelPromote2 = FindWidget_Quick<LJUILabel>("LJUILabelPromote2");
            equipEffect = FindChild_Quick("zhuangbei");
            objProperty = FindChild_Quick("LJUIProperty");
            labelPrompt = FindWidget_Quick<LJUILabel>("LJUILabelPrompt");
            UpStarRed = FindWidget<LJUIImage>("LJUIImageRedDot");

            // Hidden at start: the upgrade-star panel, the second promote label and the equipment
            // effect object.
            panelUpgradeStar.Visible = false;
            labelPromote2.Visible = false;
            UIUtils.SetActive(equipEffect.gameObject, false);


            // For i = 0, index is 1, so the widgets used are "LJUIImageSkillAdd1",
            // "LJUIButtonEquip1" and "LJUILabelEquip1".
            for (int i = 0; i < 6; i++)
            {
                int index = i + 1;
                equips[i] = new UIEquipItem();
                equips[i].addImage = FindWidget_Quick<LJUIImage>("LJUIImageSkillAdd" + index);
                equips[i].equipBtn = FindWidget_Quick<LJUIButton>("LJUIButtonEquip" + index);
                equips[i].euipLabel = FindWidget_Quick<LJUILabel>("LJUILabelEquip" + index);

                // Each slot gets its own full, half and empty star arrays of five.
                equips[i].stars = new LJUIImage[5];
                equips[i].halfStars = new LJUIImage[5];
                equips[i].emptyStars = new LJUIImage[5];
                // The bound is the panel's stars array (5), which matches the three per-slot
                // arrays of 5; the sizes must stay equal or indexing breaks. Names join the slot
                // number and star number, so slot 1 star 1 gives "LJUIImageStar11" and slot 6 star
                // 5 gives "LJUIImageStar65".
                for (int j = 0; j < stars.Length; j++)
                {
                    equips[i].stars[j] = FindWidget_Quick<LJUIImage>("LJUIImageStar" + (i + 1) + (j + 1));
                    equips[i].halfStars[j] = FindWidget_Quick<LJUIImage>("LJUIImageHalfStars" + (i + 1) + (j + 1));
                    equips[i].emptyStars[j] = FindWidget_Quick<LJUIImage>("LJUIImageLittleStars" + (i + 1) + (j + 1));
                }
                // Runs only after all three star arrays of the slot are filled.
                equips[i].HideAllStar();

                equips[i].iconImage = FindWidget_Quick<LJUIImage>("LJUIImageEquipIcon" + index);
                equips[i].addLabel = FindWidget_Quick<LJUILabel>("LJUILabelEquipAdd" + index);
                equips[i].sideImage = FindWidget_Quick<LJUIImage>("LJUIImageSide" + index);

                // All six buttons share OnEquipBtnClick; the 1-based slot number, stored as a
                // string in userData, is the only per-slot value attached to each button.
                equips[i].equipBtn.AddMsgHandler(OnEquipBtnClick);
                equips[i].equipBtn.userData = index.ToString();
            }

            // The engrave and promotion effects are fetched without a null check and start
            // inactive.
            EngraveEffect = FindChild("LJUIEngraveTx").gameObject;
            EngraveEffect.SetActive(false);
            UpgradeEffect = FindChild("LJUIPromotionTx").gameObject;
            UpgradeEffect.SetActive(false);

            // The handler is attached before SelectTab(0), so if selecting a tab raises the tab
            // message, OnLeftTabClick receives it.
            leftTab.AddMsgHandler(OnLeftTabClick);

            leftTab.SelectTab(0);

            closeBtn.AddMsgHandler(OnCloseBtnClick);
            HeroHelp.AddMsgHandler(OnClickHelp);
            HeroComment.AddMsgHandler(HeroCommentEvent);
            cantOpenExclusiveBtn.AddMsgHandler(OnCantOpenExclusive);
            leftBtn.AddMsgHandler(OnLeftBtnClick);
            rightBtn.AddMsgHandler(OnRightBtnClick);

            //品级
            canUpgradeQualityBtn.AddMsgHandler(OnUpgradeQualityBtnClick);
            upgradeQualityBtn.AddMsgHandler(OnUpgradeQualityBtnClick);
            //星级
            canUpgradeStarBtn.AddMsgHandler(OnUpgradeStarBtnClick);
            upgradeStarBtn.AddMsgHandler(OnUpgradeStarBtnClick);

            modelBtn.AddMsgHandler(OnModelBtnClick);

            shortCutBtn.AddMsgHandler(OnShortCutBtnClick);

            heroDanceBtn.AddMsgHandler(OnHeroDanceBtnClick);

            // isTop is reset to true before initTx runs.
            isTop = true;
            initTx();
            //初始化显隐可见性;
            gravePanel.Visible = false;
            promotionPanel.Visible = false;

            // Registers for player-data changes before querying player data, so a change arriving
            // after the query is still delivered to OnDataChange.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            // The player query uses QPBase, while the four config queries below use QPAll. All
            // five replies go to the same OnDataQuery callback.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgNumber, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnDataQuery, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgFunctionOpen, OnDataQuery, new LJData.QPAll()));
        }
        /// <summary>
        /// Calls the base redepth first, then re-applies the current tab by passing leftTab to
        /// OnLeftTabClick, the same handler used for tab clicks.
        /// </summary>
        public override void DoAfterRedepth()
        {
            base.DoAfterRedepth();

            OnLeftTabClick(leftTab);
        }
    }
}
