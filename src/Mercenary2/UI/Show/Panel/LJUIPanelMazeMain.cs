/*
 * Drives the main screen of the maze dungeon. On show it queries player data and refreshed maze
 * logic through the message system; FillData runs only once both query callbacks have stored their
 * data, and it rebuilds the reset counter, step labels and maze cards. The first four cards are
 * appended and wired directly, and the rest are queued as load tasks in a task team given to the
 * load task manager. A change handler registered in IntialValues and removed in Destroy reacts to
 * maze operation results by re-querying, updating the purchased-step label or starting a fight.
 * Button handlers open confirm dialogs whose callbacks send buy-step or reset operations, or open
 * the preview, shop, help and recharge panels.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using System.Collections.Generic;
    using UnityEngine;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.UI.Utils;
    using Cymevel.Mercenary2.UI.Data;
    using Cymevel.Mercenary2.Load;

    /// <summary>
    /// 副本鬼影迷宫主界面。
    /// </summary>
    public class LJUIPanelMazeMain : LJUIPanel
    {
        #region private member data

        private LJUIButton btnClose;//关闭按钮
        private LJUIButton btnRule;//规则说明
        private LJUIButton btnBuy;//购买步数
        private LJUIButton btnReset;//重置按钮
        private LJUIButton btnMazeShop;//迷宫商店按钮
        private LJUIMazeMainItemList scrollList;
        private LJUILabel labelReset;//今日重置次数
        private LJUILabel labelStep;//剩余免费步数
        private LJUILabel labelBuyStep;//剩余购买步数

        /// <summary>
        /// Diamond price of the next step purchase, set in OnBuyBtnClick only when the
        /// number-setting row for that purchase has a nonzero LabyrinthSpend; otherwise the earlier
        /// value is kept.
        /// </summary>
        private int mNowBuyStepCost;//购买步数价格

        private int mazeNum;//迷宫数量

        /// <summary>
        /// Horizontal spacing between cards: card n sits at itemInitX + n * itemWide, so card 2 is
        /// at 134 + 2 * 277 = 688.
        /// </summary>
        private float itemWide = 277;//每Item的宽度

        private float itemInitX = 134;//第一个Item的初始Ｘ坐标

        /// <summary>
        /// Shared by every card, so all cards sit in one row.
        /// </summary>
        private float itemInitY = -209.5f;//Item初始Ｙ坐标

        //逻辑数据
        private LJDtPlayerMe playerMe;
        /// <summary>
        /// Set by the maze logic query callback; FillData, OnBuyBtnClick, OnTabMissionClick and
        /// OnResetBtnClick all dereference it, as does playerMe, so they rely on both queries
        /// having answered.
        /// </summary>
        private LJDtMazeLogic mazeLogic;
        #endregion

        #region mono and public

        public LJUIPanelMazeMain(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Looks up child widgets by name, attaches the button handlers and registers for maze
        /// logic changes.
        /// </summary>
        public override void IntialValues()
        {
            btnClose = FindWidget<LJUIButton>("LJUIButtonClose");
            btnRule = FindWidget<LJUIButton>("LJUIButtonHurdle");
            btnBuy = FindWidget<LJUIButton>("LJUIButtonBuyStep");
            btnReset = FindWidget<LJUIButton>("LJUIButtonQive");
            btnMazeShop = FindWidget<LJUIButton>("LJUIButtonStore");

            scrollList = FindWidget<LJUIMazeMainItemList>("LJUIScrollPanel");

            labelReset = FindWidget<LJUILabel>("LJUILabelFiqure");
            labelStep = FindWidget<LJUILabel>("LJUILabelStep");
            labelBuyStep = FindWidget<LJUILabel>("LJUILabelBuyStep");

            btnClose.AddMsgHandler(OnCloseBtnClick);
            btnRule.AddMsgHandler(OnRuleBtnClick);
            btnReset.AddMsgHandler(OnResetBtnClick);
            btnBuy.AddMsgHandler(OnBuyBtnClick);
            btnMazeShop.AddMsgHandler(OnMazeShopBtnClick);

            // Registers OnDataChange for maze logic; Destroy sends the matching removal with the
            // same id and handler so notifications stop once the panel is gone.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtMazeLogic, OnDataChange));
        }

        /// <summary>
        /// Returns false without querying if the base refuses to show; otherwise sends two queries
        /// whose results both arrive at OnDataQuery.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (false == base.Show(arg))
            {
                return false;
            }
            //请求界面信息
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));

            LJDtMazeLogic.QPMazeLogicInfo param = new LJDtMazeLogic.QPMazeLogicInfo();
            // Refresh is set here and on every later maze-logic re-query in this class.
            param.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, OnDataQuery, param));

            return true;
        }

        /// <summary>
        /// While the scale animation is unfinished, only delayDestroy is flagged, leaving widgets
        /// and the change handler in place; otherwise widget references are dropped, the handler is
        /// unregistered and the base teardown runs.
        /// </summary>
        public override void Destroy()
        {
            if (false == this.isScaleDone)
            {
                this.delayDestroy = true;
                return;
            }
            this.btnClose = null;
            this.scrollList = null;
            this.btnRule = null;
            this.btnBuy = null;
            this.btnReset = null;
            this.btnMazeShop = null;
            this.labelReset = null;
            this.labelStep = null;
            this.labelBuyStep = null;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtMazeLogic, OnDataChange));
            base.Destroy();
        }

        #endregion

        #region private

        /// <summary>
        /// 数据查询回调
        /// </summary>
        /// <param name="data"></param>
        private void OnDataQuery(LJData data)
        {
            // Each result is stored by its type; data of any other type is ignored but still
            // reaches the check below.
            if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
            else if (data is LJDtMazeLogic)
            {
                mazeLogic = data as LJDtMazeLogic;
            }

            // FillData runs after whichever query answers second, and again on every later query
            // result since both fields stay set, so the re-queries from OnDataChange redraw the
            // whole screen.
            if (playerMe != null && mazeLogic != null)
            {
                //填充数据
                FillData();
            }
        }

        /// <summary>
        /// 数据改变回调
        /// </summary>
        /// <param name="data"></param>
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // Non-maze data is ignored; every change parameter in the batch is handled in order,
            // so one notification can trigger several actions.
            LJDtMazeLogic _mazeLogic = data as LJDtMazeLogic;

            if (null != _mazeLogic)
            {
                foreach (LJDtOperationParam p in changeParams)
                {
                    // After a successful reset, maze logic is re-queried so FillData rebuilds the
                    // cards, and "0" is stored in PlayerPrefs under a key made of playerMe.CharId
                    // plus a fixed suffix, which needs playerMe to be set.
                    if (p is LJDtMazeLogic.OpMazeResetRes)
                    {//激活重置成功
                        //重新查询钻石副本主界面多个与模型相关的数据，直接调用查询方法。
                        LJDtMazeLogic.QPMazeLogicInfo param = new LJDtMazeLogic.QPMazeLogicInfo();
                        param.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data,
                            new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, OnDataQuery, param));
                        UnityEngine.PlayerPrefs.SetString(playerMe.CharId + "MazeToggleFlag", "0");
                    }
                    else if (p is LJDtMazeLogic.OPMazeLogicBuyStepInfoRes)
                    {//增加购买步数
                        // Only the purchased-step label is updated, green-coloured, reading
                        // DiammandStepTotal through the mazeLogic field; the free-step label and
                        // cards are left as they were.
                        string _tempStepTotal = UIUtils.MakeEncodeColorStringEx("00ff00", mazeLogic.DiammandStepTotal.ToString());
                        labelBuyStep.SetText(_tempStepTotal);
                    }
                    else if (p is LJDtMazeLogic.OPMazeEnterInfoRes)
                    {//进入迷宫，开始战斗
                        // Entering the maze switches straight to a MazeFight with the given tag;
                        // no re-query is made here.
                        LJUIHelperFight.Instance.GoToFight(LJFightType.MazeFight, "ImmediateMazeFight");
                    }
                    else if (p is LJDtMazeLogic.OPMazeSweepNotice)
                    {//扫荡后会重新地图再处理
                        // After a sweep maze logic is re-queried, so the card list is rebuilt by
                        // FillData.
                        LJDtMazeLogic.QPMazeLogicInfo param = new LJDtMazeLogic.QPMazeLogicInfo();
                        param.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data,
                            new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, OnDataQuery, param));
                    }
                }
            }
        }

        /// <summary>
        /// Clears the list, derives remaining resets and the step labels, finds the quality of the
        /// maze already entered, then walks the first-quality id list giving each maze a state.
        /// Cards at index 0 to 3 are appended and set up at once; later ones become load tasks
        /// carrying a MazeMainInfo with the same values.
        /// </summary>
        private void FillData()
        {
            if (scrollList != null)
            {
                // Existing cards are cleared before rebuilding because FillData runs again on each
                // later query.
                scrollList.ClearItem();
            }

            //今日重置上限
            int _playerMaxResetTad = 0;
            // The reset limit comes from the game master table and stays 0 when that table is
            // missing, which leaves the reset button disabled.
            if (LJUIUtils.Instance.GetGameMasterTab() != null)
            {
                _playerMaxResetTad = LJUIUtils.Instance.GetGameMasterTab().LabyrinthResetNum;
            }

            //剩余重置次数
            int _remainResetNum = _playerMaxResetTad - mazeLogic.TodayResetNum;
            // Remaining resets are the limit minus today's resets, clamped at 0: limit 3 with 5
            // used gives -2, shown as 0 with reset disabled, while limit 3 with 1 used gives 2 and
            // enables it.
            if (_remainResetNum <= 0)
            {
                if (_remainResetNum <= 0)
                {
                    _remainResetNum = 0;
                }
                if (btnReset != null)
                {
                    btnReset.SetEnable(false);
                }
            }
            else
            {
                if (btnReset != null)
                {
                    btnReset.SetEnable(true);
                }
            }
            //重置次数
            if (labelReset != null)
            {
                // Shows remaining over limit in full-width parentheses, for example （2/3）.
                labelReset.SetText("（" + _remainResetNum + "/" + _playerMaxResetTad + "）");
            }
            //购买步数
            string _remainStepTotal = UIUtils.MakeEncodeColorStringEx("00ff00", mazeLogic.DiammandStepTotal.ToString());
            //免费步数
            int _remainFreeStepTotal = mazeLogic.RemainFreeStepTotal;
            // A negative free step count is shown as 0.
            if (_remainFreeStepTotal < 0)
            {
                _remainFreeStepTotal = 0;
            }
            labelStep.SetText(_remainFreeStepTotal.ToString());
            labelBuyStep.SetText(_remainStepTotal);

            //已进入迷宫的质量
            LJDtMysticCastleCfg _cfg = LJUIUtils.Instance.GetMysticCastleCfg();
            int lastQuality = 0;
            // lastQuality stays 0 when no maze is entered (ConfigID 0) or its config row is
            // missing, and then no card can become Searching or Success.
            if (mazeLogic.ConfigID != 0 && _cfg != null && _cfg.GetTab(mazeLogic.ConfigID) != null)
            {
                lastQuality = (_cfg.GetTab(mazeLogic.ConfigID) as LJDtMysticCastleTab).Quality;
            }
            //加载图片
            LJLoadTaskTeam teamTask = new LJLoadMazeMainTaskTeam(scrollList,
                new LJUIEventWidget.MessageListener(OnTabMissionClick));//关卡选择按钮
            // index sets both layout and build path; rows skipped by the missing-row continue
            // don't advance it, while cards whose object lookup fails still do.
            int index = 0;//UI定位
            if (scrollList != null && LJUIUtils.Instance.GetMazeFirstQualityId() != null)
            {
                // itemCount is the full id list length, including ids later skipped for a missing
                // config row.
                scrollList.itemCount = LJUIUtils.Instance.GetMazeFirstQualityId().Count;
            }
            if (LJUIUtils.Instance.GetMazeFirstQualityId() != null)
            {
                foreach (int itemId in LJUIUtils.Instance.GetMazeFirstQualityId())
                {
                    //读配置数据
                    if (null == _cfg)
                    {
                        // Without the castle config no card is built at all.
                        break;
                    }
                    LJDtMysticCastleTab tempMazetab = _cfg.GetTab(itemId) as LJDtMysticCastleTab;
                    if (tempMazetab == null)
                    {
                        continue;
                    }

                    // States in order: a level below OpenLevel is NotOpen even for the entered
                    // quality; otherwise a card of the entered quality is Success if it is the
                    // entered config with all boxes and monsters found, else Searching; any other
                    // card is Open. With ConfigID 1002 of quality 2 and 5/5 boxes plus 3/3
                    // monsters found, card 1002 is Success and other quality-2 cards are
                    // Searching.
                    LJUIDataMaze.OpenState state = LJUIDataMaze.OpenState.NotOpen;
                    if (playerMe.Level < tempMazetab.OpenLevel)
                    {//玩家等级不够
                        state = LJUIDataMaze.OpenState.NotOpen;
                    }
                    else if (lastQuality != 0 && tempMazetab.Quality == lastQuality)
                    {//成功了的质量会，跳转到第一个未结束的关卡
                        if (mazeLogic.ConfigID == itemId
                            && mazeLogic.AlreadyFoundBoxNum == tempMazetab.GetBoxCount()
                            && mazeLogic.AlreadyFoundMonsterNum == tempMazetab.GetMonsterCount())
                        {//关卡已经通过
                            state = LJUIDataMaze.OpenState.Success;
                        }
                        else
                        {
                            state = LJUIDataMaze.OpenState.Searching;
                        }
                    }
                    else
                    {
                        state = LJUIDataMaze.OpenState.Open;
                    }

                    // Only the first four cards are built here, at x = 134 + index * 277; the
                    // rest, and every card when scrollList is null, go to the load task team.
                    if (index < 4 && scrollList != null)
                    {//初始化4个物体
                        Vector3 pos = new Vector3(itemInitX + index * itemWide, itemInitY, 0);
                        scrollList.AppendItem("LJUIEquip", pos);
                        // The card is looked up under cachedTransform as LJUIEquip followed by
                        // index; if it is not found, index still advances so later positions stay
                        // aligned.
                        Transform tf = FindChild("LJUIEquip" + index, cachedTransform, false);
                        if (tf == null)
                        {
                            index++;
                            continue;
                        }
                        GameObject equip = tf.gameObject;
                        if (equip == null)
                        {
                            index++;
                            continue;
                        }
                        // Every use of these sub-widgets below is null-guarded.
                        LJUIButton btnSelect = FindWidget<LJUIButton>("LJUIButtonSelectEquip", equip.transform, false);//关卡选择按钮
                        LJUILabel labelQradeName = FindWidget<LJUILabel>("LJUILabelQrade", equip.transform, false);//开启等级
                        LJUILabel labelExplore = FindWidget<LJUILabel>("LJUILabelExplore", equip.transform, false);//探索中文本
                        LJUILabel labelSucceed = FindWidget<LJUILabel>("LJUILabelSuccess", equip.transform, false);//探索成功文本
                        LJUIImage imgLock = FindWidget<LJUIImage>("LJUIImaheLock", equip.transform, false);//未解锁
                        LJUIImage imgFarmeQuality = FindWidget<LJUIImage>("LJUIImageFarmeQreen", equip.transform, false);//颜色面板
                        LJUILabel labelBossNum = FindWidget<LJUILabel>("LJUILabelDevil", equip.transform, false);//Boss个数
                        LJUILabel labelBoxNum = FindWidget<LJUILabel>("LJUILabelChest", equip.transform, false);//宝箱个数
                        LJUILabel labelRecommendFigure = FindWidget<LJUILabel>("LJUILabelRecommend", equip.transform, false);//推荐战力
                        LJUILabel labelFigure = FindWidget<LJUILabel>("LJUILabelEmptyFiqure", equip.transform, false);//推荐战力数值
                        LJUILabel labelMazeName = FindWidget<LJUILabel>("LJUILabelName", equip.transform, false);//迷宫名称
                        LJUIImage imgMazeIcon = FindWidget<LJUIImage>("LJUIImageEquipBg", equip.transform, false);//迷宫图片

                        if (btnSelect != null)
                        {
                            // The config id is stored as a string in userData; OnTabMissionClick
                            // parses it back to find the row.
                            btnSelect.userData = itemId.ToString();
                            btnSelect.AddMsgHandler(OnTabMissionClick);
                        }
                        if (labelBoxNum != null)
                        {
                            labelBoxNum.SetText(tempMazetab.GetBoxCount().ToString());
                        }
                        if (labelBossNum != null)
                        {
                            labelBossNum.SetText(tempMazetab.GetMonsterCount().ToString());
                        }
                        if (imgMazeIcon != null)
                        {
                            imgMazeIcon.SetIcon(tempMazetab.CardId);
                        }
                        if (imgFarmeQuality != null)
                        {
                            imgFarmeQuality.SetSpriteByName(LJUIUtils.Instance.GetMazeMissionQualitySideName(tempMazetab.QualitySide));
                        }
                        // Each Searching or Success card among the first four calls SetPosition
                        // with its own index.
                        if (state == LJUIDataMaze.OpenState.Searching)
                        {
                            scrollList.SetPosition(index);

                            if (labelQradeName != null)
                            {
                                labelQradeName.SetVisible(false);
                            }
                            if (labelExplore != null)
                            {
                                labelExplore.SetVisible(true);
                            }
                            if (labelSucceed != null)
                            {
                                labelSucceed.SetVisible(false);
                            }
                            if (imgLock != null)
                            {
                                imgLock.SetVisible(false);
                            }

                        }
                        else if (state == LJUIDataMaze.OpenState.Success)
                        {
                            scrollList.SetPosition(index);

                            if (labelQradeName != null)
                            {
                                labelQradeName.SetVisible(false);
                            }
                            if (labelSucceed != null)
                            {
                                labelSucceed.SetVisible(true);
                            }
                            if (labelExplore != null)
                            {
                                labelExplore.SetVisible(false);
                            }
                            if (imgLock != null)
                            {
                                imgLock.SetVisible(false);
                            }

                        }
                        else if (state == LJUIDataMaze.OpenState.NotOpen)
                        {
                            // A locked card shows the required level through the MazeOpenLevel
                            // text key, plus the lock image and a greyed icon.
                            if (labelQradeName != null)
                            {
                                labelQradeName.SetVisible(true);
                                labelQradeName.SetTextByKeyWord("MazeOpenLevel", tempMazetab.OpenLevel.ToString());
                            }
                            if (labelExplore != null)
                            {
                                labelExplore.SetVisible(false);
                            }
                            if (labelSucceed != null)
                            {
                                labelSucceed.SetVisible(false);
                            }
                            if (imgLock != null)
                            {
                                imgLock.SetVisible(true);
                            }
                            if (imgMazeIcon != null)
                            {
                                imgMazeIcon.SetGrey(true);
                            }

                        }
                        else if (state == LJUIDataMaze.OpenState.Open)
                        {
                            if (labelQradeName != null)
                            {
                                labelQradeName.SetVisible(false);
                            }
                            if (labelExplore != null)
                            {
                                labelExplore.SetVisible(false);
                            }
                            if (labelSucceed != null)
                            {
                                labelSucceed.SetVisible(false);
                            }
                            if (imgLock != null)
                            {
                                imgLock.SetVisible(false);
                            }
                        }
                        // Recommended power and name are set in every state.
                        if (labelFigure != null)
                        {
                            labelFigure.SetText(tempMazetab.Recommand.ToString());
                        }
                        if (labelMazeName != null)
                        {
                            labelMazeName.SetTextByKeyWord(tempMazetab.MazeName);
                        }
                    }
                    else
                    {
                        //加载任务
                        LJUIDataMaze.MazeMainInfo item = new LJUIDataMaze.MazeMainInfo();
                        // Cards past the fourth carry the same config values and the state
                        // computed above.
                        item.BossNum = tempMazetab.GetMonsterCount();
                        item.boxNum = tempMazetab.GetBoxCount();
                        item.capacity = tempMazetab.Recommand;
                        item.iconID = tempMazetab.CardId;
                        item.name = tempMazetab.MazeName;
                        item.openLevel = tempMazetab.OpenLevel;
                        item.quality = tempMazetab.Quality;
                        item.qualitySide = tempMazetab.QualitySide;
                        item.state = state;
                        Vector3 pos = new Vector3(itemInitX + index * itemWide, itemInitY, 0);
                        // The task gets index - 4 and index; the fifth card gets 0 and 4, at x =
                        // 134 + 4 * 277 = 1242.
                        LJLoadTask task = new LJLoadMazeMainTask(index - 4, index, itemId, pos, teamTask, item);
                        if (teamTask != null)
                        {
                            teamTask.AddTask(task);
                        }
                    }
                    index++;
                }
            }
            // The team is registered with the load task manager only when at least one card went
            // through the task path.
            if (teamTask != null && teamTask.TaskCount > 0)
            {
                LJLoadTaskManager.Instance.AddTaskTeam(teamTask);
            }
            else
            {
                teamTask = null;
            }
        }


        /// <summary>
        /// 购买步数按钮回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnBuyBtnClick(object obj)
        {
            // The price row is chosen by the next purchase number, TodayBuyNum + 1, so after 2
            // purchases today row 3 is used.
            LJDtPNumberSettingTab _tab = LJUIUtils.Instance.GetNumberSettingTab(mazeLogic.TodayBuyNum + 1);
            if (_tab != null && _tab.LabyrinthSpend != 0)
            {
                mNowBuyStepCost = _tab.LabyrinthSpend;
            }

            // Short on diamonds offers recharge through OnCallBackDialogGold; otherwise the dialog
            // shows the price, DimandStepNum from the game master table and today's purchase
            // count, confirmed through OnCallBackDialogBuyStep.
            if (playerMe.Diamond < mNowBuyStepCost)
            {
                LJUIUtils.Instance.ShowUIDialog(
                    LJUIUtils.Instance.GetString("DiamondLack"),
                    LJUIUtils.Instance.GetString("Yes"),
                    LJUIUtils.Instance.GetString("No"),
                    DialogStyle.OK_CLOSE,
                    OnCallBackDialogGold);
            }
            else
            {
                LJUIUtils.Instance.ShowUIDialog(
                    LJUIUtils.Instance.GetString("MazeMainBuyStep", new string[] { mNowBuyStepCost.ToString(), LJUIUtils.Instance.GetGameMasterTab().DimandStepNum.ToString(), mazeLogic.TodayBuyNum.ToString() }),
                    LJUIUtils.Instance.GetString("Yes"),
                    LJUIUtils.Instance.GetString("No"),
                    DialogStyle.OK_CLOSE,
                    OnCallBackDialogBuyStep);
            }
        }

        /// <summary>
        /// 提示金钱不够的回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogGold(object obj)
        {
            // The choice is read from LJUIDataDialog, not the argument; only OK opens the recharge
            // panel, modal and not auto-closing.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = true;
                arg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPanRecharge, arg));
            }
        }

        /// <summary>
        /// 购买步数回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogBuyStep(object obj)
        {
            // Confirmation only sends the buy-step operation; the label changes when OnDataChange
            // receives OPMazeLogicBuyStepInfoRes.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJDtMazeLogic.OPMazeLogicBuyStepInfo param = new LJDtMazeLogic.OPMazeLogicBuyStepInfo();
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, param));
            }
        }

        /// <summary>
        /// 迷宫商店
        /// </summary>
        /// <param name="obj"></param>
        private void OnMazeShopBtnClick(object obj)
        {
            LJUIDataShop.Instance.GoToShop(LJShopType.ShopMaze);
        }

        /// <summary>
        /// 关闭按钮回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCloseBtnClick(object obj)
        {
            // Raises CloseBtnClickEvent through SendMessage instead of hiding the panel here.
            SendMessage(CloseBtnClickEvent);
        }

        /// <summary>
        /// 关卡选择按钮回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnTabMissionClick(object obj)
        {
            // userData must hold an integer string, as set in FillData; it is parsed back into the
            // config id.
            LJUIButton btnSender = (LJUIButton)obj;

            int tabId = int.Parse(btnSender.userData);
            LJDtMysticCastleCfg _cfg = LJUIUtils.Instance.GetMysticCastleCfg();
            LJDtMysticCastleTab tab = _cfg.GetTab(tabId) as LJDtMysticCastleTab;
            // Checks run in order; too low a level shows error 1501 with the required level.
            if (playerMe.Level < tab.OpenLevel)
            {//玩家等级小于进入该迷宫的等级，那么无法进入
                LJUIUtils.Instance.ShowUIErrorInfo(1501, tab.OpenLevel.ToString());
                return;
            }
            //优先跳到已经进入过的最高质量
            int lastQuality = 0;
            // lastQuality is the quality of the entered maze, or 0 when none is entered.
            if (mazeLogic.ConfigID != 0)
            {
                lastQuality = (_cfg.GetTab(mazeLogic.ConfigID) as LJDtMysticCastleTab).Quality;
            }

            // A card of the entered quality counts as Searching; others stay Open.
            LJUIDataMaze.OpenState state = LJUIDataMaze.OpenState.Open;
            if (lastQuality != 0 && tab.Quality == lastQuality)
            {
                state = LJUIDataMaze.OpenState.Searching;
            }

            // Picking another quality while a maze is entered is refused: 1502 when resets remain
            // today, else 1503, which is also shown when the game master table is missing. Limit 3
            // with 1 used leaves 2, so 1502.
            if (state == LJUIDataMaze.OpenState.Open && mazeLogic.ConfigID != 0)
            {
                int _playerMaxResetTad = 0;
                if (LJUIUtils.Instance.GetGameMasterTab() != null)
                {
                    _playerMaxResetTad = LJUIUtils.Instance.GetGameMasterTab().LabyrinthResetNum;
                    int _remainResetNum = _playerMaxResetTad - mazeLogic.TodayResetNum;//剩余重置次数
                    if (_remainResetNum > 0)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo(1502);
                        return;
                    }
                }
                LJUIUtils.Instance.ShowUIErrorInfo(1503);
                return;
            }
            else
            {
                //别的关卡
                if (mazeLogic.AlreadyFoundBoxNum == tab.GetBoxCount() && mazeLogic.AlreadyFoundMonsterNum == tab.GetMonsterCount())
                {
                    LJUIUtils.Instance.ShowUIErrorInfo(1504);
                    return;
                }
            }

            // The selection goes to the shared LJUIDataMaze instance, and the current UI camera is
            // disabled before the preview panel opens.
            LJUIDataMaze.Instance.selectMazeIndex = tabId;
            LJUIDataMaze.Instance.selectMazeQuality = tab.Quality;
            UICamera.currentCamera.enabled = false;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazePreview, true, false, false, null);
        }

        /// <summary>
        /// 进入回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallBackDialogEnter(object obj)
        {
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazeWalk, true, false, false, null);
            }
        }

        /// <summary>
        /// 规则回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnRuleBtnClick(object obj)
        {
            // The tips type is set on the shared LJUIDataSign before the help panel is shown,
            // modal and auto-closing.
            LJUIDataSign.Instance.wordsTipsType = WordsTipsType.MazeMainTips;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdHelp, arg));
        }

        /// <summary>
        /// 重置按钮回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnResetBtnClick(object obj)
        {
            // ConfigID 0 shows error 1505 and no dialog, so resetting needs an entered maze.
            if (mazeLogic.ConfigID == 0)
            {//说明没进入过迷宫呢
                LJUIUtils.Instance.ShowUIErrorInfo(1505);
                return;
            }

            LJUIUtils.Instance.ShowUIDialog(
                LJUIUtils.Instance.GetString("MazeReset"),
                LJUIUtils.Instance.GetString("Yes"),
                LJUIUtils.Instance.GetString("No"),
                DialogStyle.OK_CLOSE,
                OnResetMaze);
        }

        /// <summary>
        /// 确定重置迷宫
        /// </summary>
        /// <param name="obj"></param>
        private void OnResetMaze(object obj)
        {
            // On OK only the reset operation is sent; success is handled in OnDataChange when
            // OpMazeResetRes is reported, which re-queries and redraws.
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                    new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, new LJDtMazeLogic.OpMazeReset()));
            }
        }
        #endregion

    }
}
