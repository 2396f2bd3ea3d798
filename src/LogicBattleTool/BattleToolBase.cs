/*
 * Supplies the shared setup for the battle logic: battlefield size, timing, energy and movement
 * tuning values, five-slot spawn layouts for each side, and abstract hooks that a concrete tool
 * implements to load monsters, skills, buffs and items, parse number lists and write logs.
 * SecondAttribute turns the three base stats into derived hero stats, and the GetLog helpers give
 * log text that tolerates null. SkillDate, DropItemDate and HpDropItem are small data holders, and
 * HpDropItem fetches its item through LogicBattle.BattleTool when it is built.
 */
using System;
using System.Collections.Generic;
using LogicBattleTool.Math;

namespace LogicBattleTool
{
    public abstract class BattleToolBase
    {
        #region const
        /// <summary>
        /// Only BattleFieldLength and BattleFieldWidth are compile-time constants; every other
        /// value in this region is a public instance field, so each tool instance carries its own
        /// copy that callers can change.
        /// </summary>
        public const int BattleFieldLength = 21;//战场长
        public const int BattleFieldWidth = 5;//战场高
        public FightNumber FrameTime = FightNumber.float0_1;//Time.frameTime
        public FightNumber InterruptDemage = FightNumber.float0_1;
        public FightNumber HaloRefreshTime = 2 * FightNumber.float1;
        public FightNumber MinAttribute = 2 * FightNumber.float0_1;//最小无敌时间

        /// <summary>
        /// Energy values are plain integers: MaxEnergy 3300 equals eleven kills at KillEnergy 300,
        /// or three FinalSkillEnergy grants of 1100.
        /// </summary>
        public ushort KillEnergy = 300;//击杀得怒气
        public ushort FinalSkillEnergy = 1100;//免死得怒气
        public ushort MaxEnergy = 3300;//怒气上限
        /// <summary>
        /// Multipliers are written as tenths: EnergyPower2 is 0.1 and EnergyPower3 is 2 * 0.1 =
        /// 0.2.
        /// </summary>
        public FightNumber EnergyPower2 = FightNumber.float0_1;//2技能消耗能量倍数
        public FightNumber EnergyPower3 = 2 * FightNumber.float0_1;//3技能消耗能量倍数

        /// <summary>
        /// Damage-to-energy ratios per mode are 1 for PVE, 2 for dungeons, 0.7 for PVP and 0.5 for
        /// the virtual rift entry; the skill ratios below are 1 except dungeons at 1.5.
        /// </summary>
        public FightNumber DemageEnergyRatioPve = 1;//PVE造成伤害能量系数
        public FightNumber DemageEnergyRatioDungeons = 2;
        public FightNumber DemageEnergyRatioPvp = 7 * FightNumber.float0_1;//pvp造成伤害能量系数
        public FightNumber DemageEnergyRatioVirtual = 5 * FightNumber.float0_1; //虚空裂隙
        public FightNumber SkillEnergyRatioPve = 1;//pve回复MP系数
        public FightNumber SkillEnergyRatioPvp = 1;//pvpMP系数
        public FightNumber SkillEnergyRatioPlunder = 1;
        public FightNumber SkillEnergyRatioDungeons = 15 * FightNumber.float0_1;//副本能量处理
        public FightNumber HeroDefaultMoveSpeed = 25 * FightNumber.float0_1;//英雄默认移动速度
        public FightNumber HeroRadiusSqr = 1;//英雄碰撞半径平方
        public FightNumber AdjustMoveAngle = 35;//AI移动调整角度
        public FightNumber AdjustMoveLenght = 25 * FightNumber.float0_1;//AI移动调整长度
        public FightNumber PreMoveLength = 75 * FightNumber.float0_1;//AI移动预判长度
        public FightNumber WaiterAddMp = 20;//默认敌方每帧补充MP

        /// <summary>
        /// The spawn centres sit at x 5.25 and 15.75, each 5.25 from its end of the 21-long field,
        /// and both use y 2.5, half of the width 5.
        /// </summary>
        public Vector2 LeftCenter = new Vector2(525 * FightNumber.float0_0_1, 25 * FightNumber.float0_1);//英雄出生点左
        public Vector2 RightCenter = new Vector2(1575 * FightNumber.float0_0_1, 25 * FightNumber.float0_1);//英雄出生点右

