/*
 * Keeps one shared set of alliance member rankings. SetCharOriginAllianceInfos takes the raw
 * member list and builds five separately sorted lists, each ordered from highest to lowest on one
 * field. The get...Rank methods pick one of those lists, record which ranking it is in
 * currentRankType and make it the list CharAlliacneInfos returns, so a view reads whichever
 * ranking was requested last. Instance hands out one object and replaces it once it reports
 * IsDispose.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.UI.Data {
    public class LJUIDataAllianceCharRank : LJUIData {
        /// <summary>
        /// Values match the getter that sets them; DonateBattleItem is set by getWeakHonourRank,
        /// which orders by WeekHonour.
        /// </summary>
        public enum RankType {
            TeamLevel = 0,
            FightLevel,
            DayContribution,
            weekContribution,
             DonateBattleItem ,
        }

        public RankType currentRankType;
        /// <summary>
        /// Refers to one of the five lists below rather than holding its own list, so refilling
        /// that list later also changes what CharAlliacneInfos returns. It stays empty until a
        /// getter succeeds.
        /// </summary>
        private List<LJCharAlliacneInfo> currentRank = new List<LJCharAlliacneInfo>();

        private List<LJCharAlliacneInfo> levelRankInfos = new List<LJCharAlliacneInfo>();
        private List<LJCharAlliacneInfo> fightRankInfos = new List<LJCharAlliacneInfo>();
        private List<LJCharAlliacneInfo> dayRankInfos = new List<LJCharAlliacneInfo>();
        private List<LJCharAlliacneInfo> weakRankInfos = new List<LJCharAlliacneInfo>();
        private List<LJCharAlliacneInfo> weakHonours = new List<LJCharAlliacneInfo>();
        public int tabIndex = -1;
        private static LJUIDataAllianceCharRank handler = null;

        /// <summary>
        /// Creates the shared object on first use. A disposed instance is dropped and replaced by a
        /// fresh, empty one, so a reference kept from before disposal no longer matches Instance.
        /// </summary>
        public static LJUIDataAllianceCharRank Instance {
            get {
                if (handler != null && handler.IsDispose) {
                    handler = null;
                }

                if (handler == null) {
                    handler = new LJUIDataAllianceCharRank();
                }
                return handler;
            }
        }


        public List<LJUIPanelAllianceMain.MemberWrapper> CharAllianceMembers =
            new List<LJUIPanelAllianceMain.MemberWrapper>();

        public string charId { get; set; }
        public List<LJCharAlliacneInfo> CharAlliacneInfos {
            get { return currentRank; }
        }

        /// <summary>
        /// Throws on a null argument when it reads Count. The entries are first copied into an
        /// array so that each list can be cleared before it is refilled, even when the argument is
        /// one of these lists, such as the one CharAlliacneInfos returned; clearing first would
        /// otherwise empty the source. An empty argument leaves all five lists empty, and the
        /// getters then return null.
        /// </summary>
        public void SetCharOriginAllianceInfos(List<LJCharAlliacneInfo> Origininfos) {
            var selfs = new LJCharAlliacneInfo[Origininfos.Count];
            Origininfos.CopyTo(selfs);

            var cacheInfos = new List<LJCharAlliacneInfo>();

            //计算level
            levelRankInfos.Clear();
            foreach (var info in selfs) {
                levelRankInfos.Add(info);
            }
            // List.Sort is not stable, so members with equal values may come out in any order
            // relative to each other.
            levelRankInfos.Sort(SortAllianceByLevel);

            //计算战斗力
            fightRankInfos.Clear();
            foreach (var info in selfs) {
                fightRankInfos.Add(info);
            }
            fightRankInfos.Sort(SortAllianceByFight);
            //计算每日贡献
            dayRankInfos.Clear();
            foreach (var info in selfs) {
                dayRankInfos.Add(info);
            }
            dayRankInfos.Sort(SortAllianceByDayContribution);

            //计算每周贡献
            weakRankInfos.Clear();
            foreach (var info in selfs) {
                weakRankInfos.Add(info);
            }
            weakRankInfos.Sort(SortAllianceWeakContribution);

            //计算每周声望
            weakHonours.Clear();
            foreach (var info in selfs) {
                weakHonours.Add(info);
            }
            weakHonours.Sort(SortAllianceWeakHonour);
        }

        /// <summary>
        /// Returns null without touching currentRankType or currentRank when nothing is loaded, so
        /// after a null result CharAlliacneInfos still shows the previous ranking.
        /// </summary>
        public List<LJCharAlliacneInfo> getAllianceLevelRank() {
            if (levelRankInfos == null || levelRankInfos.Count == 0) {
                return null;
            }

            currentRankType = RankType.TeamLevel;
            currentRank = levelRankInfos;

            return levelRankInfos;
        }


        public List<LJCharAlliacneInfo> getAllianceFightRank() {
            if (fightRankInfos == null || fightRankInfos.Count == 0) {
                return null;
            }
            currentRankType = RankType.FightLevel;
            currentRank = fightRankInfos;

            return fightRankInfos;
        }


        public List<LJCharAlliacneInfo> getAllianceDayConRank() {
            if (dayRankInfos == null || dayRankInfos.Count == 0) {
                return null;
            }

            currentRankType = RankType.DayContribution;
            currentRank = dayRankInfos;

            return dayRankInfos;
        }


        public List<LJCharAlliacneInfo> getAllianceWeakConRank() {
            if (weakRankInfos == null || weakRankInfos.Count == 0) {
                return null;
            }
            currentRankType = RankType.weekContribution;
            currentRank = weakRankInfos;
            return weakRankInfos;
        }
        public List<LJCharAlliacneInfo> getWeakHonourRank() {
            if (weakHonours == null || weakHonours.Count == 0) {
                return null;
            }
            currentRankType = RankType.DonateBattleItem;
            currentRank = weakHonours;
            return weakHonours;
        }
        /// <summary>
        /// Returns 1 when the first level is lower, which puts higher levels first: levels 3, 7, 5
        /// sort to 7, 5, 3. The other four comparers follow the same descending pattern on their
        /// own field.
        /// </summary>
        private int SortAllianceByLevel(LJCharAlliacneInfo info1, LJCharAlliacneInfo info2) {
            if (info1.Level < info2.Level) {
                return 1;
            }
            else if (info1.Level > info2.Level) {
                return -1;
            }
            else {
                return 0;
            }
        }

        private int SortAllianceByFight(LJCharAlliacneInfo info1, LJCharAlliacneInfo info2) {
            if (info1.FightValue < info2.FightValue) {
                return 1;
            }
            else if (info1.FightValue > info2.FightValue) {
                return -1;
            }
            else {
                return 0;
            }
        }


        private int SortAllianceByDayContribution(LJCharAlliacneInfo info1, LJCharAlliacneInfo info2) {
            if (info1.Contribution < info2.Contribution) {
                return 1;
            }
            else if (info1.Contribution > info2.Contribution) {
                return -1;
            }
            else {
                return 0;
            }
        }

        private int SortAllianceWeakContribution(LJCharAlliacneInfo info1, LJCharAlliacneInfo info2) {
            if (info1.WeekContribution < info2.WeekContribution) {
                return 1;
            }
            else if (info1.WeekContribution > info2.WeekContribution) {
                return -1;
            }
            else {
                return 0;
            }
        }
        private int SortAllianceWeakHonour(LJCharAlliacneInfo info1, LJCharAlliacneInfo info2) {
            if (info1.WeekHonour < info2.WeekHonour) {
                return 1;
            }
            else if (info1.WeekHonour > info2.WeekHonour) {
                return -1;
            }
            else {
                return 0;
            }
        }
    }
}
