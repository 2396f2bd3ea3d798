using System.Collections.Generic;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Configuration;
using Cymevel.Mercenary2.Message;
using LogicBattleTool;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// The tutorial battle, entered from login before the city. It is a PvE battle with no server
    /// exchange: the mission is the one LJMSVirtaulBattle sets on the map manager (10000), the
    /// random seed is the mission id, so the tutorial plays the same every time, and the player's
    /// team is the monster list GameMaster.VritualBattleMonsterId. The guide records the enemy's
    /// skills.
    /// </summary>
    public class LJVirtaulBattle : LJPVEBattle
    {
        private List<int> playerMonsterIds = new List<int>();

        public LJVirtaulBattle()
        {
            LJVirtualGuideTimeManager.Instance.VirtualData.Clear();
        }

        protected override void OnLoadTabData()
        {
            base.OnLoadTabData();

            missionId = LJMapManager.Instance.GetCurMissionId();
            random = new LogicBattleTool.Math.Random(missionId);
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgGameMaster, new DataQueryHandler(OnGameMasterQueried), new LJDtQueryParam[] { new LJData.QPAll() }));
        }

        private void OnGameMasterQueried(LJData data)
        {
            LJDtGameMasterCfg gameMasterCfg = data as LJDtGameMasterCfg;
            if (gameMasterCfg == null)
            {
                return;
            }
            LJDtGameMasterTab gameMasterTab = gameMasterCfg.GetTab(0) as LJDtGameMasterTab;
            playerMonsterIds = LJStringConverter.StringToList<int>(gameMasterTab.VritualBattleMonsterId, ',');

            LJDtMissionTab missionTab = missionCfg.GetTab(missionId) as LJDtMissionTab;
            scene.Load((ushort)missionTab.SceneId, OnVirtualSceneLoaded);
        }

        /// <summary>
        /// The monsters of the player's team join team 0 the way heroes do, slot by slot.
        /// </summary>
        private void OnVirtualSceneLoaded()
        {
            OnSceneLoaded();
            for (int i = 0; i < playerMonsterIds.Count && i < 5; i++)
            {
                LJDtMonsterTab monsterTab = monsterCfg.GetTab(playerMonsterIds[i]) as LJDtMonsterTab;
                if (monsterTab == null)
                {
                    continue;
                }
                LJFighter fighter = new LJFighter(BattleTool.Instance.LoadMonster(monsterTab.Id), monsterTab.ModelResId, teams[0].Fighters.Count);
                fighter.InitMonster(monsterTab);
                fighter.StandPosition = (ushort)(teams[0].Fighters.Count + 1);
                fighter.TabId = monsterTab.Id;
                fighter.IsPlayer = true;
                teams[0].Fighters.Add(fighter);
                AllFighter.Add(fighter);
            }
        }
    }
}