        /// <summary>
        /// Each formation holds five slots in field units, built from scaled integers such as 35 *
        /// 0.1 = 3.5. Slots are not clamped to the field: the last left slot is at x -2.5 and
        /// RightPostionBoss4 starts at x 29.
        /// </summary>
        public Vector2[] LeftPostion = new Vector2[]
        {//英雄坐标
                new Vector2(5, 35 * FightNumber.float0_1), 
                new Vector2(3, 15 * FightNumber.float0_1), 
                new Vector2(5 * FightNumber.float0_1, 45 * FightNumber.float0_1), 
                new Vector2(5 * FightNumber.float0_1, 5 * FightNumber.float0_1), 
                new Vector2(-25 * FightNumber.float0_1, 25 * FightNumber.float0_1)
        };
        public Vector2[] LeftPostion1 = new Vector2[]
        {//英雄坐标
            new Vector2(5, 5), 
                new Vector2(3, 0), 
                new Vector2(5 * FightNumber.float0_1, (FightNumber)7f), 
                new Vector2(5 * FightNumber.float0_1, -2), 
                new Vector2(-25 * FightNumber.float0_1, 25 * FightNumber.float0_1)
        };
        public Vector2[] LeftPostion2 = new Vector2[]
        {
            new Vector2(11, 9), 
                new Vector2(11, 0), 
                new Vector2(-2, 15), 
                new Vector2(-6, 7),
                 new Vector2(-4, -1)
        };
        public Vector2[] LeftPostion3 = new Vector2[]
        {//大海谜影
            new Vector2(15, 3),
                new Vector2(145 * FightNumber.float0_1, -5 * FightNumber.float0_1), 
                new Vector2(115 * FightNumber.float0_1, 95 * FightNumber.float0_1), 
                new Vector2(10, -3),
                 new Vector2(6, 45 * FightNumber.float0_1)
        };
        /// <summary>
        /// The default enemy slots are at x 15.5, 17.3, 19, 19 and 21, with the same y values (3.5,
        /// 1.5, 4.5, 0.5, 2.5) as LeftPostion.
        /// </summary>
        public Vector2[] RightPostion = new Vector2[]
        {//敌方坐标
                new Vector2(155 * FightNumber.float0_1, 35 * FightNumber.float0_1), 
                new Vector2(173 * FightNumber.float0_1, 15 * FightNumber.float0_1), 
                new Vector2(19, 45 * FightNumber.float0_1), 
                new Vector2(19, 5 * FightNumber.float0_1), 
                new Vector2(21, 25 * FightNumber.float0_1)
        };
        /// <summary>
        /// The boss layouts differ in their first slot (x 17, 17, 20, 29, 21, all at y 2.5) and in
        /// Boss2's third slot at x 21.5. Their other slots share x 18.5 or 21 at y 3.5 and 1.5.
        /// </summary>
        public Vector2[] RightPostionBoss1 = new Vector2[]
        {//龙纹战车
                new Vector2(17, 25 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 35 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 15 * FightNumber.float0_1), 
                new Vector2((FightNumber)21f, 35 * FightNumber.float0_1), 
                new Vector2(21, 15 * FightNumber.float0_1)
        };
        public Vector2[] RightPostionBoss2 = new Vector2[]
        {//龙纹战车
                new Vector2(17, 25 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 35 * FightNumber.float0_1), 
                new Vector2(215 * FightNumber.float0_1, 15 * FightNumber.float0_1), 
                new Vector2(21, 35 * FightNumber.float0_1), 
                new Vector2(21, 15 * FightNumber.float0_1)
        };
        public Vector2[] RightPostionBoss3 = new Vector2[]
        {//巨人兵团
                new Vector2(20, 25 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 35 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 15 * FightNumber.float0_1), 
                new Vector2(21, 35 * FightNumber.float0_1), 
                new Vector2(21, 15 * FightNumber.float0_1)
        };
        public Vector2[] RightPostionBoss4 = new Vector2[]
        {//浮空战艇
                new Vector2(29, 25 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 35 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 15 * FightNumber.float0_1), 
                new Vector2(21, 35 * FightNumber.float0_1), 
                new Vector2(21, 15 * FightNumber.float0_1)
        };
        public Vector2[] RightPostionBoss5 = new Vector2[]
        {//浮游炮
                new Vector2(21, 25 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 35 * FightNumber.float0_1), 
                new Vector2(185 * FightNumber.float0_1, 15 * FightNumber.float0_1), 
                new Vector2(21, 35 * FightNumber.float0_1), 
                new Vector2(21, 15 * FightNumber.float0_1)
        };
        #endregion

        /// <summary>
        /// These are the abstract hooks a concrete tool fills in. The skill overload takes an
        /// optional SkillDate carrying replacement and talent-slot data.
        /// </summary>
        public abstract LogicFighter LoadMonster(int id);
        public abstract LogicFighter LoadMonster(int id, int level);
        public abstract LogicSkill LoadSkill(int id,int level,SkillDate skilldate=null);
        public abstract LogicBuff LoadBuff(int id, int level);
        public abstract LogicItem LoadBattleItem(int id); 
        public abstract List<FightNumber> StringToConvert(string s, char split);
        public abstract void BattleLog(string log);

