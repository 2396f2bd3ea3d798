/*
 * Lists the alliance technologies, each with its icon, level against the alliance level cap,
 * attribute total and star progress. IntialValues wires the buttons and sends three data queries.
 * OnDataQuery stores each reply and calls FillData only once the technology config, player and
 * alliance are all held; SetData applies the same gate. FillData rebuilds one scroll row per entry
 * in LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo, converting each server record
 * with the config tables. Clicking a row stores that converted record in the singleton for the
 * level-up panels, then switches panels unless the technology already sits at the alliance level.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceBattleTelenologymain : LJUIPanel
    {
        /// <summary>
        /// Holds the widget references for one scroll row. Release destroys the star images and
        /// drops every reference.
        /// </summary>
        class Widget
        {
            public Transform trsTab;
            public LJUIImage ScienceIcon;
            public LJUILabel labelEquip;
            public LJUILabel labelLevel;
            public LJUILabel labelAddAttr;
            /// <summary>
            /// Both arrays are sized 5, and CreateWrapper indexes them from 0 to nMaxStar - 1, so
            /// the two sizes must stay equal to nMaxStar.
            /// </summary>
            public LJUIImage[] imgStarIcon = new LJUIImage[5];
            public GameObject[] imgStarIconTx = new GameObject[5];

            public void Release()
            {
                trsTab = null;
                ScienceIcon = null;
                labelEquip = null;
                labelLevel = null;
                labelAddAttr = null;
                for (int i = 0; i < imgStarIcon.Length; i++)
                {
                    if (imgStarIcon[i] != null)
                    {
                        imgStarIcon[i].Destroy();
                        imgStarIcon[i] = null;
                    }
                }
                // After this line imgStarIcon is null, so Release may run only once per Widget. A
                // second call would throw on imgStarIcon.Length.
                imgStarIcon = null;

                // The star effect objects are only dereferenced here, not destroyed.
                for (int i = 0; i < imgStarIconTx.Length; i++)
                {
		            if (imgStarIconTx[i] != null)
		            {
			            imgStarIconTx[i] = null;
		            }
	            }
            }
        }
        int nMaxStar = 5;
        /// <summary>
        /// Set from the alliance Level in OnDataQuery and used as the level cap by the row labels
        /// and ClickItem. It stays 0 until the alliance reply arrives.
        /// </summary>
        int nMaxLevel = 0;
        private LJUIButton CloseBtn;
        public LJUIScrollist _scrollListItem = null;

        private LJDtPlayerMe _playerme;
        private LJDtAlliance _alliance;
        private List<Widget> _AllianceScieneList = new List<Widget>();
        private LJUILabel _lableAllianceHonor;
        private LJUILabel _lablePeopleHonor;
        private LJUILabel _lableGold;
        private LJUIButton RuleInfo;
        private LJUIButton _btnAllianceHonor;
        private LJUIButton _btnPeopleHonor;
        private LJUIButton _btnGold;
        private LJDtAllianceTechnologyCfg _AllianceTechnologyCfg;
        public LJUIPanelAllianceBattleTelenologymain(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            CloseBtn = FindWidget_Quick<LJUIButton>("LJUIButtonClose", null);
            CloseBtn.AddMsgHandler(Close);

            _lableAllianceHonor = this.FindWidget<LJUILabel>("LJUILabelJewel1");
            _lablePeopleHonor = this.FindWidget<LJUILabel>("LJUILabelJewel2");
            _lableGold = this.FindWidget<LJUILabel>("LJUILabelJewel3");
            RuleInfo = this.FindWidget<LJUIButton>("LJUIButtonState");
            _btnAllianceHonor = this.FindWidget<LJUIButton>("LJUIButtonJewel1");
            _btnPeopleHonor = this.FindWidget<LJUIButton>("LJUIButtonJewel2");
            _btnGold = this.FindWidget<LJUIButton>("LJUIButtonJewel3");

            _btnAllianceHonor.userData = "HonourDevote";
            _btnPeopleHonor.userData = "AllinaceHonourDevote";

            RuleInfo.AddMsgHandler(Rule);
            _btnAllianceHonor.AddMsgHandler(OnAllianceHonorTipBtn);
            _btnPeopleHonor.AddMsgHandler(OnPeopleHonorTipBtn);

            _scrollListItem = this.FindWidget<LJUIScrollist>("LJUIAllianceScience");

            // The config is requested only while not yet held. All three replies come back through
            // OnDataQuery.
            if (_AllianceTechnologyCfg == null)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTechnology, OnDataQuery, new LJData.QPAll()));
            }

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAlliance, OnDataQuery, new LJDtAlliance.QPAllianceAfter()));
        }

        /// <summary>
        /// 战盟荣誉提示按钮
        /// </summary>
        /// <param name="obj"></param>
        private void OnAllianceHonorTipBtn(object obj)
        {
            // Stores this button's key and an anchor position in the shared tip singleton, then
            // toggles. If physicalTipShow is set, the flag is cleared and the tips UI hidden;
            // otherwise the tips UI is shown non-modal and without auto-close.
            LJUIButton _tempBtn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = _tempBtn.userData;
            LJUIDataPhysicalTip.Instance.tipsLocation = _btnPeopleHonor.cachedTransform.position;
            LJUIDataPhysicalTip.Instance.showAllianceCoin = true;
            LJUIDataPhysicalTip.Instance.showAlliancePlayerCoin = false;

            if(LJUIDataPhysicalTip.Instance.physicalTipShow)
            {
                LJUIDataPhysicalTip.Instance.physicalTipShow = false;

                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIPhysicalTips));
            }
            else
            {
                LJMsgUIShow.MsgArg arg1 = new LJMsgUIShow.MsgArg();
                arg1.IsModel = false;
                arg1.IsCloseAuto = false;

                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPhysicalTips, arg1));
            }
        }
        /// <summary>
        /// 个人荣誉提示按钮
        /// </summary>
        /// <param name="obj"></param>
        private void OnPeopleHonorTipBtn(object obj)
        {
            // Same toggle as OnAllianceHonorTipBtn, anchored at the gold button's position.
            LJUIButton _tempBtn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = _tempBtn.userData;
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
                LJMsgUIShow.MsgArg arg1 = new LJMsgUIShow.MsgArg();
                arg1.IsModel = false;
                arg1.IsCloseAuto = false;

                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPhysicalTips, arg1));
            }
        }
        /// <summary>
        /// 金币最大值提示tip
        /// </summary>
        /// <param name="obj"></param>
        private void OnGoldTipBtn(object obj)
        {
            // Same toggle again, keyed by the clicked button's userData.
            LJUIButton _tempBtn = obj as LJUIButton;
            LJUIDataPhysicalTip.Instance.showAllianceTipKey = _tempBtn.userData;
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
                LJMsgUIShow.MsgArg arg1 = new LJMsgUIShow.MsgArg();
                arg1.IsModel = false;
                arg1.IsCloseAuto = false;

                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPhysicalTips, arg1));
            }
        }
        /// <summary>
        /// 战盟龙纹规则提示
        /// </summary>
        /// <param name="data"></param>
        public void Rule(object data)
        {
            // The rule type is stored in the LJUIDataSign singleton before the modal, auto-closing
            // tips UI is opened.
            LJUIDataSign.Instance.wordsTipsType = WordsTipsType.AllianceBattleTechnolgyRule;

            LJMsgUIShow.MsgArg arg1 = new LJMsgUIShow.MsgArg();
            arg1.IsModel = true;
            arg1.IsCloseAuto = true;

            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUITipsInfo, arg1));
        }

        /// <summary>
        /// 这里主要是战盟科技的等级问题处理
        /// </summary>
        /// <param name="data"></param>
        private void OnDataQuery(LJData data)
        {
            // The type of the reply decides which field it fills. The alliance reply also sets
            // nMaxLevel.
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

                nMaxLevel = _alliance.Level;
            }
            // Any reply that arrives after all three are held runs FillData again, which rebuilds
            // the whole list.
            if (_AllianceTechnologyCfg != null && _playerme != null && _alliance != null)
            {
                FillData();
            }
        }
        /// <summary>
        /// This also fills the list, but only once the three query answers have arrived.
        /// </summary>
        public override bool SetData(LJUIData data)
        {
            // Same gate as OnDataQuery, so an early SetData is harmless: the list is built later,
            // when the last query reply completes the set.
            if (data != null && data is LJUIDataAllianceBattle
                && _AllianceTechnologyCfg != null && _playerme != null && _alliance != null)
            {
                FillData();
            }
            return true;
        }

        public void FillData()
        {
            // Clearing the rows and the row cache first keeps repeated FillData calls from
            // stacking duplicate rows.
            _scrollListItem.ClearItem();
            _AllianceScieneList.Clear();

            // By the code, _lableAllianceHonor shows the player's Honour and _lablePeopleHonor
            // shows the alliance's AllinanceHonour.
            _lableAllianceHonor.SetText(string.Format("{0}", _playerme.Honour), 0);
            _lablePeopleHonor.SetText(string.Format("{0}", _alliance.AllinanceHonour), 0);
            _lableGold.SetText(string.Format("{0}", _playerme.Gold), 0);

            FillAllianceScienceWrapper();

            // The layout is refreshed only after every row has been created and filled.
            _scrollListItem.RefreshLayout();
        }
        public void Close(object data)
        {
            SendMessage(CloseBtnClickEvent);
        }

        public override void Destroy()
        {
            _playerme = null;
            _scrollListItem = null;
            CloseBtn = null;
            // Each row is released and then the list is set to null, so FillData must not run
            // after Destroy.
            if (_AllianceScieneList != null)
            {
                for (int i = 0; i < _AllianceScieneList.Count; i++)
                {
                    _AllianceScieneList[i].Release();
                    _AllianceScieneList[i] = null;
                }
                _AllianceScieneList.Clear();
                _AllianceScieneList = null;
            }

            base.Destroy();
        }

        private void FillAllianceScienceWrapper()
        {
            // Copies the dictionary values in enumeration order. The row index i becomes the
            // button's userData, and ClickItem re-enumerates the dictionary to find the record by
            // that index, so both rely on the same enumeration order.
            List<LJTechnologyInfo> AllianceBattleTechnologyInfoList = new List<LJTechnologyInfo>();
            foreach (var i in LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo)
            {
                AllianceBattleTechnologyInfoList.Add(i.Value);
            }
            int AllianceBattleTechnologyInfoListSize = LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo.Count;
            // Rows are created under the prefix "Item", and CreateWrapper finds each one as "Item"
            // plus its index.
            _scrollListItem.CreateItems(AllianceBattleTechnologyInfoListSize, "Item");
            for (int i = 0; i < AllianceBattleTechnologyInfoListSize; i++)
            {
                LJClientTechnologyInfo _TechnologyInfo = GetClientAllianceTechnologyInfo(AllianceBattleTechnologyInfoList[i]);
                CreateWrapper(i, _TechnologyInfo);
            }
        }

        /// <summary>
        /// 讲服务器的科技等级信息改变为自己需要的信息
        /// </summary>
        private LJClientTechnologyInfo GetClientAllianceTechnologyInfo(LJTechnologyInfo info)
        {
            int nServiceID = System.Convert.ToInt32(info.Id);
            LJClientTechnologyInfo TechnologyInfo = new LJClientTechnologyInfo();

            // If no tab exists for this id, the returned object keeps all its default field
            // values.
            LJDtAllianceTechnologyTab tabInfo = _AllianceTechnologyCfg.GetTab(nServiceID) as LJDtAllianceTechnologyTab;
            if (tabInfo != null)
            {
                TechnologyInfo.Id = nServiceID;
                TechnologyInfo.Name = tabInfo.Name;
                // Stars counts total stars, five per level. For example, Stars 12 gives level 2
                // with star 2, and Stars 25 gives level 5 with star 0.
                TechnologyInfo.nLevel = info.Stars / 5;
                TechnologyInfo.nStar = info.Stars % 5;
                TechnologyInfo.nIconID = tabInfo.IconResId;
                //属性加成
                List<int> lstAttribute = null;//属性列表
                List<int> lstExp = null;//升级需要的兵书数量列表
                List<int> lstLvAttr = null;//整级属性列表
                // The level picks that level's attribute and book tables. Level 5 is the top: it
                // reuses the level-4 tables, reads the last book entry, and returns early without
                // setting nNextAddAttr.
                switch (TechnologyInfo.nLevel)
                {
                    case 0: lstAttribute = tabInfo.Attribute0; lstExp = tabInfo.Exp0; break;
                    case 1: lstAttribute = tabInfo.Attribute1; lstExp = tabInfo.Exp1; break;
                    case 2: lstAttribute = tabInfo.Attribute2; lstExp = tabInfo.Exp2; break;
                    case 3: lstAttribute = tabInfo.Attribute3; lstExp = tabInfo.Exp3; break;
                    case 4: lstAttribute = tabInfo.Attribute4; lstExp = tabInfo.Exp4; break;
                    case 5: lstAttribute = tabInfo.Attribute4; lstExp = tabInfo.Exp4;
                        TechnologyInfo.nAttrValue = CalAttrValue(nServiceID, info.Stars);
                        TechnologyInfo.nBookCount = lstExp[4];
                        TechnologyInfo.nCurBookCount = info.Exp;
                        return TechnologyInfo;
                }

                // nBookCount is read at index nStar (0 to 4), so each Exp table needs at least
                // five entries.
                TechnologyInfo.nAttrValue = CalAttrValue(nServiceID, info.Stars);
                TechnologyInfo.nNextAddAttr = GetNextAttrValue(nServiceID, info.Stars);
                TechnologyInfo.nBookCount = lstExp[TechnologyInfo.nStar];
                TechnologyInfo.nCurBookCount = info.Exp;
            }

            return TechnologyInfo;
        }
        //获得下次升级属性提升了多少，返回0则不升级了
        private int GetNextAttrValue(int nID, int nAllStar)
        {
            int nNextAttrValue = 0;

            LJDtAllianceTechnologyTab tabInfo = _AllianceTechnologyCfg.GetTab(nID) as LJDtAllianceTechnologyTab;
            List<int> lstAttr = new List<int>();
            if (tabInfo != null)
            {
                lstAttr.AddRange(tabInfo.Attribute0);
                lstAttr.AddRange(tabInfo.Attribute1);
                lstAttr.AddRange(tabInfo.Attribute2);
                lstAttr.AddRange(tabInfo.Attribute3);
                lstAttr.AddRange(tabInfo.Attribute4);

                int nCount = lstAttr.Count;
                if (nAllStar >= nCount || nAllStar < 0)
                {
                    nNextAttrValue = 0;
                }
                else if (nAllStar == 0)
                {
                    nNextAttrValue = lstAttr[0];
                }
                else if ((nAllStar + 1) % 5 == 0 && (nAllStar + 1) / 5 > 0)
                {
                    nNextAttrValue = lstAttr[nAllStar] - lstAttr[nAllStar - 1] - tabInfo.LevelAttr[nAllStar / 5];
                }
                else
                {
                    nNextAttrValue = lstAttr[nAllStar] - lstAttr[nAllStar - 1];
                }
            }

            return nNextAttrValue;
        }
        //应该传入整颗星的数量
        private int CalAttrValue(int nID, int nAllStar)
        {
            int nAttrValue = 0;

            LJDtAllianceTechnologyTab tabInfo =  _AllianceTechnologyCfg.GetTab(nID) as LJDtAllianceTechnologyTab;
            List<int> lstAttr = new List<int>();
            if (tabInfo != null)
            {
                lstAttr.Add(0);
                lstAttr.AddRange(tabInfo.Attribute0);
                lstAttr.AddRange(tabInfo.Attribute1);
                lstAttr.AddRange(tabInfo.Attribute2);
                lstAttr.AddRange(tabInfo.Attribute3);
                lstAttr.AddRange(tabInfo.Attribute4);

                int nCount = lstAttr.Count;
                if (nAllStar >= nCount || nAllStar < 0)
                {
                    nAttrValue = 0;
                }
                else
                {
                    nAttrValue = lstAttr[nAllStar];
                }
            }

            return nAttrValue;
        }

        void ClickItem(object obj){  
            LJUIButton _tempLJUIButton = obj as LJUIButton;
            // userData holds the row index set in CreateWrapper, which is used to find the same
            // record again in the dictionary.
            int data = System.Convert.ToInt32( _tempLJUIButton.userData);
            List<LJTechnologyInfo> AllianceBattleTechnologyInfoList = new List<LJTechnologyInfo>();
            foreach (var i in LJUIDataAllianceBattle.Instance.allianceBattleTechnologyInfo)
            {
                AllianceBattleTechnologyInfoList.Add(i.Value);
            }
            // This stored record is what the level-up panels read, including the result panel's
            // FillData.
            LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo = GetClientAllianceTechnologyInfo(AllianceBattleTechnologyInfoList[data]);
            // For example, with alliance level 3, a technology at level 3 shows error 216 and the
            // panel stays open.
            if (LJUIDataAllianceBattle.Instance._chooseAllianceTelInfo.nLevel >= nMaxLevel)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(216, string.Empty);
            }
            else
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdAllianceBattleTelenologymain);
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdAllianceBattleTelenologyLvUp);
            }
        }

        private void CreateWrapper(int groupIndex, LJClientTechnologyInfo TechnologyInfo)
        {
            Widget panel = new Widget();

            // The row name must match the prefix passed to CreateItems in
            // FillAllianceScienceWrapper.
            string tabName = "Item" + groupIndex;
            panel.trsTab = FindChild(tabName, this.cachedTransform, false);

            panel.ScienceIcon = _scrollListItem.FindWidget<LJUIImage>(tabName, "LJUIImageEquipIcon1");
            panel.labelEquip = _scrollListItem.FindWidget<LJUILabel>(tabName, "LJUILabelEquipSum1");
            panel.labelLevel = _scrollListItem.FindWidget<LJUILabel>(tabName, "LJUILabelEquipName1");
            panel.labelAddAttr = _scrollListItem.FindWidget<LJUILabel>(tabName, "LJUILabelPrice1");

            //启动、选中状态
            for (int i = 0; i < nMaxStar; i++)
            {
                int index = i + 1;
                string strStarIcon = "1LJUIImageQStar" + index;
                panel.imgStarIcon[i] = _scrollListItem.FindWidget<LJUIImage>(tabName, strStarIcon);

                string strStarIconTx = "1LJUIImageQStarTX" + index;
                panel.imgStarIconTx[i] = FindChild(strStarIconTx, panel.trsTab, false).gameObject;
                UIUtils.SetActive(panel.imgStarIconTx[i], false);
            }

            LJUIButton panelItemClick = _scrollListItem.FindWidget<LJUIButton>(tabName, "LJUIButtonSelectGoods1");
            // The row index travels through userData to ClickItem.
            panelItemClick.userData = groupIndex.ToString();

            panelItemClick.AddMsgHandler(ClickItem);

            panel.ScienceIcon.SetIcon(TechnologyInfo.nIconID);
            panel.labelEquip.SetText(LJUIUtils.Instance.GetString(TechnologyInfo.Name));
            // Shows the current level against the alliance level, for example "… 2/3".
            panel.labelLevel.SetText(string.Format("{0} {1}/{2}",
                LJUIUtils.Instance.GetString("AllianceTelCurLevel"),
                TechnologyInfo.nLevel, nMaxLevel));
            panel.labelAddAttr.SetText(string.Format("{0}{1}+{2}",
                LJUIUtils.Instance.GetString("AllianceTelAllHero"),
                LJUIUtils.Instance.GetString(TechnologyInfo.Name),
                TechnologyInfo.nAttrValue));

            // Stars before nStar are visible, and the effect marks slot nStar, the next star to
            // earn. For example, nStar 2 shows stars 0 and 1 with the effect on slot 2. A whole
            // level, including the top, gives nStar 0 and puts the effect on the first slot.
            for (int i = 0; i < nMaxStar;i++)
            {
                if (i < TechnologyInfo.nStar)
                {
                    panel.imgStarIcon[i].SetVisible(true);
                }
                else
                {
                    panel.imgStarIcon[i].SetVisible(false);
                }

                if (i == TechnologyInfo.nStar)
                {
                    UIUtils.SetActive(panel.imgStarIconTx[i], true); 
                }
                else
                {
                    UIUtils.SetActive(panel.imgStarIconTx[i], false); 
                }

            }
            
            // The row is kept so that Destroy can release it.
            _AllianceScieneList.Add(panel);
        }
    }
}
