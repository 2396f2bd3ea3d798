/*
 * Runs the game's main screen panel: the top currency bar, the slide-out right menu with its
 * shortcut buttons, and the small notice dots on menu items. IntialValues looks up every widget
 * and wires click handlers, and Show then sets panel depth, resets the coin bar, queries the
 * player record and may schedule the menu to open. Later updates arrive through SetData, which
 * picks a branch by the runtime type of the data object. Menu item clicks go through
 * RightMenuClose, which forwards a named event with SendMessage and hides the dark backdrop. Menu
 * state lives in the IsMenuOpen property and is mirrored into shared singleton data objects that
 * other code reads and writes.
 */
using UnityEngine;
using System;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;

using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Logic;
using Cymevel.Mercenary2.Logic.Map;


using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.Logic.Guide;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// FindWidget, FindChild, SetTimer, SendMessage, SetModel and similar helpers are not declared
    /// here, so they come from the LJUIPanel base chain.
    /// </summary>
    public class LJUIPanelMain : LJUIPanel
    {
		/// <summary>
		/// Only forwards the panel id; no widget exists yet, and all lookup and wiring waits for
		/// IntialValues.
		/// </summary>
		public LJUIPanelMain(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Event names handed to SendMessage; each value equals its constant name, so listeners
        /// match on this text and a changed value stops them from receiving the click.
        /// </summary>
        public const string HeadBtnClickEvent = "HeadBtnClickEvent";
        public const string HeroBtnClickEvent = "HeroBtnClickEvent";
        public const string SignBtnClickEvent = "SignBtnClickEvent";
        public const string BuyBtnClickEvent = "BuyBtnClickEvent";
        public const string MailBtnClickEvent = "MailBtnClickEvent";
        public const string BagBtnClickEvent = "BagBtnClickEvent";

        public const string MainTaskClickEvent = "MainTaskClickEvent";
        public const string DailyTaskClickEvent = "DailyTaskClickEvent";
        public const string BuyGoldBtnClickEvent = "BuyGoldBtnClickEvent";
        public const string BuyEnergyBtnClickEvent = "BuyEnergyBtnClickEvent";
        public const string BookBtnClickEvent = "BookBtnClickEvent";
        public const string JewelBtnClickEvent = "JewelBtnClickEvent";
        public const string PhysicalTipsBtnClickEvent = "PhysicalTipsBtnClickEvent";
        /// <summary>
        /// Sent by OnWeakContributionTipBtn, while ContributionBtnClickEvent is sent by
        /// OnContributionTipBtn.
        /// </summary>
        public const string weakContributionBtnClickEvent = "weakContributionBtnClickEvent";

        public const string ContributionBtnClickEvent = "ContributionBtnClickEvent";

        /// <summary>
        /// Toggle widget whose visual state is kept in step with isMenuOpen by the IsMenuOpen
        /// setter.
        /// </summary>
        private LJUIToggleButton menuBtn;
        /// <summary>
        /// Backing field for IsMenuOpen; it is written only inside that setter, so the toggle,
        /// animation and guide notification cannot drift from it.
        /// </summary>
        private bool isMenuOpen = false;
        private LJUIButton heroBtn;
        private LJUILabel diamondLabel;
        private LJUILabel glodLabel;
        private LJUILabel strenLabel;
        private LJUILabel arenaLabel;
        private LJUILabel expeditionLabel;
        private LJUIButton bagBtn;
        private LJUIButton mainTaskBtn;
        private LJUIButton dailyTaskBtn;
        private LJUIButton buyGoldBtn;
        private LJUIButton buyEnergyBtn;
        private LJUIButton bookBtn;
        private LJUIButton jewelBtn;
        private LJUIButton physicalTipsBtn;
        private LJUISound addPhysicalSound;//聚宝
        private LJUIImage heroNoticeImage;//英雄界面小圆点
        private LJUIImage dailyTaskNoticeImage;//日常任务小圆点
        private LJUIImage mainTaskNoticeImage;//主线任务小圆点
        private LJUIImage mainNoticeImage;//root小圆点


        /// <summary>
        /// Id of the pending delayed-open timer, or -1 when none is scheduled; Show sets it and
        /// DelayPlayOpen cancels it and resets it to -1.
        /// </summary>
        private int appTimer = -1;
        /// <summary>
        /// Created lazily the first time the menu opens with a full backdrop, then reused on every
        /// later opening.
        /// </summary>
        private Texture2D backTexture;//右侧菜单关闭现实的大块背景
        /// <summary>
        /// While true, OnUpdate keeps checking whether to auto-hide the top menu; HideTopMenu and
        /// the MoneyState.None branch of SetData clear it, and ShowTopMenu sets it again.
        /// </summary>
        private bool topMenuShow = true;
        /// <summary>
        /// Seconds that must pass after LJBhvMapFullBack's state time before OnUpdate may hide the
        /// top menu.
        /// </summary>
        private float delayTime = 3f;
        /// <summary>
        /// Taken from server time when the panel object is built and refreshed at the start of
        /// every OnUpdate.
        /// </summary>
        private DateTime nowTime = LJTime.ServerTime;

        private LJUILabel contributionLabel;//主界面联盟贡献  debug说法是：联盟战功
        private LJUILabel weakContributionLabel;//主界面联盟贡献 debug说法是：联盟战功

        /// <summary>
        /// Seven coin groups in the top bar; Show turns on the first three, and SetData picks which
        /// ones are visible for each MoneyState.
        /// </summary>
        private GameObject goCoin1;
        private GameObject goCoin2;
        private GameObject goCoin3;
        private GameObject goCoin4;
        private GameObject goCoin5;
        private GameObject goCoin6;
        private GameObject goCoin7;

        /// <summary>
        /// Its world position is where the stamina tip and the personal contribution tip are
        /// anchored.
        /// </summary>
        private Transform trsPhysicalImg;


        //以下是新版主界面改动
        private LJDtPlayerMe playerMe;
        /// <summary>
        /// Animation component on LJUIMainAnimation, played directly by ShowTopMenu.
        /// </summary>
        private Animation ani;
        /// <summary>
        /// Length in seconds of the UIAnimation_Main_Open clip, read once in IntialValues.
        /// </summary>
        private float AniLenth;
        private Transform rightMenuTran;//菜单UI节点
        private LJUIImage rightMenuBack;//菜单开出时的大区域背景板
        private Transform rightTran;//菜单UI节点
        private Transform topMenuTran;//头部菜单节点
        /// <summary>
        /// Stays -1 until a close request arrives through SetData, which stores the
        /// OpenTriggerPanelId of that request here.
        /// </summary>
        private int lastClosePanelId = -1;
        

        private LJUIButton contributionBtn;//主界面联盟贡献按钮
        private LJUIButton weakContributionBtn;//联盟贡献文本提示按钮
        /// <summary>
        /// Set by CheckBookBtnSprite to the gray or lit sprite name, and reapplied by OnUpdate
        /// while the right menu animation plays.
        /// </summary>
        string bookBtnSpriteName;//手册按钮的灰图或亮图


        /// <summary>
        /// Setting this property drives the whole open/close sequence: toggle visual, shared flag,
        /// slide animation and guide notification. Assignments are dropped while the guide holds
        /// the menu, so callers must read the property again afterwards instead of assuming their
        /// value took effect.
        /// </summary>
        private bool IsMenuOpen
        {
            get { return isMenuOpen; }
            set
            {
                // While the guide has control of the right menu, every assignment is ignored and
                // the menu keeps its current state.
                if (LJUIDataUIMain.Instance.IsGuideControlRightMenu)
                {
                    return;
                }

                // Repeating the current value does nothing, so the slide animation is never
                // replayed for an unchanged state.
                if (isMenuOpen != value)
                {
                    isMenuOpen = value;

                    // The getter already returns the new value here, so the toggle shows the state
                    // just set.
                    menuBtn.SetToggleState(IsMenuOpen);

                    // Published so other code can see whether the main menu is open without
                    // holding this panel.
                    LJUIDataUIMain.Instance.IsCurMenuOpen = isMenuOpen;

                    if (isMenuOpen)//右侧菜单出
                    {
                        PlayAnimation("LJUIMain2", "LJUIMain2_Open");
                    }
                    else//右侧菜单回
                    {
                        PlayAnimation("LJUIMain2", "LJUIMain2_Close");
                    }

                    // Reports the new state to the guide system after the slide animation has been
                    // started.
                    LJGuideEventManager.GetSingleton.OnClickUI(isMenuOpen);
                }


            }
        }

        /// <summary>
        /// Must run before Show, SetData or any click handler, because they all dereference the
        /// fields assigned here without null checks.
        /// </summary>
        public override void IntialValues()
        {
            menuBtn = FindWidget<LJUIToggleButton>("LJUIButtonMainControl");

            heroBtn = FindWidget<LJUIButton>("LJUIButtonHero");
            diamondLabel = FindWidget<LJUILabel>("LJUILabelJewel");
            glodLabel = FindWidget<LJUILabel>("LJUILabelGold");
            strenLabel = FindWidget<LJUILabel>("LJUILabelEnergy");
            arenaLabel = FindWidget<LJUILabel>("LJUILabelArena");
            weakContributionLabel = FindWidget<LJUILabel>("LJUILabelGoldFaction");
            contributionLabel = FindWidget<LJUILabel>("LJUILabelJewelFaction");
            expeditionLabel = FindWidget<LJUILabel>("LJUILabelExpedition");
            mainNoticeImage = FindWidget<LJUIImage>("LJUIImageNotice0");
            bagBtn = FindWidget<LJUIButton>("LJUIButtonBag");
            mainTaskBtn = FindWidget<LJUIButton>("LJUIButtonTask");
            dailyTaskBtn = FindWidget<LJUIButton>("LJUIButtonDaily");
            buyGoldBtn = FindWidget<LJUIButton>("LJUIButtonGold");
            buyEnergyBtn = FindWidget<LJUIButton>("LJUIButtonEnergy");
            bookBtn = FindWidget<LJUIButton>("LJUIButton5");
            jewelBtn = FindWidget<LJUIButton>("LJUIButtonJewel");

            physicalTipsBtn = FindWidget<LJUIButton>("LJUIButtonCoin3");
            addPhysicalSound = FindWidget<LJUISound>("LJUISound");

            trsPhysicalImg = FindChild("LJUIImageCoimBg3");

            rightMenuBack = FindWidget<LJUIImage>("RightBack");
            // The backdrop stays hidden until the menu is opened while a full backdrop is wanted.
            rightMenuBack.SetVisible(false);
            ani = FindChild("LJUIMainAnimation").GetComponent<Animation>();
            // Reads the clip by name; if UIAnimation_Main_Open is missing from the component, this
            // line fails.
            AniLenth = ani["UIAnimation_Main_Open"].length;

            rightMenuTran = FindChild("LJUIRight");
            rightTran = FindChild("LJUIMain2");
            topMenuTran = FindChild("LJUIMain1");

            contributionBtn = FindWidget<LJUIButton>("LJUIButtonCoinFaction2", cachedTransform);
            weakContributionBtn = FindWidget<LJUIButton>("LJUIButtonCoinFaction1", cachedTransform);

            // These keys are copied into LJUIDataPhysicalTip.showAllianceTipKey by the two
            // contribution handlers when the buttons are clicked.
            contributionBtn.userData = "FactionDevote";
            weakContributionBtn.userData = "PersonalDevote";
            contributionBtn.AddMsgHandler(OnContributionTipBtn);
            weakContributionBtn.AddMsgHandler(OnWeakContributionTipBtn);

            menuBtn.AddMsgHandler(OnMenuBtnClick);
            heroBtn.AddMsgHandler(OnOpenHero);
            bagBtn.AddMsgHandler(OnBagBtnClick);
            mainTaskBtn.AddMsgHandler(OnMainTaskBtnClick);
            dailyTaskBtn.AddMsgHandler(OnDailyTaskBtnClick);
            buyGoldBtn.AddMsgHandler(OnBuyGoldBtnClick);
            buyEnergyBtn.AddMsgHandler(OnBuyEnergyBtnClick);
            bookBtn.AddMsgHandler(OnBookBtnClick);
            jewelBtn.AddMsgHandler(OnJewelClick);
            physicalTipsBtn.AddMsgHandler(OnPhysicalTipsBtnClick);

            goCoin1 = FindChild("LJUITopCoin1").gameObject;
            goCoin2 = FindChild("LJUITopCoin2").gameObject;
            goCoin3 = FindChild("LJUITopCoin3").gameObject;
            goCoin4 = FindChild("LJUITopCoin4").gameObject;
            goCoin5 = FindChild("LJUITopCoin5").gameObject;
            goCoin6 = FindChild("LJUITopCoin6").gameObject;
            goCoin7 = FindChild("LJUITopCoin7").gameObject;
			// Snaps the right menu to its closed pose so the screen starts in the same collapsed
			// state that isMenuOpen false describes.
			PlayAnimation("LJUIMain2", "LJUIMain2_Close_Only");

            // All four notice dots start hidden; UpdateNoticeIcons and CheckMainNotice reveal them
            // later from LJUIDataMain's notice states.
            heroNoticeImage = FindWidget<LJUIImage>("LJUIImageNotice1");
            dailyTaskNoticeImage = FindWidget<LJUIImage>("LJUIImageNotice4");
            mainTaskNoticeImage = FindWidget<LJUIImage>("LJUIImageNotice3");
            heroNoticeImage.SetVisible(false);
            dailyTaskNoticeImage.SetVisible(false);
            mainTaskNoticeImage.SetVisible(false);
            mainNoticeImage.SetVisible(false);

            // Fixes this panel's draw depth at 201.
            SetPanelDepth(201);

            //手册初始化
            CheckBookBtnSprite();

            // Lets LJUIDataMain refresh the contribution labels directly; Destroy sets this
            // callback back to null.
            LJUIDataMain.Instance.UpdateAllianceInfo = UpdateAllianceInfo;
        }

        /// <summary>
        /// Returns false without doing any setup when the base Show refuses.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
                return false;

            UIPanel rightPanel = rightTran.GetComponent<UIPanel>();
            UIPanel topPanel = topMenuTran.GetComponent<UIPanel>();
            // Places the right menu panel one depth above the top bar so it draws over it; this is
            // skipped when either node has no UIPanel.
            if (rightPanel != null && topPanel != null)
            {
                rightPanel.depth = topPanel.depth + 1;
            }

            // One-shot request: the flag is cleared straight away so a later Show does not reopen
            // the menu, and the opening itself happens half a second later in DelayPlayOpen.
            if (LJUIDataUIMain.Instance.IsOpenMenu)
            {
                appTimer = SetTimer(0.5f, DelayPlayOpen, false);

                LJUIDataUIMain.Instance.IsOpenMenu = false;
            }

            // Resets the coin bar to its default three-coin layout, the same one used for
            // MoneyState.Show3Normal in SetData.
            goCoin1.SetActive(true);
            goCoin2.SetActive(true);
            goCoin3.SetActive(true);
            goCoin4.SetActive(false);
            goCoin5.SetActive(false);
            goCoin6.SetActive(false);
            goCoin7.SetActive(false);


            // The player is loaded, so OnDataQuery sets playerMe during this call.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            //初始化helpShift，添加FAQ入口
            LJHelpshift.Instance.Init(NGUITools.GetHierarchy(cachedTransform.gameObject));
            
            // Starts the ads and push registration setup only once the main panel has finished
            // loading.
            LJUnityAds.Instance.InitPlayer();
			//主界面加载完毕后再发送注册消息
			LJRemotePushManager.Instance.LoadFinishRegisterGameServer();
            return true;
        }

        /// <summary>
        /// Callback handed to UIUtils.AddAutoClose in OnMenuBtnClick; it collapses an open menu and
        /// hides the item dots, and removes the backdrop only when a full backdrop is in use.
        /// </summary>
        protected override void OnPanelCloseAuto(object obj)
        {
            base.OnPanelCloseAuto(obj);

            if (IsMenuOpen)
            {
                IsMenuOpen = false;
                HideAllNotice();
                if (LJUIDataMainOPMenuBack.Instance.IsFullBack)//全覆盖面板时才有关闭菜单的动画
                {
                    RightMenuClose(null);
                }
            }
        }

        /// <summary>
        /// Runs each frame: it may auto-hide the top menu and keeps the book sprite correct during
        /// the menu animation.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            nowTime = LJTime.ServerTime;
            if (topMenuShow)
            {
                // Example: state time 10:00:00 and now 10:00:04 gives 4 seconds, more than the
                // 3-second delay, so the top menu is hidden if the map UI state is also true.
                if ((nowTime - LJBhvMapFullBack.GetStateTime()).TotalSeconds > delayTime)
                {
                    if (LJBhvMapFullBack.GetMapUIState())
                    {
                        // Moves the state time to now before hiding, and HideTopMenu clears
                        // topMenuShow, which stops this check until ShowTopMenu runs.
                        LJBhvMapFullBack.SetStateTime(nowTime);
                        HideTopMenu();
                    }
                }
            }
            //英雄界面打开时切换界面开关按钮图标。继承打开关闭BUG修改
            if (rightTran.gameObject.animation.isPlaying)
            {
                // Looks up the book image child by path every frame the animation plays and
                // reapplies the sprite name from CheckBookBtnSprite.
                bookBtn.cachedTransform.Find("LJUIImageDaily").gameObject.GetComponent<UISprite>().spriteName = bookBtnSpriteName;
            }
        }

        /// <summary>
        /// Clears the alliance callback first, so it is removed even when the rest of the teardown
        /// is deferred.
        /// </summary>
        public override void Destroy()
        {
            LJUIDataMain.Instance.UpdateAllianceInfo = null;
            // If the base scale animation has not finished, the panel is only marked for delayed
            // destruction and everything below is skipped in this call.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }

            // The sound and notice images are destroyed through their own Destroy methods and then
            // released.
            if (addPhysicalSound != null)
            {
                addPhysicalSound.Destory();
                addPhysicalSound = null;
            }

            if (heroNoticeImage != null)
            {
                heroNoticeImage.Destroy();
                heroNoticeImage = null;
            }
            if (dailyTaskNoticeImage != null)
            {
                dailyTaskNoticeImage.Destroy();
                dailyTaskNoticeImage = null;
            }
            if (mainTaskNoticeImage != null)
            {
                mainTaskNoticeImage.Destroy();
                mainTaskNoticeImage = null;
            }
            if (mainNoticeImage != null)
            {
                mainNoticeImage.Destroy();
                mainNoticeImage = null;
            }

            // Coin groups are destroyed as Unity objects, which Unity carries out at the end of
            // the frame.
            if (null != goCoin1)
            {
                GameObject.Destroy(goCoin1);
                goCoin1 = null;
            }
            if (null != goCoin2)
            {
                GameObject.Destroy(goCoin2);
                goCoin2 = null;
            }

            if (null != goCoin3)
            {
                GameObject.Destroy(goCoin3);
                goCoin3 = null;
            }
            if (null != goCoin4)
            {
                GameObject.Destroy(goCoin4);
                goCoin4 = null;
            }

            if (null != goCoin5)
            {
                GameObject.Destroy(goCoin5);
                goCoin5 = null;
            }
            if (null != goCoin6)
            {
                GameObject.Destroy(goCoin6);
                goCoin6 = null;
            }
            if (null != goCoin7)
            {
                GameObject.Destroy(goCoin7);
                goCoin7 = null;
            }

            // The remaining widgets are not destroyed here; only the references are dropped before
            // the base teardown runs.
            menuBtn = null;
            heroBtn = null;
            diamondLabel = null;
            glodLabel = null;
            strenLabel = null;
            arenaLabel = null;
            expeditionLabel = null;
            bagBtn = null;
            mainTaskBtn = null;
            dailyTaskBtn = null;
            buyGoldBtn = null;
            buyEnergyBtn = null;
            bookBtn = null;
            jewelBtn = null;
            physicalTipsBtn = null;
            addPhysicalSound = null;
            heroNoticeImage = null;
            dailyTaskNoticeImage = null;
            mainTaskNoticeImage = null;
            mainNoticeImage = null;
            backTexture = null;
            weakContributionLabel = null;
            contributionLabel = null;

            base.Destroy();
        }

        /// <summary>
        /// Callback for the player query sent in Show; playerMe is replaced only when the result is
        /// an LJDtPlayerMe, otherwise it keeps its old value.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
        }

        /// <summary>
        /// 外部调用显示上部菜单
        /// </summary>
        public void ShowTopMenu()
        {
            // Public entry point for showing the top bar; it returns early if the node is missing,
            // if the bar is already flagged and active, or if the topmost panel id is 59.
            if (topMenuTran == null)
            {
                return;
            }

            if (topMenuShow && topMenuTran.gameObject.activeInHierarchy)
            {
                return;
            }

            if (LJUIManager.GetTopPanelId() == 59)
            {
                return;
            }

            UIUtils.SetActive(topMenuTran.gameObject, true);
            topMenuShow = true;
            // Plays the open clip directly on the animation component rather than through
            // PlayAnimation.
            ani.Play("UIAnimation_Main_Open");
        }
        /// <summary>
        /// Clears topMenuShow before starting the close clip so OnUpdate stops trying to auto-hide
        /// it; the node itself is not deactivated here.
        /// </summary>
        public void HideTopMenu()
        {
            topMenuShow = false;
            PlayAnimation("LJUIMainAnimation", "UIAnimation_Main_Close");
        }

        /// <summary>
        /// Hides only the three menu-item dots; the root dot is managed separately by
        /// CheckMainNotice.
        /// </summary>
        private void HideAllNotice()
        {
            heroNoticeImage.SetVisible(false);
            dailyTaskNoticeImage.SetVisible(false);
            mainTaskNoticeImage.SetVisible(false);
        }

        /// <summary>
        /// 检查全区域覆盖面板开启情况,并阻挡背景界面触控
        /// </summary>
        private void CheckFullBack()
        {
            // Blocks touches behind the panel only when a full backdrop is wanted and the menu is
            // open; with no full backdrop it cancels the block, and with a full backdrop but a
            // closed menu it changes nothing.
            if (LJUIDataMainOPMenuBack.Instance.IsFullBack && IsMenuOpen)
            {
                SetModel(true, false);
            }
            else if (!LJUIDataMainOPMenuBack.Instance.IsFullBack)
            {
                CanelModel();
            }
        }


        /// <summary>
        /// Copies the clicked button's key, which is FactionDevote from IntialValues, and anchors
        /// the tip at the other contribution button's position, with only the alliance coin flag
        /// set.
        /// </summary>
        private void OnContributionTipBtn(object obj)
        {
            LJUIButton btn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = btn.userData;
            LJUIDataPhysicalTip.Instance.tipsLocation = weakContributionBtn.cachedTransform.position;
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;
            SendMessage(ContributionBtnClickEvent);
        }

        /// <summary>
        /// Same as the faction tip but anchored at the stamina image and with the player coin flag
        /// also set, so both contribution values can be shown.
        /// </summary>
        private void OnWeakContributionTipBtn(object obj)
        {
            LJUIButton btn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = btn.userData;
            LJUIDataPhysicalTip.Instance.tipsLocation = trsPhysicalImg.position;
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = true;
            SendMessage(weakContributionBtnClickEvent);
        }
        /// <summary>
        /// Flips the menu through the property, which may ignore the change under guide control, so
        /// every later IsMenuOpen read below sees the state that actually applies.
        /// </summary>
        private void OnMenuBtnClick(object obj)
        {
            //开启菜单
            IsMenuOpen = !IsMenuOpen;

            // A full backdrop is used only when the assist panel is not showing.
            if (!LJUIManager.IsPanelShow(LJUIGlobal.IdUIAssist))
            {
                LJUIDataMainOPMenuBack.Instance.IsFullBack = true;
            }
            else
            {
                LJUIDataMainOPMenuBack.Instance.IsFullBack = false;
            }

            if (IsMenuOpen)
            {
                //更新菜单项的小红点
                UpdateNoticeIcons(LJUIDataUINotice.Instance);
                if (LJUIDataMainOPMenuBack.Instance.IsFullBack)//全覆盖面板时才有动画
                {
                    // The backing texture is built once, as a 10 by 10 texture, and kept in
                    // backTexture for later openings.
                    if (rightMenuBack != null && backTexture == null)
                    {
                        backTexture = new Texture2D(10, 10, TextureFormat.ARGB32, false);
                        rightMenuBack.SetTexture(backTexture, null);
                        rightMenuBack.SetColor(new Color(0, 0, 0, 190));
                    }

                    // Stretches the backdrop over the whole screen each time it is shown.
                    rightMenuBack.SetFullScreen();
                    rightMenuBack.SetVisible(true);

                    //AutoClose
                    UIUtils.AddAutoClose(NGUIMath.CalculateRelativeWidgetBounds(rightMenuTran).size, cachedTransform, OnPanelCloseAuto);
                }
            }
            else
            {
                //菜单收起时，所有小红点隐藏，因小红点属于菜单项之下
                HideAllNotice();
                // Closing removes the backdrop only when it was put up for a full backdrop.
                if (LJUIDataMainOPMenuBack.Instance.IsFullBack)//全覆盖面板时才有关闭菜单的动画
                {
                    RightMenuClose(null);
                }
            }
            // Recomputes the root dot after the change; it is suppressed while the menu is open.
            CheckMainNotice();
            //检查手册状态并切换精灵
            CheckBookBtnSprite();
        }

        /*
         * 
         * 手册按钮的特殊处理，由于图是由两个模块拼成的,灰底没法做渐变色
         */
        private void CheckBookBtnSprite()
        {
            // When resource priority group 4 is not finished, the button is grayed, its gray label
            // shown and input disabled; otherwise the lit sprite, lit label and input are
            // restored.
            if (!LJGame.Instance.ResUpdateManager.IsPriorityDone(4))//根据预加载解决方案调整
            {
                bookBtnSpriteName = "UIButtonNewBookGray";
                bookBtn.cachedTransform.Find("LJUIImageDaily/LJUILabelMainPrint").gameObject.SetActive(false);
                bookBtn.cachedTransform.Find("LJUIImageDaily/LJUILabelMainPrintGray").gameObject.SetActive(true);
                bookBtn.SetEnable(false);
            }
            else
            {
                bookBtnSpriteName = "UIButtonNewBook";
                bookBtn.cachedTransform.Find("LJUIImageDaily/LJUILabelMainPrint").gameObject.SetActive(true);
                bookBtn.cachedTransform.Find("LJUIImageDaily/LJUILabelMainPrintGray").gameObject.SetActive(false);
                bookBtn.SetEnable(true);
            }
        }

        /// <summary>
        /// Each menu shortcut below only forwards its event name through RightMenuClose; the menu's
        /// open state is left to whatever handles the event.
        /// </summary>
        private void OnOpenHero(object obj)
        {
            RightMenuClose(HeroBtnClickEvent);
        }

        private void OnBagBtnClick(object obj)
        {
            RightMenuClose(BagBtnClickEvent);
        }

        private void OnMainTaskBtnClick(object obj)
        {
            RightMenuClose(MainTaskClickEvent);
        }

        private void OnDailyTaskBtnClick(object obj)
        {
            RightMenuClose(DailyTaskClickEvent);
        }

        private void OnBuyGoldBtnClick(object obj)
        {
            RightMenuClose(BuyGoldBtnClickEvent);
        }

        /// <summary>
        /// Relies on playerMe having been set by the query in Show; it is dereferenced without a
        /// check.
        /// </summary>
        private void OnBuyEnergyBtnClick(object obj)
        {
            // playerMe was set by the query from Show.
            int curTili = playerMe.CurStrength;
            LJDtGameMasterTab gameMasterTab = LJUIUtils.Instance.GetGameMasterTab();

            // Example: with a threshold of 100, stamina 120 shows the tip and sends nothing, while
            // stamina 80 forwards the buy event; with no table both cases forward.
            if (gameMasterTab != null && curTili >= gameMasterTab.GetTaskPhyicese)
            {
                // The threshold value is substituted into the localized TastNotGetPhyices text.
                string tips = string.Format(LJUIUtils.Instance.GetString("TastNotGetPhyices"), gameMasterTab.GetTaskPhyicese);
                LJUIUtils.Instance.ShowTipInfo(tips);
            }
            else
            {
                RightMenuClose(BuyEnergyBtnClickEvent);
            }
        }

        private void OnBookBtnClick(object obj)
        {
            RightMenuClose(BookBtnClickEvent);
        }

        private void OnJewelClick(object obj)
        {
            RightMenuClose(JewelBtnClickEvent);
        }

        /// <summary>
        /// 右侧菜单关闭
        /// </summary>
        /// <param name="keyword"></param>
        private void RightMenuClose(string keyword)
        {
            // A null keyword means close only: OnMenuBtnClick and OnPanelCloseAuto pass null so no
            // event is sent.
            if (keyword != null)
            {
                SendMessage(keyword);
            }
            //右侧菜单不再依托于IsFullBack是否为真
            rightMenuBack.SetVisible(false);
            // Removes the full-screen collider under this panel's transform, whether or not a full
            // backdrop was in use.
            UIUtils.CancelFullScreenCollider(cachedTransform);
        }

        /// <summary>
        /// Both alliance flags are cleared so the tip shows stamina only, anchored at the stamina
        /// image; the menu is not touched.
        /// </summary>
        private void OnPhysicalTipsBtnClick(object obj)
        {
            LJUIDataPhysicalTip.Instance.showAllianceCoin = false;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;
            LJUIDataPhysicalTip.Instance.tipsLocation = trsPhysicalImg.position;
            SendMessage(PhysicalTipsBtnClickEvent);
        }

        /// <summary>
        /// Returns false and applies nothing when the base rejects the data. Otherwise the first
        /// matching type branch runs, and types with no branch, including
        /// LJUIDataMainOPMenuClosePanel, still return true.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataMain)
                {
                    UpdataInfo((LJUIDataMain)data);
                }
                else if (data is LJUIDataUIMain)
                {
                    LJUIDataUIMain tempData = (LJUIDataUIMain)data;

                    // The stamina sound plays only when the data requests it and the sound widget
                    // still exists.
                    if (tempData.IsPlayAddPhysicalSound && addPhysicalSound != null)
                    {
                        addPhysicalSound.Play();
                    }
                }
                else if (data is LJUIDataUINotice)
                {
                    //菜单项进行红点提示检查
                    UpdateNoticeIcons((LJUIDataUINotice)data);
                }
                else if (data is LJUIDataMainOPMenu)//全局菜单操作类型检查
                {
                    LJUIDataMainOPMenu opMenu = (LJUIDataMainOPMenu)data;
                    // A request opens the menu only if it is closed and closes it only if it is
                    // open, so repeated requests do not replay animations.
                    if (opMenu.IsOpenMenu && !IsMenuOpen)
                    {
                        IsMenuOpen = true;
                        UpdateNoticeIcons(LJUIDataUINotice.Instance);
                    }
                    else if (!opMenu.IsOpenMenu && IsMenuOpen)
                    {
                        // Records which panel's opening caused the close before the state changes.
                        lastClosePanelId = opMenu.OpenTriggerPanelId;
                        IsMenuOpen = false;
                        HideAllNotice();
                    }
                    // The root dot is rechecked for every menu request, even one that changed
                    // nothing.
                    CheckMainNotice();
                }
                else if (data is LJUIDataMainOPMenuBack)//全覆盖面板开启
                {
                    CheckFullBack();
                }
                else if (data is LJUIDataMainOPMenuClosePanel)
                {
                }
                else if (data is LJUIDataUITopMain)
                {
                    LJUIDataUITopMain topMainData = (LJUIDataUITopMain)data;
                    // None hides the whole top bar and clears topMenuShow so OnUpdate stops
                    // auto-hiding; the other states reactivate the bar but leave topMenuShow
                    // unchanged.
                    if (topMainData.moneyPanelState == MoneyState.None)
                    {
                        UIUtils.SetActive(topMenuTran.gameObject, false);
                        topMenuShow = false;
                    }
                    else if (topMainData.moneyPanelState == MoneyState.Show3Normal)
                    {
                        // Show3Normal matches the default layout set in Show: coins 1 to 3
                        // visible.
                        UIUtils.SetActive(topMenuTran.gameObject, true);
                        UIUtils.SetActive(goCoin1.gameObject, true);
                        UIUtils.SetActive(goCoin2.gameObject, true);
                        UIUtils.SetActive(goCoin3.gameObject, true);
                        UIUtils.SetActive(goCoin4.gameObject, false);
                        UIUtils.SetActive(goCoin5.gameObject, false);
                        UIUtils.SetActive(goCoin6.gameObject, false);
                        UIUtils.SetActive(goCoin7.gameObject, false);
                    }
                    else if (topMainData.moneyPanelState == MoneyState.ShowArena)
                    {
                        UIUtils.SetActive(topMenuTran.gameObject, true);
                        UIUtils.SetActive(goCoin1.gameObject, false);
                        UIUtils.SetActive(goCoin2.gameObject, false);
                        UIUtils.SetActive(goCoin3.gameObject, false);
                        UIUtils.SetActive(goCoin4.gameObject, true);
                        UIUtils.SetActive(goCoin5.gameObject, false);
                        UIUtils.SetActive(goCoin6.gameObject, false);
                        UIUtils.SetActive(goCoin7.gameObject, false);
                    }
                    else if (topMainData.moneyPanelState == MoneyState.ShowExpedition)
                    {
                        UIUtils.SetActive(topMenuTran.gameObject, true);
                        UIUtils.SetActive(goCoin1.gameObject, false);
                        UIUtils.SetActive(goCoin2.gameObject, false);
                        UIUtils.SetActive(goCoin3.gameObject, false);
                        UIUtils.SetActive(goCoin4.gameObject, false);
                        UIUtils.SetActive(goCoin5.gameObject, true);
                        UIUtils.SetActive(goCoin6.gameObject, false);
                        UIUtils.SetActive(goCoin7.gameObject, false);
                    }
                    else if (topMainData.moneyPanelState == MoneyState.AllianceMain)
                    {
                        // AllianceMain shows coins 3, 6 and 7; a MoneyState with no branch here
                        // leaves the bar as it was.
                        UIUtils.SetActive(topMenuTran.gameObject, true);
                        UIUtils.SetActive(goCoin1.gameObject, false);
                        UIUtils.SetActive(goCoin2.gameObject, false);
                        UIUtils.SetActive(goCoin3.gameObject, true);
                        UIUtils.SetActive(goCoin4.gameObject, false);
                        UIUtils.SetActive(goCoin5.gameObject, false);
                        UIUtils.SetActive(goCoin6.gameObject, true);
                        UIUtils.SetActive(goCoin7.gameObject, true);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stamina is shown as current over maximum, so 45 and 120 give 45/120; the total
        /// contribution goes to weakContributionLabel and the player's contribution to
        /// contributionLabel.
        /// </summary>
        private void UpdataInfo(LJUIDataMain data)
        {
            diamondLabel.SetText(data.diamond.ToString());
            glodLabel.SetText(data.gold.ToString());
            strenLabel.SetText(data.curStren + "/" + data.maxStren);
            arenaLabel.SetText(data.arenaMoney.ToString());
            expeditionLabel.SetText(data.expeditionMoney.ToString());
            weakContributionLabel.SetText(data.totalContribution.ToString());
            contributionLabel.SetText(data.playerContribution.ToString());
        }

        /// <summary>
        /// Invoked through the delegate set in IntialValues, and reads LJUIDataMain.Instance
        /// directly with the same label mapping as UpdataInfo.
        /// </summary>
        private void UpdateAllianceInfo()
        {
            weakContributionLabel.SetText(LJUIDataMain.Instance.totalContribution.ToString());
            contributionLabel.SetText(LJUIDataMain.Instance.playerContribution.ToString());
        }

        #region 侧边菜单的项目小红点提示

        /// <summary>
        /// All states are read from LJUIDataMain.Instance; the hero dot appears if either equipping
        /// or summoning a hero is flagged, and the root dot is rechecked at the end.
        /// </summary>
        private void UpdateNoticeIcons(LJUIDataUINotice noticeData)
        {
            //英雄图标小红点提示
            heroNoticeImage.SetVisible(
                LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroCanEquip) ||
                LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.CanCallHero));
            //每日任务小红点提示
            dailyTaskNoticeImage.SetVisible(LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroGetNewDaily));
            //主线任务小红点提示
            mainTaskNoticeImage.SetVisible(LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroGetNewTask));
            CheckMainNotice();
        }

        /// <summary>
        /// Timer callback scheduled by Show: it opens the menu, cancels the timer, marks appTimer
        /// as free with -1 and updates the root dot.
        /// </summary>
        private void DelayPlayOpen(object obj)
        {
            IsMenuOpen = true;
            CancelTimer(appTimer);
            appTimer = -1;
            CheckMainNotice();
        }


        /// <summary>
        /// 自动更新MainNotice显示状态
        /// </summary>
        private void CheckMainNotice()
        {
            // The root dot appears if any of the four notice types is flagged, but is forced off
            // while the menu is open. Example: HeroGetNewTask true with the menu closed shows it
            // and notifies the guide; with the menu open it stays hidden.
            bool isShow = LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroCanEquip) ||
                LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroGetNewTask) ||
                LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.HeroGetNewDaily) ||
                LJUIDataMain.Instance.GetNoticeTypeState(LJUIDataMain.NoticeType.CanCallHero);
            //菜单开启 主界面提醒归零
            isShow = isShow && !IsMenuOpen;
            // Guards against calls after Destroy has released the image.
            if (mainNoticeImage != null)
            {
                mainNoticeImage.SetVisible(isShow);
                if(isShow)
                {
                    LJGuideEventManager.GetSingleton.OnNoticeShow();
                }
               
            }
        }

        #endregion
    }
}
