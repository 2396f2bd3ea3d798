using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Kind of map the fight map shows.
    /// </summary>
    public enum LJMapType
    {
        General,
        Elite,
        AllianceTuitu,
    }

    /// <summary>
    /// The PVE map and mission the player is at, with the map and mission tables.
    /// </summary>
    public class LJMapManager
    {
        private static LJMapManager instance = null;

        public static LJMapManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LJMapManager();
                }
                return instance;
            }
            set { instance = value; }
        }

        public LJMapType _mapType = LJMapType.General;

        private LJDtMapCfg mapCfg = null;
        private LJDtMissionCfg missionCfg = null;
        private LJDtPlayerMe playerMe = null;
        private int curMapId = 0;
        private int curMissionId = 0;
        private int shortcutChapter = 0;

        public LJMapManager()
        {
            QueryTables();
        }

        private void QueryTables()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMap, OnDataQueried, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtCfgMission, OnDataQueried, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQueried, new LJDtPlayerMe.QPPVEMap()));
        }

        private void OnDataQueried(LJData data)
        {
            if (data is LJDtMapCfg)
            {
                mapCfg = data as LJDtMapCfg;
            }
            else if (data is LJDtMissionCfg)
            {
                missionCfg = data as LJDtMissionCfg;
            }
            else if (data is LJDtPlayerMe)
            {
                playerMe = data as LJDtPlayerMe;
            }
        }

        /// <summary>
        /// Called when the city is shown: makes sure the tables and the PVE map data are there.
        /// </summary>
        public void InitOnCityLoad()
        {
            if (mapCfg == null || missionCfg == null || playerMe == null)
            {
                QueryTables();
            }
        }

        public LJDtMapTab GetMapTab(int mapId)
        {
            return mapCfg != null ? mapCfg.GetTab(mapId) as LJDtMapTab : null;
        }

        public LJDtMissionTab GetMissionTab(int missionId)
        {
            return missionCfg != null ? missionCfg.GetTab(missionId) as LJDtMissionTab : null;
        }

        public int GetCurMapId()
        {
            return curMapId;
        }

        public int GetCurMissionId()
        {
            return curMissionId;
        }

        /// <summary>
        /// Best stars won on the current mission, from the player's PVE map data; 0 until it is there.
        /// </summary>
        public int GetCurMissionStar()
        {
            LJDtMission mission = playerMe != null ? playerMe.GetMission(curMapId, curMissionId) : null;
            return mission != null ? mission.StarCount : 0;
        }

        public bool CheckMapHasMission(ushort mapId, ushort missionId)
        {
            LJDtMapTab tab = GetMapTab(mapId);
            return tab != null && tab.MissionId != null && tab.MissionId.Contains(missionId);
        }

        /// <summary>
        /// Sets the mission to fight; the map is the one that lists it.
        /// </summary>
        public void SetMissionId(int missionId)
        {
            curMissionId = missionId;
            if (mapCfg == null)
            {
                return;
            }
            foreach (int key in mapCfg.GetTabKeys())
            {
                LJDtMapTab tab = mapCfg.GetTab(key) as LJDtMapTab;
                if (tab != null && tab.MissionId != null && tab.MissionId.Contains(missionId))
                {
                    curMapId = tab.Id;
                    return;
                }
            }
        }

        /// <summary>
        /// After a won mission, the last one of its map moves the player on to the next map.
        /// </summary>
        public void CheckIsGoToNextMap()
        {
            LJDtMapTab tab = GetMapTab(curMapId);
            if (tab == null || tab.MissionId == null || tab.MissionId.Count == 0)
            {
                return;
            }
            if (tab.MissionId[tab.MissionId.Count - 1] == curMissionId && GetMapTab(curMapId + 1) != null)
            {
                curMapId++;
            }
        }

        /// <summary>
        /// Opens the fight map of this kind (from the city or a task); chapter picks the alliance
        /// chapter.
        /// </summary>
        public void ShortcutMap(LJMapType mapType, int chapter = 0)
        {
            _mapType = mapType;
            shortcutChapter = chapter;
        }
    }
}
