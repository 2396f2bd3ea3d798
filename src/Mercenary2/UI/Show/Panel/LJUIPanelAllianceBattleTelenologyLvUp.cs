/*
 * Shows one alliance technology's stars, attribute values and book progress, and lets the player
 * spend book items on it. IntialValues binds the widgets, draws the star row and sends queries for
 * four data sets: the technology table, the player, the alliance and the master table. OnDataQuery
 * collects each reply, and FillData renders the panel only once all four are held. A click on a
 * book row sends an add-experience operation, and OnDataChange receives the result. OnDataChange
 * may freeze input while a frame effect plays, and OnUpdate ends the effect after two seconds,
 * either redrawing the stars or opening the success panel. Stars is one running count per
 * technology, where Stars/5 is the level and Stars%5 is the stage within that level.
 */
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Screen for a single technology. The technology it shows is
    /// LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo, and this panel also overwrites that
    /// value as results arrive.
    /// </summary>
    public class LJUIPanelAllianceBattleTelenologyLvUp : LJUIPanel
    {
        private LJUIScrollist scrollListBookInfo; //巻册Panel  
        private List<Widget> widgetListBookInfo;//巻册UI Widget

        private LJUIButton CloseBtn; //关闭
        private LJUILabel _lablename; //名字
        private LJUIImage _lablenameIcon; //名字图标
        private LJUILabel _lablelevel; //科技等级 
        private LJUILabel _lableAttr; //科技属性
        private LJUILabel _lableAttrEx; //(补充)科技属性

        private LJUILabel _lableUseBook; //所有升星消耗的巻册数量
        private LJUILabel _lableHaveBook; //已有巻册数量

        private LJUIProgressBar valueProcessBar; //升级满足条件的强化进度
        private LJUILabel valueProcessBarlable; //升级满足条件的强化进度lable

        LJUILabel Whitelable; //白色属性值字
        LJUILabel Greenlable; //绿色属性值字
        LJUILabel Bluelable; //蓝色属性值字
        LJUILabel Purplelable; //紫色属性值字

        /// <summary>
        /// Indexed by stage within a level, 0 to 4. Icons below the current stage are shown, and
        /// the effect at the current stage index is active.
        /// </summary>
        public LJUIImage[] imgStarIcon = new LJUIImage[5]; //每个科技的星级背景
        public GameObject[] imgStarIconTx = new GameObject[5]; //每个科技的星级背景特效
        /// <summary>
        /// Index 4 plays for a level-up. Indexes 0 to 3 play when a stage is gained inside a level.
        /// </summary>
        public GameObject[] GoStarFrame = new GameObject[5]; //每个科技的星级背景进化框

        /// <summary>
        /// While this is set, IntialValues skips querying the technology table again. Destroy
        /// clears it.
        /// </summary>
        LJDtAllianceTechnologyCfg _AllianceTechnologyCfg; //同盟科技静态表
        public LJDtAllianceMasterTab _AllianceMasterTab; //同盟科技巻册静态表
        private LJUIButton LvupStarBtn; //进阶按钮

        private LJDtPlayerMe _playerme;//玩家me
        private LJDtAlliance _alliance;//同盟背包信息

        private LJUILabel _lableAllianceHonor; //同盟荣誉
        private LJUILabel _lablePeopleHonor;//玩家贡献
        private LJUILabel _lableGold;//灵石
        private LJUIButton _btnAllianceHonor; //按钮列表1
        private LJUIButton _btnPeopleHonor;//按钮列表2
        private LJUIButton _btnGold;//按钮列表3

        /// <summary>
        /// Start time of the stage-gain effect. A value of 0 means nothing is pending, and OnUpdate
        /// finishes the effect once more than mClickEndTime seconds have passed.
        /// </summary>
        float mClickStartTime = 0.0f;
        float mClickEndTime = 2f;

        /// <summary>
        /// Same timer pair, used for the level-up effect. That effect ends by opening the success
        /// panel.
        /// </summary>
        float mClickStartTime1 = 0.0f;
        float mClickEndTime1 = 2f;

        /// <summary>
        /// Server result held back during a level-up effect. It is converted into the chosen info
        /// only when the level-up timer expires.
        /// </summary>
        LJTechnologyInfo Curinfo;
        /// <summary>
        /// One row of the book list, built from a bag item together with its item table row.
        /// </summary>
        private class BookInfo
        {
            public int nBookID;
            public int nBookIconID;
            public int nBookCount;
            /// <summary>
            /// The item table's Params parsed as an int and shown as the row's +N bonus.
            /// </summary>
            public int nBookInfo;
            public int nResType;
            public int nQuality;
        }
        /// <summary>
        /// Widget references for one scroll row. Row i is filled from BookInfo i.
        /// </summary>
        private class Widget
        {
            //一杆幡子
            public Transform trsTab;

            public LJUIButton btnIcon;    //巻册图片按钮
            public LJUIImage imgBook;      //巻册图片
            public LJUIImage imgBookpz;    //巻册品质图片
            public LJUILabel labelNumber;  //巻册数量
            public LJUILabel labelBookInfo;//巻册加的属性
            /// <summary>
            /// Destroys only the two images; the other references are simply dropped.
            /// </summary>
            public void Release()
            {
                trsTab = null;
                btnIcon = null;
                if (imgBook != null)
                {
                    imgBook.Destroy();
                    imgBook = null;
                }
                labelNumber = null;
                labelBookInfo = null;
                if (imgBookpz != null)
                {
                    imgBookpz.Destroy();
                    imgBookpz = null;
                }
            }
        }
        

        /********************************************************************
        *函数名：LJUIPanelAllianceBattleTelenologyLvUp
        *功能描述：构造函数
        *参数：   panelId 
        *返回值：null
        *********************************************************************/
        public LJUIPanelAllianceBattleTelenologyLvUp(int id)
            : base(id)
        {
            
        }

        /********************************************************************
        *函数名：IntialValues
        *功能描述：UI数据
        *参数：null
        *返回值：null
        *********************************************************************/
        public override void IntialValues()
        {
            CloseBtn = FindWidget_Quick<LJUIButton>("LJUIButtonClose");//关闭
            // Close forwards the click to the base panel's close event.
            CloseBtn.AddMsgHandler(Close);
            scrollListBookInfo = FindWidget<LJUIScrollist>("LJUIScrollPanel"); //巻册Panel  
            widgetListBookInfo = new List<Widget>();//每行UI控件
            _lableAllianceHonor = FindWidget<LJUILabel>("LJUILabelJewel1");
            _lablePeopleHonor = FindWidget<LJUILabel>("LJUILabelJewel2");
            _lableGold = FindWidget<LJUILabel>("LJUILabelJewel3");

            _btnAllianceHonor = FindWidget<LJUIButton>("LJUIButtonJewel1");
            _btnPeopleHonor = FindWidget<LJUIButton>("LJUIButtonJewel2");
            _btnGold = FindWidget<LJUIButton>("LJUIButtonJewel3");

            _lablename = FindWidget<LJUILabel>("LJUILabelEquipSum1"); //名字
            _lablenameIcon = FindWidget<LJUIImage>("LJUIImageEquipIcon1"); //名字图标
            _lablelevel = FindWidget<LJUILabel>("LJUILabelEquipName2"); //科技等级 
            _lableAttr = FindWidget<LJUILabel>("LJUILabelPrice2"); //科技属性
            _lableAttrEx = FindWidget<LJUILabel>("LJUILabelPriceAddition"); //(补充)科技属性


            Whitelable = FindWidget<LJUILabel>("LJUILabelAllianceWhite");
            Greenlable = FindWidget<LJUILabel>("LJUILabelAllianceGreen"); ;
            Bluelable = FindWidget<LJUILabel>("LJUILabelAllianceBlue"); ;
            Purplelable = FindWidget<LJUILabel>("LJUILabelAlliancePurple"); ;

            // Each format string appends a one-based index, so slot 0 binds the objects ending in
            // 1. Effect and frame objects start hidden and are switched on only by the star logic.
            for (int i = 0; i < 5; i++)
            {
                string strStar = string.Format("1LJUIImageQStar{0}", i + 1);
                imgStarIcon[i] = FindWidget<LJUIImage>(strStar); //每个科技的星级背景
                string strStarTX = string.Format("1LJUIImageQStarTX{0}",i+1);
                imgStarIconTx[i] = FindChild(strStarTX, cachedTransform).gameObject; //每个科技的星级背景特效
                UIUtils.SetActive(imgStarIconTx[i], false);
                
                string strStarFrame = string.Format("1LJUIImageQStarNatureTX{0}",i+1);
                GoStarFrame[i] = FindChild(strStarFrame, cachedTransform).gameObject; //每个科技的星级进化框
                UIUtils.SetActive(GoStarFrame[i], false);
            }



            _lableUseBook = FindWidget<LJUILabel>("LJUILabelAlliancelConsumeNature"); //所有升星消耗的巻册数量
            _lableHaveBook = FindWidget<LJUILabel>("LJUILabelAllianceNature"); //已有巻册数量

            LvupStarBtn = FindWidget<LJUIButton>("LJUIButtonRefresh"); //进阶按钮
            valueProcessBar = FindWidget<LJUIProgressBar>("LJUIProgressLeft1"); //升级满足条件的强化进度
            valueProcessBarlable = FindWidget<LJUILabel>("LJUILabelLeftTop"); //升级满足条件的强化进度

            //请求静态表数据
            if (_AllianceTechnologyCfg == null)
            {
                // Every query here answers into OnDataQuery, and rendering waits until all four
                // replies are held, so the order of the replies does not matter.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                                          new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTechnology,
                                                                           OnDataQuery,
                                                                           new LJData.QPAll()
                                                              ));
            }

            //玩家me数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                                      new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                                                                       OnDataQuery,
                                                                       new LJDtPlayer.QPBase()
                                                          ));

            //同盟信息
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery,
                    new LJDtAlliance.QPAllianceAfter()
                    ));

            //注册玩家数据监听事件
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            //注册馈赠静态表查询事件
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgAllianceMaster, OnDataQuery, new LJData.QPAll()));
            
            // Starts with zero rows. SetTechnologyBookInfo rebuilds the list once the data is
            // present.
            scrollListBookInfo.CreateItems(0, "LJUIEquip");
            //填充数据
            var info = LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo;
            // Re-enables input, which DisableUI freezes during star effects.
            LJUIUtils.Instance.EnableUI();
            // Example: nStar 2 shows icons 0 and 1 and activates effect 2. With nStar 0, no icon
            // is shown and effect 0 is active.
            for (int i = 0; i < 5; i++)
            {
                if (i < info.nStar)
                {
                    imgStarIcon[i].SetVisible(true);
                }
                else
                {
                    imgStarIcon[i].SetVisible(false);
                }

                if (i == info.nStar)
                {
                    UIUtils.SetActive(imgStarIconTx[i], true);
                }
                else
                {
                    UIUtils.SetActive(imgStarIconTx[i], false);
                }
            }
        }

        /********************************************************************
        * 同盟荣誉的tip回调
        *返回值：null
        *********************************************************************/
        private void OnAllianceHonorTipBtn(object obj)
        {
            // Toggles the shared tips panel. The key comes from the clicked button's userData and
            // the position from the alliance honour button. If the shared flag says a tip is
            // shown, the flag is cleared and the panel is hidden; otherwise the panel opens as
            // non-modal and not closing automatically.
            LJUIButton tempBtn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = tempBtn.userData;
            LJUIDataPhysicalTip.Instance.tipsLocation = _btnAllianceHonor.cachedTransform.position;
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;
            if (LJUIDataPhysicalTip.Instance.physicalTipShow)
            {
                LJUIDataPhysicalTip.Instance.physicalTipShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPhysicalTips));
            }
            else
            {
                LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
                msgArg.IsModel = false;
                msgArg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPhysicalTips, msgArg));
            }
        }

        /********************************************************************
        * 玩家贡献的tip回调
        *返回值：null
        *********************************************************************/
        private void OnPeopleHonorTipBtn(object obj)
        {
            // Same toggle as OnAllianceHonorTipBtn, anchored at the contribution button, and it
            // sets the same two coin flags.
            LJUIButton tempBtn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = tempBtn.userData;
            LJUIDataPhysicalTip.Instance.tipsLocation = _btnPeopleHonor.cachedTransform.position;
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;
            if (LJUIDataPhysicalTip.Instance.physicalTipShow)
            {
                LJUIDataPhysicalTip.Instance.physicalTipShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPhysicalTips));
            }
            else
            {
                LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
                msgArg.IsModel = false;
                msgArg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPhysicalTips, msgArg));
            }
        }

        /********************************************************************
        * 灵石的tip回调
        *返回值：null
        *********************************************************************/
        private void OnGoldTipBtn(object obj)
        {
            // Same toggle again, anchored at the gold button, with the same coin flags.
            LJUIButton tempBtn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = tempBtn.userData;
            LJUIDataPhysicalTip.Instance.tipsLocation = _btnGold.cachedTransform.position;
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;
            if (LJUIDataPhysicalTip.Instance.physicalTipShow)
            {
                LJUIDataPhysicalTip.Instance.physicalTipShow = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPhysicalTips));
            }
            else
            {
                LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
                msgArg.IsModel = false;
                msgArg.IsCloseAuto = false;
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPhysicalTips, msgArg));
            }
        }

        #region 数据加载及填充

        /********************************************************************
        *函数名：OnDataQuery
        *功能描述：数据加载
        *参数：   data 
        *返回值：null
        *********************************************************************/
        private void OnDataQuery(LJData data)
        {
            // Caches each reply by its runtime type. This one callback serves all four initial
            // queries and the player re-query made after a bag change.
            if (data is LJDtAllianceTechnologyCfg)
            {
                _AllianceTechnologyCfg = data as LJDtAllianceTechnologyCfg;
            }
            else if (data is LJDtPlayerMe)
            {
                _playerme = data as LJDtPlayerMe;
            }
            else if (data is LJDtAlliance)
            {
                _alliance = data as LJDtAlliance;
            }


            if (data is LJDtAllianceMasterCfg)
            {
                LJDtAllianceMasterCfg AllianceMasterCfg = data as LJDtAllianceMasterCfg;
                // Only tab 0 of the master table is read. It supplies the ordered list of book
                // item ids.
                _AllianceMasterTab = AllianceMasterCfg.GetTab(0) as LJDtAllianceMasterTab;
            }


            // Renders only when every source is present. After that, each later player reply
            // repaints the whole panel.
            if (_AllianceTechnologyCfg != null && _playerme != null
                && _alliance != null && _AllianceMasterTab != null)
            {
                FillData();
            }
        }
        /**********************************************
         * 获得数据回调
         *******************************************/
        public override bool SetData(LJUIData data)
        {
            if (data != null && data is LJUIDataAllianceBattle)
            {
                // The change handler for battle data is added here rather than in IntialValues,
                // and Destroy removes it.
                LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                                                     new LJMsgDtAddChangeHandler(
                                                                         LJDataGlobal.IdDtAllianceBattle, OnDataChange));
                FillData();

            }
            // Returns true for any argument, including null or data of another type.
            return true;
        }

        /********************************************************************
        *函数名：OnDataChange
        *功能描述：数据加载
        *参数：   data 
        *返回值：null
        *********************************************************************/
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // On player data, only bag-change notices matter. Each one sends a fresh player query,
            // whose reply reruns FillData through OnDataQuery.
            LJDtPlayerMe me = data as LJDtPlayerMe;
            if (me != null)
            {
                foreach (var param in changeParams)
                {
                    if (param is LJDtPlayerMe.OPBagChangeNotice)
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                                                  new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                                                                                   OnDataQuery,
                                                                                   new LJDtPlayer.QPBase()
                                                                      ));

                    }
                }
            }


            // Battle data changes carry the server's answer to ClickLvupStarBtn, with the new star
            // total and experience.
            if (data is LJDtAllianceBattle)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    //添加科技经验成功
                    if (param is LJDtAllianceBattle.OPAllianceBattleTechnologyAddExpRes)
                    {
                        //进阶了,暂时关闭按钮不能点击
                        var opParam = param as LJDtAllianceBattle.OPAllianceBattleTechnologyAddExpRes;
                        var battleTechnologyInfo = new LJTechnologyInfo();
                        battleTechnologyInfo.Id = opParam.Id;
                        battleTechnologyInfo.Stars = opParam.Stars;
                        battleTechnologyInfo.Exp = opParam.Exp;
                        
                        // Compares the new total against the stored entry, which is overwritten
                        // only at the end of this block, so it still holds the old total. Example:
                        // old Stars 9 and new 10 give levels 1 and 2, which is a level-up. Old 7
                        // and new 8 both stay at level 1.
                        if(battleTechnologyInfo.Stars/5 > LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo[battleTechnologyInfo.Id].Stars/5)
                        {
                            //暂停ui动画
                            UIUtils.SetActive(GoStarFrame[4], true);
                            // Input stays frozen and the chosen info keeps its old value until
                            // OnUpdate sees two seconds pass.
                            LJUIUtils.Instance.DisableUI();
                            mClickStartTime1 = Time.time;
                            Curinfo = battleTechnologyInfo;
                        }
                        else
                        {
                            // Inside one level, the chosen info is updated at once.
                            LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo =
                            GetClientAllianceTechnologyInfo(battleTechnologyInfo);

                            if (battleTechnologyInfo.Stars !=
                               LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo[battleTechnologyInfo.Id].Stars)
                            {
                                // Stage just reached. Example: new Stars 8 gives 3 and lights
                                // frame 2. A result of 0 starts no effect.
                                int i1 = battleTechnologyInfo.Stars % 5;
                                if (i1 > 0)
                                {
                                    UIUtils.SetActive(GoStarFrame[i1 - 1], true);
                                    LJUIUtils.Instance.DisableUI();
                                    mClickStartTime = Time.time;
                                }
                            }
                        }

                        //刷新一下数据。
                        LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo[battleTechnologyInfo.Id] = battleTechnologyInfo;
                    }
                }
            }
        }

        public override void OnUpdate()
        {
            // Both timers are checked every frame, and a start time of 0 marks a timer as idle.
            float fTimeDiff = Time.time - mClickStartTime;
            float fTimeDiff1 = Time.time - mClickStartTime1;
            if (mClickStartTime1 != 0.0f && fTimeDiff1 > mClickEndTime1)
            {
                //升级动画为2秒
                LJUIUtils.Instance.EnableUI();
                // Hides the level-up frame and effect, converts the held result and opens the
                // success panel as modal and closing automatically. Resetting the start time to 0
                // stops this block from repeating.
                UIUtils.SetActive(GoStarFrame[4], false);
                UIUtils.SetActive(imgStarIconTx[4], false);
                LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo =
                    GetClientAllianceTechnologyInfo(Curinfo);
                LJMsgUIShow.MsgArg msgArg = new LJMsgUIShow.MsgArg();
                msgArg.IsModel = true;
                msgArg.IsCloseAuto = true;
                LJGame.Instance.SendMessage(this, MsgTarget.UI,
                                                  new LJMsgUIShow(LJUIGlobal.IdAllianceBattleTelenologyLvUpSucceed, msgArg));
                mClickStartTime1 = 0.0f;
            }

            if (mClickStartTime != 0.0f && fTimeDiff > mClickEndTime)
            {
                //升星动画为2秒
                var sinfo = LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo;
                LJUIUtils.Instance.EnableUI();
                for (int j = 0; j < 5; j++)
                {
                    if (j < sinfo.nStar)
                    {
                        imgStarIcon[j].SetVisible(true);
                    }
                    else
                    {
                        imgStarIcon[j].SetVisible(false);
                    }

                    if (j == sinfo.nStar)
                    {
                        UIUtils.SetActive(imgStarIconTx[j], true);
                    }
                    else
                    {
                        UIUtils.SetActive(imgStarIconTx[j], false);
                    }
                }
                mClickStartTime = 0.0f;
            }
        }

        private LJClientTechnologyInfo GetClientAllianceTechnologyInfo(LJTechnologyInfo info)
        {
            
            // The server id is text and is converted to look up the table row. If the row is
            // missing, an object holding only default values is returned.
            int nId = System.Convert.ToInt32(info.Id); //科技id
            var cInfo = new LJClientTechnologyInfo();
            LJDtAllianceTechnologyTab tab = _AllianceTechnologyCfg.GetTab(nId) as LJDtAllianceTechnologyTab;

            if (tab != null)
            {

                cInfo.Id = nId; //科技id
                cInfo.Name = tab.Name; //科技名字

                // Example: Stars 13 gives level 2, stage 3.
                cInfo.nLevel = info.Stars / 5; //科技等级 
                cInfo.nStar = info.Stars % 5; //科技阶段 
                cInfo.nIconID = tab.IconResId; //科技图标

                List<int> vAllAttributes = null;
                List<int> vAllExp = null;

                // 根据科技等级进行判断
                switch (cInfo.nLevel)
                {
                    // Each level has its own attribute and experience lists, both indexed by
                    // stage.
                    case 0:
                        vAllAttributes = tab.Attribute0;
                        vAllExp = tab.Exp0;
                        break;

                    case 1:
                        vAllAttributes = tab.Attribute1;
                        vAllExp = tab.Exp1;
                        break;

                    case 2:
                        vAllAttributes = tab.Attribute2;
                        vAllExp = tab.Exp2;
                        break;

                    case 3:
                        vAllAttributes = tab.Attribute3;
                        vAllExp = tab.Exp3;
                        break;

                    case 4:
                        vAllAttributes = tab.Attribute4;
                        vAllExp = tab.Exp4;
                        break;
                    case 5:
                        // Level 5 reuses the level-4 lists and returns early. The required count
                        // comes from Exp4[4], and nNextAddAttr keeps its default.
                        vAllAttributes = tab.Attribute4;
                        vAllExp = tab.Exp4;
                        cInfo.nAttrValue = CalAttrValue(nId, info.Stars); //科技当前属性值 
                        cInfo.nBookCount = vAllExp[4]; //科技当前阶段需要的巻册数量 
                        cInfo.nCurBookCount = info.Exp; //科技当前拥有的巻册数量 
                        cInfo.nLevelAttr = tab.LevelAttr[4]; //成长属性
                        return cInfo;

                }
                // Example with Stars 13: the value comes from CalAttrValue(13), the growth from
                // LevelAttr[2], and the requirement from Exp2[3].
                cInfo.nAttrValue = CalAttrValue(nId, info.Stars); //科技当前属性值 

                cInfo.nLevelAttr = tab.LevelAttr[cInfo.nLevel]; //成长属性
                //科技下一星级属性描述
                cInfo.nNextAddAttr = GetNextAttrValue(nId, info.Stars);
                cInfo.nBookCount = vAllExp[cInfo.nStar];//科技当前阶段需要的巻册数量 
                cInfo.nCurBookCount = info.Exp; //科技当前拥有的巻册数量 
            }
            return cInfo;
        }

        /********************************************************************
        *函数名：GetNextAttrValue
        *功能描述：获取同盟科技下一阶段属性加成的数值
        *参数：   科技id, 当前科技等级
        *返回值：属性加成
        *********************************************************************/
        private int GetNextAttrValue(int nID, int nAllStar)
        {
            // Joins the five attribute lists without the leading 0 that CalAttrValue adds. As a
            // result, entry n is the value after the next star and entry n-1 is the current value,
            // so the result is their difference.
            int strValue = 0;
            LJDtAllianceTechnologyTab tab = _AllianceTechnologyCfg.GetTab(nID) as LJDtAllianceTechnologyTab;
            List<int> AllAttributes = new List<int>();
            AllAttributes.Clear();

            if (tab != null)
            {
                AllAttributes.AddRange(tab.Attribute0);
                AllAttributes.AddRange(tab.Attribute1);
                AllAttributes.AddRange(tab.Attribute2);
                AllAttributes.AddRange(tab.Attribute3);
                AllAttributes.AddRange(tab.Attribute4);
                int nAttCount = AllAttributes.Count;

                // Totals outside the joined table give 0.
                if (nAllStar >= nAttCount || nAllStar < 0)
                {
                    strValue = 0;
                }
                else if (nAllStar == 0)
                {
                    // From zero stars, the whole first entry is the increase, because the current
                    // value is CalAttrValue's padding 0.
                    strValue = AllAttributes[0];
                }
                else if ((nAllStar + 1) % 5 == 0 && (nAllStar + 1) / 5 > 0)
                {
                    // On the last stage of a level (totals 4, 9, 14 and so on), that level's
                    // growth attribute is also subtracted. Example: n 9 gives All[9] - All[8] -
                    // LevelAttr[1].
                    strValue = AllAttributes[nAllStar] - AllAttributes[nAllStar - 1] - tab.LevelAttr[(nAllStar / 5)];
                }
                else
                {
                    strValue = AllAttributes[nAllStar] - AllAttributes[nAllStar - 1];
                }
            }

            return strValue;
        }
        private void UpdateUIDate()
        {
            List<LJTechnologyInfo> allianceTechnologyInof = new List<LJTechnologyInfo>();
            allianceTechnologyInof.Clear();
            foreach (var value in LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo)
            {

                allianceTechnologyInof.Add(value.Value);
            }

        }

        private int CalAttrValue(int nID, int nAllStar)
        {
            // Prepends 0 to the joined lists so that the index equals the star total. Stars 0
            // yields 0, Stars 1 yields Attribute0's first entry, and totals outside the table also
            // yield 0.
            int strValue = 0;

            LJDtAllianceTechnologyTab tab = _AllianceTechnologyCfg.GetTab(nID) as LJDtAllianceTechnologyTab;
            List<int> AllAttributes = new List<int>();
            AllAttributes.Clear();
            if (tab != null)
            {
                AllAttributes.Add(0);
                AllAttributes.AddRange(tab.Attribute0);
                AllAttributes.AddRange(tab.Attribute1);
                AllAttributes.AddRange(tab.Attribute2);
                AllAttributes.AddRange(tab.Attribute3);
                AllAttributes.AddRange(tab.Attribute4);
                int nAttCount = AllAttributes.Count;
                if (nAllStar >= nAttCount || nAllStar < 0)
                {
                    strValue = 0;
                }
                else
                {
                    strValue = AllAttributes[nAllStar];
                }
            }

            return strValue;
        }

        /********************************************************************
        *函数名：FillData
        *功能描述：数据填充
        *参数：   
        *返回值：null
        *********************************************************************/
        public void FillData()
        {

            // Does nothing until a technology has been chosen. The currency labels read _alliance
            // and _playerme, which OnDataQuery fills.
            if (LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo != null)
            {
                var info = LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo;
                _lablename.SetText(LJUIUtils.Instance.GetString(info.Name));
                _lablenameIcon.SetIcon(info.nIconID);
                _lablelevel.SetText(string.Format("{0}", info.nLevel));

                _lableAttr.SetText(string.Format("{0}{1} : {2}", LJUIUtils.Instance.GetString("AllianceTelAllHero"),
                                                 LJUIUtils.Instance.GetString(info.Name), info.nAttrValue));


                // The +N shown is the gain of the next star, computed by GetNextAttrValue.
                _lableAttrEx.SetText(string.Format("+{0}", info.nNextAddAttr));

                _lableAllianceHonor.SetText(string.Format("{0}", _alliance.AllinanceHonour));
                _lablePeopleHonor.SetText(string.Format("{0}", _playerme.Honour));
                _lableGold.SetText(string.Format("{0}", _playerme.Gold));
                SetTechnologyBookInfo();

                // Shown as current/required, for example 3/10.
                valueProcessBarlable.SetText(string.Format("{0}/{1}", info.nCurBookCount, info.nBookCount));

                // With a zero requirement, the bar and colour label keep their previous state,
                // which avoids a division by zero.
                if (info.nBookCount > 0)
                {
                    float fvalue = (float)info.nCurBookCount / (float)info.nBookCount;
                    valueProcessBar.SetValue(fvalue);

                    // One-based total of the star being filled, used as the id of the
                    // number-setting row. Example: level 1, stage 2 gives 8.
                    int nStar = info.nLevel * 5 + info.nStar + 1;
                    SetLvColState(nStar, fvalue);
                }
            }
        }




        private void SetTechnologyBookInfo()
        {

            // Rows are rebuilt from scratch on every fill, so old items and widget entries are
            // cleared first.
            scrollListBookInfo.ClearItem();
            widgetListBookInfo.Clear();

            List<BookInfo> strBookInfoList = new List<BookInfo>();
            if (_AllianceMasterTab != null)
            {
                // Only books the player holds and that have an item table row become rows, kept in
                // the order of the master table's id list.
                List<int> itemIdList = _AllianceMasterTab.AllianceTechnologyBookId;
                int length = itemIdList.Count;

                for (int i = 0; i < length; i++)
                {
                    int nItemId = itemIdList[i];
                    LJDtBagItem bagItem = _playerme.GetBagItem(nItemId);

                    if (bagItem != null)
                    {
                        LJDtPItemTab itemTab = LJUIUtils.Instance.GetItemTab(nItemId);
                        if (itemTab != null)
                        {
                            BookInfo bookInfo = new BookInfo();
                            bookInfo.nBookID = nItemId;
                            bookInfo.nBookInfo = System.Convert.ToInt32(itemTab.Params);
                            bookInfo.nBookIconID = itemTab.IconResId;
                            bookInfo.nBookCount = bagItem.Number;
                            bookInfo.nResType = (int)bagItem.ResType;
                            bookInfo.nQuality = bagItem.Quality;
                            strBookInfoList.Add(bookInfo);
                        }

                    }
                }
            }



            // Items must exist before FindWidgets looks them up by name, which keeps row i bound
            // to BookInfo i.
            scrollListBookInfo.CreateItems(strBookInfoList.Count, "LJUIEquip");
            FindWidgets("LJUIEquip", scrollListBookInfo, widgetListBookInfo, strBookInfoList);



            for (int i = 0; i < strBookInfoList.Count; i++)
            {
                Widget widget = widgetListBookInfo[i];
                widget.imgBook.SetIcon(strBookInfoList[i].nBookIconID);
                widget.labelBookInfo.SetText(string.Format("+{0}", strBookInfoList[i].nBookInfo));
                widget.labelNumber.SetText(string.Format("X{0}", strBookInfoList[i].nBookCount));

                // The quality frame sprite is chosen from the bag item's type and quality.
                widget.imgBookpz.SetSpriteByName(LJUIUtils.Instance.GetItemBIconByQuality((LJItemTypeEnum)strBookInfoList[i].nResType, (byte)strBookInfoList[i].nQuality));
            }

        }


        private void FindWidgets(string itemName,
                                LJUIScrollist scrollList,
                                List<Widget> widgetList,
                                List<BookInfo> infolist)
        {
            int nLength = infolist.Count;
            for (int i = 0; i < nLength; i++)
            {
                Widget widget = new Widget();

                //每个科技的父节点
                widget.trsTab = FindChild(itemName + i, cachedTransform);
                // Rows are named by appending the index, as in LJUIEquip0 and LJUIEquip1. The book
                // id goes into userData as text, and ClickLvupStarBtn parses it back.
                widget.btnIcon = scrollList.FindWidget<LJUIButton>(itemName + i, "LJUIButtonSelectEquip");
                widget.btnIcon.userData = infolist[i].nBookID.ToString();
                widget.btnIcon.AddMsgHandler(ClickLvupStarBtn);
                widget.imgBook = scrollList.FindWidget<LJUIImage>(itemName + i, "LJUIImageEquipIcon");
                widget.imgBookpz = scrollList.FindWidget<LJUIImage>(itemName + i, "LJUIImageEquipSide");
                widget.labelNumber = scrollList.FindWidget<LJUILabel>(itemName + i, "LJUILabelEquipSum");
                widget.labelBookInfo = scrollList.FindWidget<LJUILabel>(itemName + i, "LJUILabelEquipSumNature2");
                widgetList.Add(widget);
            }
        }

        private void SetLvColState(int nStar, float fValue)
        {
            // Stays white when no number-setting row exists or when no range matches.
            int color = 1;
            LJDtPNumberSettingTab tab = LJUIUtils.Instance.GetNumberSettingTab(nStar);

            if (tab != null)
            {
                // TechnologyUpRate is a comma list of low|high|rate triples. The first triple with
                // low <= fValue < high sets val; otherwise val stays 0. Example: fValue 0.5 with
                // 0.4|0.6|30 gives 30.
                string[] changeVals = tab.TechnologyUpRate.Split(',');
                float val = 0.0f;
                for (int i = 0; i < changeVals.Length; i++)
                {
                    string[] t = changeVals[i].Split('|');
                    // A triple with fewer than three parts ends the method and leaves all four
                    // labels as they were.
                    if (t.Length < 3)
                    {
                        return;
                    }
                    //取出每个值
                    float fValue1 = (float)System.Convert.ToDouble(t[0], System.Globalization.CultureInfo.InvariantCulture);
                    float fValue2 = (float)System.Convert.ToDouble(t[1], System.Globalization.CultureInfo.InvariantCulture);
                    float fValue3 = (float)System.Convert.ToDouble(t[2], System.Globalization.CultureInfo.InvariantCulture);
                    if (fValue >= fValue1 && fValue < fValue2)
                    {
                        val = fValue3;
                        break;
                    }
                }

                // TechnologyUpColor maps val the same way but tests low < val <= high. Example:
                // 20|40|3 turns val 30 into colour 3.
                string[] colors = tab.TechnologyUpColor.Split(',');
                for (int i = 0; i < colors.Length; i++)
                {
                    string[] t = colors[i].Split('|');
                    if (t.Length < 3)
                    {
                        return;
                    }
                    //取出每个值
                    float fValue1 = (float)System.Convert.ToDouble(t[0], System.Globalization.CultureInfo.InvariantCulture);
                    float fValue2 = (float)System.Convert.ToDouble(t[1], System.Globalization.CultureInfo.InvariantCulture);
                    int nColor = System.Convert.ToInt32(t[2]);
                    if (val > fValue1 && val <= fValue2)
                    {
                        color = nColor;
                        break;
                    }
                }
            }

            // Exactly one of the four labels is shown for colours 1 to 4. Any other number leaves
            // the labels unchanged.
            if (color == 1)
            {
                Whitelable.SetVisible(true);
                Greenlable.SetVisible(false);
                Bluelable.SetVisible(false);
                Purplelable.SetVisible(false);
            }
            else if (color == 2)
            {
                Whitelable.SetVisible(false);
                Greenlable.SetVisible(true);
                Bluelable.SetVisible(false);
                Purplelable.SetVisible(false);
            }
            else if (color == 3)
            {
                Whitelable.SetVisible(false);
                Greenlable.SetVisible(false);
                Bluelable.SetVisible(true);
                Purplelable.SetVisible(false);
            }
            else if (color == 4)
            {
                Whitelable.SetVisible(false);
                Greenlable.SetVisible(false);
                Bluelable.SetVisible(false);
                Purplelable.SetVisible(true);
            }
        }

        #endregion

        #region 回掉函数

        /********************************************************************
        *函数名：ClickLvupStarBtn
        *功能描述：点击升级回调
        *参数：   null
        *返回值：null
        *********************************************************************/
        public void ClickLvupStarBtn(object data)
        {
            // Spending is refused with an error once the technology's level reaches the alliance
            // level.
            if (LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo.nLevel >= _alliance.Level)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(216, string.Empty);
                return;
            }

            var temp = data as LJUIButton;
            int id = System.Convert.ToInt32(temp.userData);

            // Each click sends one unit of the clicked book. The result returns as
            // OPAllianceBattleTechnologyAddExpRes in OnDataChange.
            Dictionary<int, int> itemInfos = new Dictionary<int, int>();
            itemInfos[id] = 1;

            var info = LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo;
            LJDtAllianceBattle.OPAllianceBattleTechnologyAddExp param = new LJDtAllianceBattle.OPAllianceBattleTechnologyAddExp();
            param.Id = info.Id.ToString();
            param.ItemInfos = itemInfos;

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                                        new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, param));
        }
        public void Close(object data)
        {
            // The base panel handles the close event.
            SendMessage(CloseBtnClickEvent);
        }
        #endregion

        #region 销毁函数

        public override void Destroy()
        {
            // Removes both change handlers, including the battle handler added in SetData, so no
            // callbacks reach the panel after teardown.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
 new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));

            CloseBtn = null;
            _lablename = null;
            _lablelevel = null;
            _lableAttr = null;
            _lableUseBook = null;
            _lableHaveBook = null;
            scrollListBookInfo = null;
            if (widgetListBookInfo != null)
            {
                // Widget.Release destroys each row's images before the list is dropped.
                for (int i = 0; i < widgetListBookInfo.Count; ++i)
                {
                    widgetListBookInfo[i].Release();
                    widgetListBookInfo[i] = null;
                }

                widgetListBookInfo.Clear();
                widgetListBookInfo = null;
            }
            for (int i = 0; i < imgStarIcon.Length; i++)
            {
                // Star icons are destroyed, while the effect and frame objects below are only
                // dereferenced.
                imgStarIcon[i].Destroy();
                imgStarIcon[i] = null;
            }

            imgStarIcon = null;
            for (int i = 0; i < imgStarIconTx.Length; i++)
            {
                imgStarIconTx[i] = null;
            }
            for (int i = 0; i < GoStarFrame.Length; i++)
            {
                GoStarFrame[i] = null;
            }
           
            if (_lablenameIcon != null)
            {
                _lablenameIcon.Destroy();
                _lablenameIcon = null;
            }

            _playerme = null;
            _alliance = null;

            _AllianceTechnologyCfg = null;
            // The base teardown runs last, after this panel's own references are released.
            base.Destroy();
        }

        #endregion
    }
}
