/*
 * Keeps the state that the resource and plunder fight screens share: the war type, page, prepare
 * result, cameras, selected ids and records, and flags that other panels read. It is one lazily
 * created singleton that is rebuilt once the old one is disposed. ConvertRecordHero turns a parsed
 * replay player into a list of heroes sorted by standing position.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Data
{
	public class LJUIDataResourceFight : LJUIData
	{
		public Dictionary<string, int> WarItems { get; set; }
	    public int CurrentPage;
	    /// <summary>
	    /// Starts as None (0). A screen has to set it to one of the three fight kinds before later
	    /// code can tell them apart.
	    /// </summary>
	    public ResourceWarType resourceWarType = ResourceWarType.None;
	    public enum ResourceWarType
	    {
	        None = 0,
	        OccupyFight,
	        PlunderFight,
	        NoNamePlunderFight,
	    }

	    public LJFightePrepareResultBaseProtocol FightePrepareResult { get; set; }


	    // 城市摄像机
	    public GameObject CityCamera;
        public GameObject ResourceCamera;

        // 是否是从掠夺主界面点列表进的人物详情
        public bool PropItemFromResource = false;
        // 需要选择道具的ID
        public int PropItemID;

        // 阵容界面当前显示的是哪个战力的阵容，1为主将战力 2为资源战力
        public int PrepChoosePropIndex;


        private LJPlunderInfo _arenaMyInfo = new LJPlunderInfo();
        /// <summary>
        /// Read-only reference to one info object made when this data object is built. Callers
        /// change its contents but cannot replace it.
        /// </summary>
        public LJPlunderInfo PlunderMyInfo { get { return _arenaMyInfo; } }

        public string resourceIndex = string.Empty;

        ///// <summary>
        ///// 竞技场列表查看对手是根据角色ID做索引来查看的
        ///// </summary>
        public string CharId = string.Empty;

        /// <summary>
        /// 记录ID或者是排名
        /// </summary>
        public string RecordIndex = string.Empty;


        /// <summary>
        /// 是否过了关闭提示
        /// </summary>
        public bool TipShow = false;

        #region 竞技场

        public List<LJResourceInfo> ResourceInfos { get; set; }

        public LJResourceInfo resourceInfo { get; set; }
        
        //战斗记录匿名
        public bool IsCryptonym = false;

        /// <summary>
        /// 从聊天进入该查看列表
        /// </summary>
        public bool OpenFromChat = false;

        /// <summary>
        /// 观看其他人资源战信息
        /// </summary>
        public bool OtherPlayer = false;

        /// <summary>
        /// 当前选中章节是否已经过关（用来处理PlunderMapInfoUI的刷新问题）
        /// </summary>
        public bool NotClear = true;

        /// <summary>
        /// 是否打开成就界面（WorldMap用到）
        /// </summary>
        public bool OpenPlunderMainUI = false;

        /// <summary>
        /// 进地图前能打几场
        /// </summary>
        public int RobNum = 0;

        /// <summary>
        /// 总共掠地的点数
        /// </summary>
        public int ResourceTotalPoint = 0;

        /// <summary>
        /// 当前章节是否能显示
        /// </summary>
        public bool CanShow = true;

        /// <summary>
        /// 当前主界面
        /// </summary>
        public LJUIPanelPlunderMain CurrentMainUI;

        /// <summary>
        /// 当前地图界面
        /// </summary>
        public LJUIPanelPlunderMap CurrentMapUI;

        #endregion

        /// <summary>
        /// 战斗结束后的进入竞技场的时间
        /// </summary>
        public DateTime? EnterTime { get; set; }

        #region Singleton
        /// <summary>
        /// Public and static. Code that writes this field directly skips the dispose check in
        /// Instance.
        /// </summary>
        public static LJUIDataResourceFight handler = null;
        public static LJUIDataResourceFight Instance
        {
            get
            {
                // A disposed instance is dropped and a new one is built in its place, so Instance
                // does not hand back a disposed object. Every field then starts again from its
                // default.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataResourceFight();
                }
                return handler;
            }
        }
        #endregion
        #region 转换方法
        /// <summary>
        /// 根据对方回放信息、ResultMap生成对方信息数据
        /// </summary>
        /// <param name="parsePlayer"></param>
        /// <returns></returns>
        public List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
        {
            // Returns null, not an empty list, for any input it cannot pair up. Callers must check
            // for null. Two empty hero lists give an empty result.
            if (parsePlayer == null)
            {
                return null;
            }
            if (parsePlayer.Heroes == null || parsePlayer.HeroDetails == null)
            {
                return null;
            }
            // Heroes and HeroDetails are read by the same index, so their counts must match. A
            // mismatch rejects the whole player rather than converting part of it.
            if (parsePlayer.Heroes.Count != parsePlayer.HeroDetails.Count)
            {
                return null;
            }
            // The result map is deserialized once and reused for each hero's conversion.
            var resultMap = LJStringConvertPlayer.Deserialize(parsePlayer);
            var heroes = new List<LJDtHero>();
            for (var i = 0; i < parsePlayer.Heroes.Count; i++)
            {
                var hero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, resultMap);
                // Every hero is given the owner's character id and name from parsePlayer.Player.
                hero.charID = parsePlayer.Player.CharId;
                hero.charName = parsePlayer.Player.CharName;
                heroes.Add((LJDtHero)hero);
            }
            // Sorts ascending by standing position. For example, positions 3, 1, 2 come out as 1,
            // 2, 3. List.Sort is not stable, so heroes with equal positions have no fixed order.
            heroes.Sort((hero1, hero2) => hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition));
            return heroes;
        }
        #endregion
    }
}
