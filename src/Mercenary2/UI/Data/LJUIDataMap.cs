/*
 * Holds the map screen's view state as one lazily created shared instance: sweep drops, chapter
 * name and page, arrow and elite-tab enable flags, star counts, claimed chest indexes and three
 * star-gift tabs. The fight map logic's SyncInfo copies the map manager's state into these fields
 * and then hands the instance to the panel. The gift helpers join three pieces of state: the
 * claimed list, MapKeepStarCount and each tab's GiftStar threshold. They also read the map
 * manager's current map type, because general maps use three chests and elite maps use only the
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// 地图界面的数据容器
    /// </summary>
    public class LJUIDataMap : LJUIData
    {
        /// <summary>
        /// 按钮类型
        /// </summary>
        public enum BtnType : byte
        {
            /// <summary>
            /// 上一个
            /// </summary>
            awardTop = 0x01,

            /// <summary>
            /// 下一个
            /// </summary>
            awardBottom = 0x02,

            /// <summary>
            /// 领取
            /// </summary>
            awardAdd = 0x03
        }

        /// <summary>
        /// 扫荡关卡掉落物品
        /// </summary>
        public List<Cymevel.MercenarySoldier2.Protocols.LJSweepResult> sweepResults;

        /// <summary>
        /// 入队物品
        /// </summary>
        public List<Cymevel.MercenarySoldier2.Protocols.LJGoodsInfo> addItems;

        /// <summary>
        /// 显示图标类型
        /// </summary>
        public tipsType showTips;

        /// <summary>
        /// 位置列表(参照物是地图根节点)
        /// </summary>
        public List<Vector3> positions = new List<Vector3>();

        /// <summary>
        /// 是否可以直接隐藏，不要显示动画
        /// </summary>
        public bool canHide = true;

        /// <summary>
        /// 滚动列表的位置
        /// </summary>
        public Vector3 scrollPanelLocation;

        /// <summary>
        /// panel边框偏移
        /// </summary>
        public Vector2 panelClipOffset;

        /// <summary>
        /// 每日次数
        /// </summary>
        public int missionDayFightCount;

        /// <summary>
        /// 重置次数
        /// </summary>
        public int resetNumber;

        /// <summary>
        /// 重置花费
        /// </summary>
        public List<int> resetCost = new List<int>();

        /// <summary>
        /// 重置消费列表数量
        /// </summary>
        public byte resetCostListCount;

        /// <summary>
        /// 扫荡展示的vip等级
        /// </summary>
        public byte wipeOutMoreVipLevel;

        /// <summary>
        /// 地图名称
        /// </summary>
        public string MapName = string.Empty;

        /// <summary>
        /// 地图页码
        /// </summary>
        public string MapPage = string.Empty;

        /// <summary>
        /// 扫荡次数
        /// </summary>
        public byte wipeOutTime;

        /// <summary>
        /// 是否显示挂按钮
        /// </summary>
        public bool MazeWipeOut;

        /// <summary>
        /// 左按钮是否激活
        /// </summary>
        public bool EnableLeftButton;

        /// <summary>
        /// 右按钮是否激活
        /// </summary>
        public bool EnableRightButton;

        /// <summary>
        /// 精英地图Toggle按钮是否激活
        /// </summary>
        public bool EnableEliteToggleButton;

        /// <summary>
        /// 已经领取的宝箱
        /// </summary>
        public List<int> MapAlreadyGetedGift = new List<int>();

        /// <summary>
        /// 保持3星的个数
        /// </summary>
        public int MapKeepStarCount;

        /// <summary>
        /// 最大3星的个数
        /// </summary>
        public int MapMaxStarCount;

        /// <summary>
        /// NewOpenMapId
        /// </summary>
        public int NewOpenMapId;

        public bool ShowEvaluatePanel;

        /// <summary>
        /// StarGiftTab
        /// </summary>
        public StarGiftTab StarGiftTab1 = new StarGiftTab();

        /// <summary>
        /// Tabs 2 and 3 complete the set that GetStarGiftTab picks from; elite maps only ever check
        /// tab 1.
        /// </summary>
        public StarGiftTab StarGiftTab2 = new StarGiftTab();

        public StarGiftTab StarGiftTab3 = new StarGiftTab();

        /// <summary>
        /// One chest's settings; only GiftStar is read in this class, as the star threshold
        /// compared with MapKeepStarCount.
        /// </summary>
        public class StarGiftTab
        {
            public int GiftIndex;
            public int GiftStar;
            public int GiftDropId;
        }

        /// <summary>
        /// Maps the one-based chest index to its tab field; any index other than 1, 2 or 3 gives
        /// null.
        /// </summary>
        public StarGiftTab GetStarGiftTab(int giftIndex)
        {
            if (giftIndex == 1)
                return StarGiftTab1;
            if (giftIndex == 2)
                return StarGiftTab2;
            if (giftIndex == 3)
                return StarGiftTab3;
            return null;
        }

        /// <summary>
        /// Linear scan of the claimed indexes; an empty list gives false, and a repeated index
        /// still gives true on its first match.
        /// </summary>
        public bool IsAlreadyGetGift(int giftIndex)
        {
            bool result = false;
            for (int i = 0; i < MapAlreadyGetedGift.Count; ++i)
            {
                if (MapAlreadyGetedGift[i] == giftIndex)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Expects giftIndex 1 to 3, since the tab's GiftStar is read directly. Example: GiftStar 9
        /// with MapKeepStarCount 9 gives true and with 8 gives false; an index already in the
        /// claimed list gives false whatever the stars.
        /// </summary>
        public bool IsCanGetGift(int giftIndex)
        {
            if (IsAlreadyGetGift(giftIndex))
            {
                return false;
            }
            else
            {
                int star = GetStarGiftTab(giftIndex).GiftStar;
                return MapKeepStarCount >= star;
            }
        }

        /// <summary>
        /// Counts entries rather than checking which indexes they are: a general map is complete at
        /// exactly three claims and an elite map at exactly one; any other map type gives false.
        /// </summary>
        public bool IsGetAllGift()
        {
            if (LJMapManager.Instance._mapType == LJMapType.General)
                return MapAlreadyGetedGift.Count == 3;
            if (LJMapManager.Instance._mapType == LJMapType.Elite)
                return MapAlreadyGetedGift.Count == 1;
            return false;
        }

        /// <summary>
        /// Stops at the first claimable chest; map types other than general and elite always give
        /// false.
        /// </summary>
        public bool IsCanGetAnyGift()
        {
            if (LJMapManager.Instance._mapType == LJMapType.General)
            {
                if (IsCanGetGift(1))
                    return true;
                if (IsCanGetGift(2))
                    return true;
                if (IsCanGetGift(3))
                    return true;
            }
            else if (LJMapManager.Instance._mapType == LJMapType.Elite)
            {
                if (IsCanGetGift(1))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Cached shared instance, built on first use by Instance.
        /// </summary>
        private static LJUIDataMap _handler = null;

        /// <summary>
        /// 获取单例
        /// </summary>
        public static LJUIDataMap Instance
        {
            get
            {
                // A disposed instance is dropped and rebuilt, so all fields return to their
                // defaults; a caller still holding the old reference does not see the new one.
                if (_handler != null && _handler.IsDispose)
                {
                    _handler = null;
                }
                if (_handler == null)
                {
                    _handler = new LJUIDataMap();
                }
                return _handler;
            }
        }
    }
}
