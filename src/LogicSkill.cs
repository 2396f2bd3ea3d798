/*
 * Holds a skill's settings and per-battle data: energy cost, cooldowns, ranges, timings, interrupt
 * flags, damage targets, areas, arguments, special events, current targets and cooldown progress.
 * The fields are public and the class sets none of them itself beyond their initial values. Its
 * only methods are a validity check that is constant and a formatter for log output.
 */
using System.Collections.Generic;
using LogicBattleTool.Math;
using LogicBattleTool;

public class LogicSkill
{
    public ushort Id;
    public ushort ActionId;
    public int Ep;
    public FightNumber CoolDown; 
    public FightNumber BattleBeginCoolDown;
    public FightNumber Range;
    public FightNumber StandRange;
    public FightNumber WaitTime;
    public FightNumber StopTime;
    public FightNumber EndTime;
    public int SkillHitRateLevel;
    public bool IsInterrupt;
    public bool IsInterrupted;
    public bool IsDemageInterrupted;

    //动态数据
    public SkillDemageTargetEnum SkillMainTarget = SkillDemageTargetEnum.NEAREST_ENEMY;
    public bool IsTargetSame;
    public SkillType SkillUseType;
    public DemageType SkillDemageType;
    public List<SkillDemageTargetEnum> DemageTarget = new List<SkillDemageTargetEnum>();
    public List<SkillDemageTargetRangeEnum> DemageTargetRangeType = new List<SkillDemageTargetRangeEnum>();
    public List<List<FightNumber>> DemageArea = new List<List<FightNumber>>();
    public List<List<FightNumber>> DemageArgument = new List<List<FightNumber>>();
    public List<List<FightNumber>> DemageTime = new List<List<FightNumber>>();
    public List<byte> DemageFormulaIndex = new List<byte>();
    public List<List<byte>> SpecialEvent = new List<List<byte>>();
    public List<List<string>> SpecialEventArgument = new List<List<string>>();
    public List<List<bool>> SpecialEventIsFriend = new List<List<bool>>();
    public FightNumber SpecialEventProbability = 0;
    public List<LogicFighter> SkillTarget = new List<LogicFighter>();
    public List<bool> IsDemage = new List<bool>();
    public FightNumber CoolDownNow;
    public FightNumber CostEnergyLevel = 0;
    public int Level;

    /// <summary>
    /// Starts at int.MaxValue (2147483647); nothing in this class lowers it.
    /// </summary>
    public int specialBuffLevel = 2147483647;
    public SkillDate skilldate = new SkillDate();

    //临时计算
    public Dictionary<SkillAttribte, FightNumber> dicAttr = new Dictionary<SkillAttribte, FightNumber>();
    /// <summary>
    /// Returns true without examining any field.
    /// </summary>
    public bool IsSkillTabCorrect()
    {
        return true;
    }

    public string GetLog()
    {
        // CostEnergyLevel and StandRange are converted to float before formatting, so the log
        // shows their float values.
        return string.Format("[ID:{0} SkillHitRateLevel:{1} Level:{2} CostEnergyLevel:{3} StandRange:{4}]", Id, SkillHitRateLevel, Level, (float)CostEnergyLevel, (float)StandRange);
    }
}
