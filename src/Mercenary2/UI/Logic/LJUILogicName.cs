/*
 * Drives the player naming panel. It loads the random name config and the player's own data,
 * builds adjective and name lists from the config, and shows the panel with the shared
 * LJUIDataSetting once both replies are in. A PanelShow that arrives before the data is recorded
 * in isDelayShow and served when the data arrives. The random button joins one random adjective
 * and one random name into PlayerName. Ok sends a rename only when that name is non-empty and
 * differs from the current one, then hides the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic 
{
    public class LJUILogicName : LJUILogic
    {
        private LJUIPanelName namePanel;
        private LJDtCRandomNameCfg randomNameCfg;

        /// <summary>
        /// Adjectives taken from the config tabs, with empty entries skipped. The list is rebuilt
        /// each time a query reply arrives while both data sets are present.
        /// </summary>
        private List<string> randomAdj = new List<string>();

        private List<string> randomName = new List<string>();

        /// <summary>
        /// isDataOk becomes true once both queries have answered. isDelayShow records a show
        /// request that came before that point.
        /// </summary>
        private bool isDataOk = false;
        private bool isDelayShow = false;

        /// <summary>
        /// Player data from the PlayerMe query; OnClickOkBtn compares the entered name against its
        /// Name.
        /// </summary>
        private LJDtPlayerMe pdt; 
        
        public LJUILogicName(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if(base.Initial())
            {
                namePanel = (LJUIPanelName)Panel;
                
                //--------------------------------------------添加面板消息处理
                Panel.AddMsgHandler(OnPanelMsgHandler);
                
                //加载随机名字
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgRandomName,
                    OnDataQuery, new LJData.QPAll()));
                
                //加载玩家名字
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, 
                    new DataQueryHandler(OnDataQuery), new LJDtPlayer.QPBase()));

                return true;
            }
            return false;
        }
        #region Ent Handler functions
        private void OnPanelMsgHandler(System.Object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
            }
            else if (obj is System.String)
            {
                string str = (System.String)obj;
                ProcessPanelMessage(str);
            }
        }
        #endregion

        /// <summary>
        /// Both queries share this callback, and each reply stores its own data. The lists are
        /// built only once both are present, whichever reply comes last.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtCRandomNameCfg)
            {
                this.randomNameCfg = (LJDtCRandomNameCfg)data;
            }
            if(data is LJDtPlayerMe)
            {
                pdt = (LJDtPlayerMe)data;
            }

            if (randomNameCfg == null || pdt == null)
                return;

            isDataOk = true;

            int count = randomNameCfg.GetTabCount();
            randomAdj.Clear();
            randomName.Clear();

            // Tabs are read with indices 1 through count; for example, a count of 3 reads tabs 1,
            // 2 and 3. An empty adjective or name in a tab is simply not added.
            for (int i = 1; i <= count; ++i)
            {
                LJDtCRandomNameTab data1 = randomNameCfg.GetTab(i) as LJDtCRandomNameTab;
                string adj = (data1 as LJDtCRandomNameTab).Adj;
                string name = (data1 as LJDtCRandomNameTab).Name;

                if (!string.IsNullOrEmpty(adj))
                    randomAdj.Add(adj);
                if (!string.IsNullOrEmpty(name))
                    randomName.Add(name);
            }

            // A show requested before the data arrived is served now.
            if (isDelayShow)
            {
                OnShow();
            }
        }

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    {
                        // If the data is not ready, the show is deferred and OnDataQuery performs
                        // it later.
                        if (isDataOk)
                            OnShow();
                        else
                            isDelayShow = true;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// 处理按钮点击消息
        /// </summary>
        /// <param name="message"></param>
        private void ProcessPanelMessage(string message)
        {
            if (message.CompareTo("OkBtnClickEvent") == 0)
            {
                OnClickOkBtn();
            }
            else if (message.CompareTo("CloseBtnClickEvent") == 0)
            {
                OnClickCancelBtn();
            }
            else if (message.CompareTo("RandomBtnClickEvent") == 0)
            {
                OnClickRandomBtn();
            }
        }

        private void OnShow()
        {
            namePanel.SetData(LJUIDataSetting.Instance);
        }

        private void OnClickOkBtn()
        {
            // A rename is sent only for a non-empty name that differs from the player's current
            // Name. The panel is hidden either way.
            if (!string.IsNullOrEmpty(LJUIDataSetting.Instance.PlayerName)
           && LJUIDataSetting.Instance.PlayerName != pdt.Name)
            {
                LJDtPlayer.OPCharRename adt = new LJDtPlayer.OPCharRename();
                adt.Name = LJUIDataSetting.Instance.PlayerName;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, adt));

            }
            HidePanel();
        }

        private void OnClickCancelBtn()
        {
            // Cancel closes the panel only when the panel's isFistOpen flag is false; otherwise
            // the click does nothing.
            if(!namePanel.isFistOpen)
                HidePanel();
        }

        private void OnClickRandomBtn()
        {
            // -1 marks an empty list. Random.Range with int arguments excludes the upper bound, so
            // any index drawn stays inside its list.
            int randomAdjIndex = -1;
            if(randomAdj.Count != 0)
                randomAdjIndex = UnityEngine.Random.Range(0, randomAdj.Count);
            int randomNameIndex = -1;
            if(randomName.Count != 0)
                randomNameIndex = UnityEngine.Random.Range(0, randomName.Count);

            // Example: with 4 adjectives and no names, PlayerName becomes one adjective alone.
            // With both lists empty, it becomes an empty string.
            LJUIDataSetting.Instance.PlayerName = (randomAdjIndex == -1 ? string.Empty : randomAdj[randomAdjIndex]) 
                                                    + (randomNameIndex == -1 ? string.Empty : randomName[randomNameIndex]);
            // The panel data is set again so the new PlayerName is passed to the panel.
            OnShow();
        }

        private void HidePanel()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMainName);
        }
    }
}
