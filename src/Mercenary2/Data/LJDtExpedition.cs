/*
 * Keeps the client's expedition state: reset count, current mission, the post-fight health and
 * energy of the player's heroes, the enemy lineup, a hired helper, drops and a random seed. The
 * nested request and result parameter classes exchanged for it sit alongside. Most state sits in
 * protected fields behind getter-only properties, so a subclass fills it while other code reads
 * it. GetMyHeroHpMp and GetEnemyHeroHpMp both start from a hero's total health and let a matching
 * recorded entry override health and energy. LJEnemyData.UpdateHeroHpMp writes to both enemy lists
 * so later lookups see the new values.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using LogicBattleTool.Math;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtExpedition : LJData
    {
        public Dictionary<string, string> EnemyCharInfos { get; set; }

        public List<LJFighterInfo> Challengers { get; set; }

        public string Challenger;
        public string Accepter;
        protected int _resetTimes;
        protected int _currentMission;
        /// <summary>
        /// This list is readonly and created here, so the instance is never replaced.
        /// MyFightedHeros hands out this same instance, so changes made through it change this
        /// state.
        /// </summary>
        protected readonly List<LJFighterInfo> _myFightedHeros = new List<LJFighterInfo>();
        protected LJMercenaryData _mercenaryData = new LJMercenaryData();
        protected List<int> _lineupHeros = new List<int>();
        protected LJEnemyData _enemyData = new LJEnemyData();
        protected List<LJGoodsInfo> _drops = new List<LJGoodsInfo>();

        public List<int> _rewards { get; set; }
        public List<List<LJFightDropItem>> FightItems { get; protected set; }

        public List<int> EnemyIconIds { get; protected set; }
        protected int _randomSeed;
 
        //请求战役信息
        public class QPExpeditionInfo : LJDtQueryParam
        {
            public QPExpeditionInfo()
            {
            }
        }
        public class OPExpeditionInfoRes : LJDtOperationParam
        {
            public LJNetResExpeditionInfo Res;
        }

        //请求战役出征
        public class QPExpeditionFight : LJDtQueryParam
        {
            public List<int> LineupHeroIds;
            public int Props1Id = 0;
            public int Props2Id = 0;
        }

        //请求战役出征结果
        public class OPExpeditionFightRes : LJDtOperationParam
        {
            public LJNetResExpeditionPrepare Res;
        }

        //重置战役次数
        public class OPExpeditionReset : LJDtOperationParam
        {
            public OPExpeditionReset()
            {

            }
        }

        //重置战役次数
        public class OPExpeditionResetRes : LJDtOperationParam
        {
            public LJNetResExpeditionReset Res;
        }

        //复活英雄
        public class OPExpeditionRelive : LJDtOperationParam
        {
            public bool IsLansquenet;
            public int HeroId;
        }

        //复活英雄结果
        public class OPExpeditionReliveRes : LJDtOperationParam
        {
            public LJNetResExpeditionRelive Res;
        }

        public class QPExpeditionFightEnd : LJDtQueryParam
        {
            public LJWarRankEnum WarRank;
            public List<LJFighterInfo> MyFightHeroInfos;
            public List<LJFighterInfo> EnemyFightHeroInfos;
            public List<Dictionary<UInt16, Byte>> FireSkillInput;
            public List<List<UInt16>> AutoBattleInput;
            public List<Dictionary<UInt16, int>> ClickItemInput { get; set; }
            public List<Dictionary<UInt16, int>> ClickDropItemInput { get; set; }

            public bool UsePos1 { get; set; }
            public bool UsePos2 { get; set; }
        }

        //请求战役出征完成
        public class OPExpeditionFightEndRes : LJDtOperationParam
        {
            public LJNetResExpeditionEnd Res;
        }

        public class OPExpeditionDrawReward : LJDtOperationParam
        {
            public OPExpeditionDrawReward()
            {

            }

            public int MissionId { get; set; }
        }

        public class OPExpeditionDrawRewardRes : LJDtOperationParam
        {
            public LJNetResExpeditionDrawReward Res;
        }

        public class OPExpeditionDrawRewardNotice : LJDtOperationParam
        {
            public OPExpeditionDrawRewardNotice()
            {

            }

            public List<LJGoodsInfo> DrownItems { get; set; }
        }

        public int ResetTimes { get { return _resetTimes; } }
        public int CurrentMission { get { return _currentMission; } }
        public List<LJFighterInfo> MyFightedHeros { get { return _myFightedHeros; } }
        public LJMercenaryData MercenaryData { get { return _mercenaryData; } }

        //获取我方Hp，Mp
        public void GetMyHeroHpMp(LJDtHero dtHero, out int curHp, out int curMp)
        {
            // Default health is the total rounded to the nearest integer with ties to even, so
            // 1234.5 gives 1234 and 1235.5 gives 1236. Energy defaults to 0.
            curHp = (int)System.Math.Round((double)dtHero.HealthTotal);
            curMp = 0;
            if (_myFightedHeros == null)
            {
                return;
            }
            int heroId = dtHero.Id;
            // This is a linear search by id, and only the first matching entry is used. A hero
            // with no recorded entry keeps full health and zero energy.
            for (int i = 0; i < _myFightedHeros.Count; i++)
            {
                if (_myFightedHeros[i].Id == heroId)
                {
                    curHp = _myFightedHeros[i].CurHealth;
                    curMp = _myFightedHeros[i].CurEnergy;
                    break;
                }
            }
        }

        //获取敌方Hp，Mp
        public void GetEnemyHeroHpMp(int heroId, out int curHp, out int curMp)
        {
            // Both outputs stay 0 when there is no enemy data or the id is missing from _heros.
            // The hero must be found there before any recorded value is read.
            curHp = 0;
            curMp = 0;
            if (_enemyData == null)
            {
                return;
            }
            LJDtHero dtHero = null;
            for (int i = 0; i < _enemyData._heros.Count; i++)
            {
                if (_enemyData._heros[i].Id == heroId)
                {
                    dtHero = _enemyData._heros[i];
                    break;
                }
            }
            if (dtHero == null)
            {
                return;
            }
            // If the enemy player record is absent, the enemy hero is reported at its rounded
            // total health with 0 energy.
            curHp = (int)System.Math.Round((double)dtHero.HealthTotal);
            curMp = 0;
            if (_enemyData._player == null)
            {
                return;
            }
            // Entries in the player record override the total health, mirroring the lookup for the
            // player's own heroes.
            for (int i = 0; i < _enemyData._player.Heroes.Count; i++)
            {
                if (_enemyData._player.Heroes[i].Id == heroId)
                {
                    curHp = _enemyData._player.Heroes[i].CurHealth;
                    curMp = _enemyData._player.Heroes[i].CurEnergy;
                    break;
                }
            }
        }

        public List<int> LineupHeros { get { return _lineupHeros; } }
        public LJEnemyData EnemyFighter { get { return _enemyData; } }
        public List<LJGoodsInfo> Drops { get { return _drops; } }
        public int RandomSeed { get { return _randomSeed; } }


        /// <summary>
        /// Enemy side of an expedition fight: a parsed player record whose hero entries hold
        /// current health and energy, plus hero data objects, an icon id and a VIP level.
        /// </summary>
        public class LJEnemyData
        {
            public LJParsePlayer _player;
            public List<LJDtHero> _heros = new List<LJDtHero>();
            public int IconId { get; set; }
            public Byte VipLevel { get; set; }

            /// <summary>
            /// 更新英雄血蓝
            /// </summary>
            /// <param name="heroId">英雄ID</param>
            /// <param name="curHp">当前血量</param>
            /// <param name="curMp">当前蓝量</param>
            public void UpdateHeroHpMp(int heroId, float curHp, float curMp)
            {
                // The null check sits in the loop condition, so with no player record this loop is
                // skipped and only _heros is updated.
                for (int i = 0; this._player != null && i < this._player.Heroes.Count; i++)
                {
                    if (_player.Heroes[i].Id == heroId)
                    {
                        // Casting to int truncates toward zero, so 99.9 is stored as 99.
                        _player.Heroes[i].CurHealth = (int)curHp;
                        _player.Heroes[i].CurEnergy = (int)curMp;
                        break;
                    }
                }
                for (int i = 0; i < _heros.Count; i++)
                {
                    if (_heros[i].Id == heroId)
                    {
                        // The same values are also written to the hero data through explicit
                        // FightNumber conversions, keeping both lists consistent for
                        // GetEnemyHeroHpMp.
                        _heros[i].Hp = (FightNumber)curHp;
                        _heros[i].Ep = (FightNumber)curMp;
                        break;
                    }
                }
            }
            /// <summary>
            /// Resets to an empty enemy. The hero list is emptied in place rather than replaced, so
            /// existing references to it see the empty list.
            /// </summary>
            public void Clear()
            {
                this._player = null;
                this._heros.Clear();
                this.IconId = 0;
                this.VipLevel = 0;
            }
        }

        /// <summary>
        /// Hired helper state for the expedition: the helper's player record and hero, the IsRelive
        /// flag, and the ids of players already used as helpers.
        /// </summary>
        public class LJMercenaryData
        {
            public LJParsePlayer Player;
            public LJDtHero Hero;
            public bool IsRelive;
            public List<String> HistoryMercenaryPlayerIds = new List<string>();

            /// <summary>
            /// History is cleared in place, keeping the same list instance, and the other fields
            /// return to null and false.
            /// </summary>
            public void Clear()
            {
                this.HistoryMercenaryPlayerIds.Clear();
                this.Player = null;
                this.Hero = null;
                this.IsRelive = false;
            }
        }
    }
}
