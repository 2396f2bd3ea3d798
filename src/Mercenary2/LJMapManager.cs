using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Logic.Map;
using UnityEngine;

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
    /// Whether a mission may be fought: it is the first of its kind or the one before it is passed.
    /// </summary>
    public enum LJMapPassError
    {
        Pass,
        NoExist,
        NormalNotPass,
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
        /// After a won mission, the last one of its map moves the player on to the next map, which
        /// that win opened (NewOpenMapId).
        /// </summary>
        public void CheckIsGoToNextMap()
        {
            LJDtMapTab tab = GetMapTab(curMapId);
            if (tab == null || tab.MissionId == null || tab.MissionId.Count == 0)
            {
                return;
            }
            if (tab.MissionId[tab.MissionId.Count - 1] == curMissionId && IsMapOpen(curMapId + 1))
            {
                NewOpenMapId = ++curMapId;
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
            LJUIHelperFight.Instance.GoToFight(LJFightType.PveFight);
        }

        /// <summary>
        /// Set after a won mission opens a new map; the map screen shows it once.
        /// </summary>
        public int NewOpenMapId { get; set; }

        private LJMapLoadedHandler loadedHandler = null;
        private GameObject mapRoot = null;
        private readonly Dictionary<GameObject, int> missionNodes = new Dictionary<GameObject, int>();

        public void SetLoadedHandle(LJMapLoadedHandler handler)
        {
            loadedHandler = handler;
        }

        /// <summary>
        /// Builds the current map's scene: one node a mission, named Mission + its id, under the
        /// map camera's scene root; the furthest open map of the kind when none is chosen.
        /// </summary>
        public void Prepare()
        {
            InitOnCityLoad();
            if (shortcutChapter != 0)
            {
                curMapId = shortcutChapter;
                shortcutChapter = 0;
            }
            LJDtMapTab tab = GetMapTab(curMapId);
            if (tab == null || tab.MapType != (byte)_mapType)
            {
                List<int> maps = GetMapIds(_mapType);
                curMapId = 0;
                foreach (int id in maps)
                {
                    if (curMapId == 0 || IsMapOpen(id))
                    {
                        curMapId = id;
                    }
                }
            }
            RefreshMission();
        }

        public void RefreshMission()
        {
            Release();
            mapRoot = new GameObject("FightMapScene");
            LJDtMapTab tab = GetMapTab(curMapId);
            if (tab != null && tab.MissionId != null)
            {
                foreach (int missionId in tab.MissionId)
                {
                    GameObject node = new GameObject("Mission" + missionId);
                    node.transform.parent = mapRoot.transform;
                    missionNodes[node] = missionId;
                }
                // the map's star chests: the stars each needs (LJUIDataMap.IsCanGetGift)
                for (int i = 0; i < tab.GiftStar.Count; i++)
                {
                    UI.Data.LJUIDataMap.Instance.GetStarGiftTab(i + 1).GiftStar = tab.GiftStar[i];
                }
            }
            if (loadedHandler != null)
            {
                loadedHandler();
            }
        }

        /// <summary>
        /// The map scene built last; null when none is there.
        /// </summary>
        public LJMap GetCurMap()
        {
            return mapRoot != null ? new LJMap(missionNodes) : null;
        }

        public void Release()
        {
            missionNodes.Clear();
            if (mapRoot != null)
            {
                Object.Destroy(mapRoot);
                mapRoot = null;
            }
        }

        public LJMapType GetCurMapType()
        {
            return _mapType;
        }

        private List<int> GetMapIds(LJMapType mapType)
        {
            List<int> ids = new List<int>();
            if (mapCfg != null)
            {
                foreach (int key in mapCfg.GetTabKeys())
                {
                    LJDtMapTab tab = mapCfg.GetTab(key) as LJDtMapTab;
                    if (tab != null && tab.MapType == (byte)mapType)
                    {
                        ids.Add(tab.Id);
                    }
                }
            }
            ids.Sort();
            return ids;
        }

        /// <summary>
        /// A map is open when its first mission may be fought.
        /// </summary>
        private bool IsMapOpen(int mapId)
        {
            LJDtMapTab tab = GetMapTab(mapId);
            return tab != null && tab.MissionId != null && tab.MissionId.Count > 0 && CheckMissionNotPassPrompt(tab.MissionId[0]) == LJMapPassError.Pass;
        }

        private bool IsMissionPassed(int missionId)
        {
            return playerMe != null && playerMe.CheckMissionIsOpen(missionId);
        }

        /// <summary>
        /// The mission before this one on the maps of its kind must be passed.
        /// </summary>
        public LJMapPassError CheckMissionNotPassPrompt(int missionId)
        {
            LJDtMissionTab mission = GetMissionTab(missionId);
            if (mission == null)
            {
                return LJMapPassError.NoExist;
            }
            LJDtMapTab map = GetMapTab(mission.MapId);
            int previous = 0;
            foreach (int mapId in GetMapIds(map != null ? (LJMapType)map.MapType : LJMapType.General))
            {
                foreach (int id in GetMapTab(mapId).MissionId)
                {
                    if (id == missionId)
                    {
                        return previous == 0 || IsMissionPassed(previous) ? LJMapPassError.Pass : LJMapPassError.NormalNotPass;
                    }
                    previous = id;
                }
            }
            return LJMapPassError.NoExist;
        }

        /// <summary>
        /// An elite mission opens once the general mission of the same place on the same chapter
        /// is passed.
        /// </summary>
        public LJMapPassError CheckEliteMissionNotOpenPrompt(int missionId)
        {
            LJDtMissionTab mission = GetMissionTab(missionId);
            if (mission == null)
            {
                return LJMapPassError.NoExist;
            }
            List<int> elite = GetMapIds(LJMapType.Elite);
            List<int> general = GetMapIds(LJMapType.General);
            int index = elite.IndexOf(mission.MapId);
            LJDtMapTab eliteTab = GetMapTab(mission.MapId);
            LJDtMapTab generalTab = index >= 0 && index < general.Count ? GetMapTab(general[index]) : null;
            if (eliteTab == null || generalTab == null)
            {
                return LJMapPassError.NoExist;
            }
            int place = eliteTab.MissionId.IndexOf(missionId);
            int normal = place >= 0 && place < generalTab.MissionId.Count ? generalTab.MissionId[place] : generalTab.MissionId[generalTab.MissionId.Count - 1];
            return IsMissionPassed(normal) ? LJMapPassError.Pass : LJMapPassError.NormalNotPass;
        }

        public int CheckClickMission(GameObject obj)
        {
            int missionId;
            if (obj == null || !missionNodes.TryGetValue(obj, out missionId))
            {
                return 0;
            }
            return CheckMissionNotPassPrompt(missionId) == LJMapPassError.Pass ? missionId : 0;
        }

        public int CheckClickNotOpenMission(GameObject obj)
        {
            int missionId;
            if (obj == null || !missionNodes.TryGetValue(obj, out missionId))
            {
                return 0;
            }
            return CheckMissionNotPassPrompt(missionId) == LJMapPassError.Pass ? 0 : missionId;
        }

        /// <summary>
        /// The furthest open general map.
        /// </summary>
        public int GetGenMapProgressId()
        {
            int progress = 0;
            foreach (int id in GetMapIds(LJMapType.General))
            {
                if (progress == 0 || IsMapOpen(id))
                {
                    progress = id;
                }
            }
            return progress;
        }

        /// <summary>
        /// The maps carry no level condition: any team level may move on.
        /// </summary>
        public int GetNextMapLevelCondition()
        {
            return 0;
        }

        public void OnMoveLeft()
        {
            List<int> maps = GetMapIds(_mapType);
            int index = maps.IndexOf(curMapId);
            if (index > 0)
            {
                curMapId = maps[index - 1];
            }
            RefreshMission();
        }

        public void OnMoveRight()
        {
            List<int> maps = GetMapIds(_mapType);
            int index = maps.IndexOf(curMapId);
            if (index >= 0 && index + 1 < maps.Count)
            {
                curMapId = maps[index + 1];
            }
            RefreshMission();
        }

        public void OnChooseGenMap()
        {
            _mapType = LJMapType.General;
            Prepare();
        }

        public void OnChooseEliteMap()
        {
            _mapType = LJMapType.Elite;
            Prepare();
        }

        public bool IsCanMoveLeft()
        {
            List<int> maps = GetMapIds(_mapType);
            return maps.IndexOf(curMapId) > 0;
        }

        public bool IsCanMoveRight()
        {
            List<int> maps = GetMapIds(_mapType);
            int index = maps.IndexOf(curMapId);
            return index >= 0 && index + 1 < maps.Count && IsMapOpen(maps[index + 1]);
        }

        public bool EliteMapIsOpen()
        {
            List<int> maps = GetMapIds(LJMapType.Elite);
            return maps.Count > 0 && IsMapOpen(maps[0]);
        }

        /// <summary>
        /// The page of the current map among the maps of its kind, "2/5".
        /// </summary>
        public string GetCurMapPage()
        {
            List<int> maps = GetMapIds(_mapType);
            return string.Format("{0}/{1}", maps.IndexOf(curMapId) + 1, maps.Count);
        }

        public string GetCurMapName()
        {
            LJDtMapTab tab = GetMapTab(curMapId);
            return tab != null ? tab.MapName : string.Empty;
        }

        public int GetMapKeepStarCount()
        {
            int stars = 0;
            LJDtMapTab tab = GetMapTab(curMapId);
            if (tab != null && playerMe != null)
            {
                foreach (int missionId in tab.MissionId)
                {
                    LJDtMission mission = playerMe.GetMission(curMapId, missionId);
                    stars += mission != null ? mission.StarCount : 0;
                }
            }
            return stars;
        }

        public int GetMapMaxStarCount()
        {
            LJDtMapTab tab = GetMapTab(curMapId);
            return tab != null && tab.MissionId != null ? tab.MissionId.Count * 3 : 0;
        }

        public List<int> GetMapAlreadyGetedGift()
        {
            LJDtPVEMap map = playerMe != null ? playerMe.GetMap(curMapId) : null;
            return map != null && map.AlreadyGetedGift != null ? map.AlreadyGetedGift : new List<int>();
        }
    }
}