        /// <summary>
        /// 计算二级属性值
        /// </summary>
        /// <param name="type">角色类型</param>
        /// <param name="s">力量</param>
        /// <param name="a">敏捷</param>
        /// <param name="i">智力</param>
        /// <param name="attribute">需要计算的属性</param>
        /// <param name="ismonster">是否为怪物</param>
        public FightNumber SecondAttribute(FighterType type, FightNumber s, FightNumber a, FightNumber i, FighterAttribute attribute,bool ismonster)
        {
            // The value starts at 0, so a monster, an attribute with no case here, or an Attack
            // request for a type other than the three listed all return 0.
            FightNumber value = 0;
            if (ismonster)
                return value;
            switch (attribute)
            {
                // MaxHp comes from strength alone: s = 50 gives 150 + 50 * 20 = 1150.
                case FighterAttribute.MaxHp:
                    value = 150 + s*20;
                    break;
                // Attack adds 8 to the hero's main stat scaled per type: 0.8 per strength, 1 per
                // agility or 0.5 per intelligence. A Strength hero with s = 50 gets 8 + 40 = 48.
                case FighterAttribute.Attack:
                    if (type==FighterType.Strength)
                    {
                        value = 8 + s*8*FightNumber.float0_1;
                    }else if (type==FighterType.Agility)
                    {
                        value = 8 +a*1;
                    }else if (type == FighterType.Intelligence)
                    {
                        value = 8 + i*5*FightNumber.float0_1;
                    }
                    break;
                // Armor mixes agility and intelligence: a = 20 and i = 40 give 20 * 0.2 + 40 *
                // 0.05 = 4 + 2 = 6.
                case FighterAttribute.Armor:
                    value = a*2*FightNumber.float0_1 + i*5*FightNumber.float0_0_1;
                    break;
                // Critical is 0.015 per agility point, so a = 100 gives 1.5.
                case FighterAttribute.Critical:
                    value = a*15*FightNumber.float0_0_1;
                    break;
                case FighterAttribute.MagicPower:
                    value = 15 + i*15*FightNumber.float0_1;
                    break;
                case FighterAttribute.MagicResistance:
                    value = s*FightNumber.float0_1 + i*5*FightNumber.float0_0_1;
                    break;
                case FighterAttribute.MagicCritical:
                    value = i*3*FightNumber.float0_1;
                    break;
                // ActionSpeed is a flat 100 regardless of stats.
                case FighterAttribute.ActionSpeed:
                    value = 100;
                    break;
                case FighterAttribute.HpHealth:
                    value = 50 + s*1;
                    break;
                case FighterAttribute.EpHealth:
                    value = 15 + i*2*FightNumber.float0_1;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Each GetLog overload returns "[null]" for a missing object instead of calling through a
        /// null reference, so log lines can be built without null checks at the call site.
        /// </summary>
        public string GetLog(LogicFighter f)
        {
            if (f == null)
            {
                return "[null]";
            }
            return f.GetLog();
        }

        public string GetLog(LogicSkill s)
        {
            if (s == null)
            {
                return "[null]";
            }
            return s.GetLog();
        }

        public string GetLog(LogicBuff b)
        {
            if (b == null)
            {
                return "[null]";
            }
            return b.GetLog();
        }
    }


    public class SkillDate
    {
        public int battleSkillId;//被顶替的技能等级
        public int skillLevel;//如果对应副技能，表示等级;如果对应天赋，表示激活
        public bool bReplace=false;//是否使用顶替技能

        /// <summary>
        /// Both talent slots default to -1 for id and level until they are assigned.
        /// </summary>
        public int skillid1 = -1;//天赋技能位置1
        public int skilllevel1 = -1;

        public int skillid2 = -1;//天赋技能位置2
        public int skilllevel2 = -1;
    }

    /// <summary>
    /// 掉落物数据
    /// </summary>
    public class DropItemDate
    {
        /// <summary>
        /// Values are set once here. The properties have private setters, so an instance does not
        /// change after construction.
        /// </summary>
        public DropItemDate(int id, int index, int count,int hp)
        {
            Id = id;
            Index = index;
            Count = count;
            Hp = hp;
        }

        public int Id { get; private set; }
        /// <summary>
        /// 上级节点
        /// </summary>
        public int Index { get; private set; }
        /// <summary>
        /// 还有多少个
        /// </summary>
        public int Count { get; private set; }
        /// <summary>
        /// 血量
        /// </summary>
        public int Hp { get; private set; }
    }

    public class HpDropItem
    {
        public FightNumber Hp;
        public LogicItem Item;

        public HpDropItem(int id, int hp)
        {
            // The item definition is loaded through the shared LogicBattle.BattleTool when the
            // object is constructed.
            Item = LogicBattle.BattleTool.LoadBattleItem(id);
            // hp is scaled by 0.01 in FightNumber units, so the fraction is kept:
            // 250 gives 2.5.
            Hp = hp * FightNumber.float0_0_1;
        }
    }
}
