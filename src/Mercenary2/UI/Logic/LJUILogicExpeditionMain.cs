/*
 * Runs the expedition main panel. Initial queries hero config, player, VIP config and expedition
 * mission config, and registers change handlers. The expedition data itself is queried with
 * Refresh set when the panel is shown or a map refresh is requested. Every query reply lands in
 * OnDataQuery, which caches the object and continues only once all five objects are loaded. It
 * then fills the shared LJUIDataExpedition singleton with revive cost, mission rewards, reset
 * counts, mission index and friendly and enemy hero status, and hands it to the panel. A reset
 * result in OnDataChange clears enemy info and queries again, so the same path redraws the panel.
 */
using System.Collections.Generic;

using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Main;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using LogicBattleTool;
using UnityEngine;
namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicExpeditionMain : LJUILogic
    {
        private LJUIPanelExpeditionMain expeditionPanel;
        private LJDtVipCfg vidCfg;
        /// <summary>
        /// Read in UpdateData from the VIP tab for the player's VIP level. FillDatas subtracts
        /// dte.ResetTimes from it to get LeftTimes.
        /// </summary>
        private byte MaxResetCount;
        private LJDtPlayerMe pdt;
        private LJDtExpedition dte;
        private LJDtExpeditionMissionCfg expeditionCfg;
        private LJDtHeroCfg heroCfg;
        /// <summary>
        /// True means an enemy is loaded. It is set only by FillDatas, and OnStartClick refuses to
        /// start while it is false.
        /// </summary>
        private bool isNoEnemy;
        /// <summary>
        /// Set when FillDatas sends its one refresh query for a pending expedition reset. Nothing
        /// in this class clears it, so each instance sends that query at most once.
        /// </summary>
        private bool isSendRefresh;

        public LJUILogicExpeditionMain(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                expeditionPanel = (LJUIPanelExpeditionMain)this.Panel;
                // Replies can arrive in any order, and all of them go to OnDataQuery, which waits
                // until every cached object is set.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero,
                        new DataQueryHandler(this.OnDataQuery), new LJData.QPAll()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                        new DataQueryHandler(this.OnDataQuery), new LJDtPlayer.QPHero()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtExpediton,
                        new DataChangeHandler(this.OnDataChange)));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgVip,
                            new DataQueryHandler(this.OnDataQuery), new LJData.QPAll()));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe,
                            new DataChangeHandler(this.OnDataChange)));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgExpedition,
                            new DataQueryHandler(this.OnDataQuery), new LJData.QPAll()));

                // Panel events come through OnPanelMsgHandler as either a PanelBaseMessage value
                // or an event-name string.
                Panel.AddMsgHandler(this.OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                LJUIDefine.PanelBaseMessage message = (LJUIDefine.PanelBaseMessage)(int)obj;
                if (message == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    // Each time the panel is shown, expedition data is requested with Refresh set.
                    // The reply goes to OnDataQuery, which redraws the panel once the other data
                    // is loaded.
                    LJDtExpedition.QPExpeditionInfo param = new LJDtExpedition.QPExpeditionInfo();
                    param.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton,
                        new DataQueryHandler(this.OnDataQuery), param));
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    //清理panel相关的数据
                    expeditionPanel = null;
                    vidCfg = null;
                    pdt = null;
                    dte = null;
                    expeditionCfg = null;
                    // Removes the two change handlers added in Initial so a destroyed panel gets
                    // no more updates.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtExpediton,
                        new DataChangeHandler(this.OnDataChange)));
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe,
                        new DataChangeHandler(this.OnDataChange)));
                }
            }
            else if (obj is string)
            {
                string message = (string)obj;
                if (message.CompareTo("StartFightEvent") == 0)
                {
                    this.OnStartClick();
                }
                else if (message.CompareTo("RuleBtnEvent") == 0)
                {
                    this.OnRuleClick();
                }
                else if (message.CompareTo("ExchangeBtnEvent") == 0)
                {
                    OnExchangeClick();
                }
                else if (message.CompareTo("CloseBtnClickEvent") == 0)
                {
                    this.CloseBtnClick();
                }
                else if (message.CompareTo("RefreshMapEvent") == 0)
                {
                    this.RefreshMapEvent();
                }

            }
        }

        private void OnDataQuery(LJData data)
        {
            if (data is LJDtVipCfg)
            {
                vidCfg = data as LJDtVipCfg;
            }
            if (data is LJDtPlayerMe)
            {
                pdt = data as LJDtPlayerMe;
            }
            if (data is LJDtExpedition)
            {
                dte = data as LJDtExpedition;
            }
            if (data is LJDtExpeditionMissionCfg)
            {
                expeditionCfg = data as LJDtExpeditionMissionCfg;
            }
            if (data is LJDtHeroCfg)
            {
			
                this.heroCfg = data as LJDtHeroCfg;
                // Rebuilt on every hero-config reply as a map from icon id to gray icon id.
                // Dictionary.Add throws if two hero tabs share an IconResId.
                LJUIDataExpedition.Instance.HeroIcon = new Dictionary<int, int>();
                List<int> keys = heroCfg.GetTabKeys();
                for (int i = 0; i < keys.Count; i++)
                {
                    LJDtHeroTab tab = this.heroCfg.GetTab(keys[i]) as LJDtHeroTab;
                    LJUIDataExpedition.Instance.HeroIcon.Add(tab.IconResId, tab.IconGrayResId);
                }
            }
            // Keeps the UI from being built until the VIP, player, expedition, mission and hero
            // data have all arrived.
            if (this.vidCfg == null || this.pdt == null || this.dte == null || this.expeditionCfg == null || this.heroCfg == null)
            {			
                return;
            }
            // ReviveSpend[0] is used as an item id and ReviveSpend[1] as the cost. If the player
            // holds none of that item, both values become 0. The ushort casts keep only the low 16
            // bits, so a count of 70000 becomes 4464.
            int curNum = this.GetItemCount(LJUIUtils.Instance.GetGameMasterTab().ReviveSpend[0]);
            if (curNum != 0)
            {
                LJUIDataExpedition.Instance.RebornItemCount = (ushort)curNum;
                LJUIDataExpedition.Instance.RebornCost = (ushort)LJUIUtils.Instance.GetGameMasterTab().ReviveSpend[1];
            }
            else
            {
                LJUIDataExpedition.Instance.RebornItemCount = 0;
                LJUIDataExpedition.Instance.RebornCost = 0;
            }
            LJUIDataExpedition.Instance.RewardBoxs = this.dte._rewards;
            // ShowUI runs even when UpdateData returns false, so the panel gets whatever the
            // singleton currently holds.
            bool result = this.UpdateData();
            this.ShowUI();
        }

        private int GetItemCount(int itemId)
        {
            int tCount = 0;
            // Adds up Number across every bag entry with this item id. No match gives 0.
            List<LJDtBagItem> items = pdt.BagItems.FindAll(item => item.ItemId == itemId);
            if (items == null)
            {
                return tCount;
            }
            foreach (var one in items)
            {
                tCount += one.Number;
            }
            return tCount;
        }

        private bool UpdateData()
        {
            LJUIDataExpedition.Instance.Edt = dte;
            // The VIP tab is looked up by the player's VIP level cast to byte. It supplies both
            // the reset limit and the reward ratio.
            LJDtVipTab vipTab = this.vidCfg.GetTab((byte)this.pdt.VipLevel) as LJDtVipTab;
            this.MaxResetCount = vipTab.ExpeditionResetTimes;

            LJUIDataExpedition.Instance.Rewards = new List<LJUIDataExpedition.ExpeditionReward>();
            // Builds reward entries for missions 1 through 15, each keyed by its mission tab id.
            // Gold is truncated GoldNumber × player level × RewardRatio, e.g. 100 × 30 × 2 = 6000.
            int send_num = 15;
            LJDtExpeditionMissionTab tabDt = null;
            for (int i = 1; i <= send_num; i++)
            {
                LJUIDataExpedition.ExpeditionReward reward = new LJUIDataExpedition.ExpeditionReward();
                tabDt = this.expeditionCfg.GetTab(i) as LJDtExpeditionMissionTab;
                reward.Gold = (int)(tabDt.GoldNumber * pdt.Level * vipTab.RewardRatio);
                reward.ECoin = (uint)tabDt.ExpeditionNumber;
                LJUIDataExpedition.Instance.Rewards.Add(reward);
            }
            return this.FillDatas();
        }

        private void ShowUI()
        {
            this.expeditionPanel.SetData(LJUIDataExpedition.Instance);
        }

        private void OnStartClick()
        {
            // Shows error 1602 when FillDatas found no enemy.
            if (!isNoEnemy)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(1602, string.Empty);
                return;
            }

            // Hides this panel first, then switches the main state to ExpeditionBattle.
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIExpeditionMain));
            LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState() { NextState = MainStateEnum.ExpeditionBattle });
        }

        private void OnResetClick()
        {
            // Shows error 1601 when no resets are left. Otherwise it asks for confirmation, and
            // only Ok sends the reset operation, whose result comes back through OnDataChange.
            if (LJUIDataExpedition.Instance.LeftTimes == 0)
            {
                LJUIUtils.Instance.ShowUIErrorInfo(1601, string.Empty);
                return;
            }
            string content = LJUIUtils.Instance.GetString("ExpeditionReset");
            string yes = LJUIUtils.Instance.GetString("Yes");
            string no = LJUIUtils.Instance.GetString("No");
            LJUIUtils.Instance.ShowUIDialogYesNo(content, yes, no, (object data) =>
            {
                // The callback ignores its data argument and reads the choice from the shared
                // dialog singleton.
                if (LJUIDataDialog.Instance.operate == OperateType.Ok)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtExpediton,
                        new LJDtExpedition.OPExpeditionReset()));
                }
            });
        }

        //数据改变
        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtExpedition)
            {
                foreach (LJDtOperationParam opRet in changeParams)
                {
                    if (opRet is LJDtExpedition.OPExpeditionResetRes)
                    {
                        // After a reset, heroes regain HP/MP and enemy info is cleared. Fresh
                        // expedition data is then requested, and its reply goes through
                        // OnDataQuery again.
                        pdt.ResetAllHeroCurHpMp();
                        if(LJUIDataExpedition.Instance.EnemyCharInfos!=null){
                            LJUIDataExpedition.Instance.EnemyCharInfos.Clear();
                        }
                        LJDtExpedition.QPExpeditionInfo param = new LJDtExpedition.QPExpeditionInfo();
                        param.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton,
                            new DataQueryHandler(this.OnDataQuery), param));
                        // The cast gives null when the current battle is not an expedition battle,
                        // and then ReSelect is skipped.
                        LJExpeditionBattle _userData = LJBattle.Instance as LJExpeditionBattle;
                        //重置完成后重新选中
                        if (_userData != null)
                        {
                            _userData.ReSelect();
                        }
                    }
                }
            }
        }

        private void OnRuleClick()
        {
            // The tips type must be set on the shared sign data before the help panel opens,
            // because that panel shows the text for that type.
            LJUIDataSign.Instance.wordsTipsType = WordsTipsType.ExpeditionMainTips;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdHelp, arg));
        }

        private void OnExchangeClick()
        {
            LJUIDataShop.Instance.GoToShop(LJShopType.ShopExpedition);
        }

        private bool FillDatas()
        {
            // For example, a limit of 3 with 1 reset used gives 2. The byte arithmetic wraps if
            // ResetTimes exceeds the limit.
            LJUIDataExpedition.Instance.LeftTimes = (byte)(this.MaxResetCount - this.dte.ResetTimes);
            if (pdt.RefreshTime != null)
            {
                // When the reset manager reports an expedition reset, this sends one refresh query
                // and returns false without touching the mission or hero data. The refreshed reply
                // runs OnDataQuery again.
                bool isRefresh = LJResetManager.Instance.GetState(LJResetManager.ResetType.Expedition);
                if (isRefresh)
                {
                    if (isSendRefresh == false)
                    {
                        LJDtExpedition.QPExpeditionInfo param = new LJDtExpedition.QPExpeditionInfo();
                        param.Refresh = true;
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton,
                            new DataQueryHandler(this.OnDataQuery), param));
                        isSendRefresh = true;
                    }
                    return false;
                }
            }
            // A CurrentMission of 0 is shown as 16, one past the 15 reward entries built in
            // UpdateData.
            LJUIDataExpedition.Instance.LevelIndex = (byte)dte.CurrentMission;
            if (LJUIDataExpedition.Instance.LevelIndex == 0)
            {
                LJUIDataExpedition.Instance.LevelIndex = 16;
            }
            // The friendly list is replaced before the enemy check, so with no enemy the panel
            // gets an empty hero list.
            LJUIDataExpedition.Instance.Hero = new List<LJUIDataExpedition.EHeroInfo>();
            if (dte.EnemyFighter == null || dte.EnemyFighter._player == null)
            {
                isNoEnemy = false;
                return false;
            }

            isNoEnemy = true;
            // Needs EnemyFighter and its _player to be non-null, which the check above ensures.
            LJUIDataExpedition.Instance.EnemyAlliance = dte.EnemyFighter._player.Player.Alliance;
            this.FillHeroData(dte.MyFightedHeros);
            this.FillEnemyData(dte.EnemyFighter);

            return true;
        }

        private void FillHeroData(List<LJFighterInfo> fHeros)
        {
            if (pdt != null)
            {
                foreach (var one in pdt.Heros)
                {
                    var hero = one;
                    LJUIDataExpedition.EHeroInfo heroInfo = new LJUIDataExpedition.EHeroInfo();
                    heroInfo.Hero = hero;
                    // Each owned hero is matched to its fought entry by Id. Heroes that have not
                    // fought are shown at full HP and energy and not reborn.
                    LJFighterInfo fighter = fHeros.Find(info => info.Id == hero.Id);
                    heroInfo.IsLineUp = false;
                    if (fighter != null)
                    {
                        heroInfo.Hp = fighter.CurHealth / hero.HealthTotal;
                        // The float casts keep the ratio fractional, e.g. 50 energy against 100
                        // gives 0.5.
                        heroInfo.Power = (float)fighter.CurEnergy / (float)BattleTool.Instance.FinalSkillEnergy;
						heroInfo.IsReborn =fighter.IsReborn ;
                    }
                    else
                    {
						heroInfo.Hp = 1;
						heroInfo.Power = 1;
						heroInfo.IsReborn = false;
                    }
                    LJUIDataExpedition.Instance.Hero.Add(heroInfo);
                }
            }
        }

        private void FillEnemyData(LJDtExpedition.LJEnemyData enemy)
        { 
            LJUIDataExpedition.Instance.EnemyHeros = new List<LJUIDataExpedition.EHeroInfo>();
            // Parsed enemy heroes and _heros are paired by position, so the two lists must have
            // the same order. _heros must have at least as many entries as Heroes.
            List<LJParseHero> enemyHeroes = enemy._player.Heroes;
            List<LJDtHero> eHeroes = enemy._heros;
            int index = 0;
            foreach (var h in enemyHeroes)
            {
                LJUIDataExpedition.EHeroInfo heroInfo = new LJUIDataExpedition.EHeroInfo();
                heroInfo.Hp = h.CurHealth / eHeroes[index].HealthTotal;
                heroInfo.Power = h.CurEnergy / BattleTool.Instance.FinalSkillEnergy;
                heroInfo.Hero = eHeroes[index];
                LJUIDataExpedition.Instance.EnemyHeros.Add(heroInfo);
                index++;
            }
        }

        private void CloseBtnClick()
        {
            // Hides the panel, sets the city-load flag, and then ends the fight with FightAgain.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIExpeditionMain);
            LJUIHelperFight.Instance.IsExpeditionAgainOnCityLoad = true;
            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.FightAgain);
        }
        private void RefreshMapEvent()
        {
            // Sends the same Refresh query as showing the panel, so the reply redraws through
            // OnDataQuery.
            LJDtExpedition.QPExpeditionInfo param = new LJDtExpedition.QPExpeditionInfo();
            param.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtExpediton,
                new DataQueryHandler(this.OnDataQuery), param));
        }
    }
}
