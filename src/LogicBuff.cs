/*
 * A timed buff on one fighter. The static Parse turns a BuffType and a configuration string into
 * the matching parameter object. OnAddBuff applies the buff's one-time effect and prepares its
 * counters. OnUpdate runs each step to fire periodic damage or spread halo buffs and to count down
 * timeNow, and OnRemoveBuff undoes effects such as model or skill changes. Type, BuffPara, Fighter
 * and Attacker must be set before OnAddBuff, which must run before the first OnUpdate because it
 * computes the per-tick damage and presets subTimeNow.
 */
using System.Collections.Generic;
using LogicBattleTool.Math;
using LogicBattleTool;

public class LogicBuff
{
    public int Id;
    public int SubId;
    public int ActionId;
    /// <summary>
    /// Only read by GetLog here.
    /// </summary>
    public FightNumber AllTime;
    public bool CanDisperse;
    public bool IsFriend;
    public string Effect;
    public BuffType Type;
    public DemageType DemageType;
    public int Level;
    /// <summary>
    /// Remaining lifetime; OnUpdate counts it down but this class never sets it.
    /// </summary>
    public FightNumber timeNow;
    public LogicFighter Attacker;
    public LogicFighter Fighter;
    /// <summary>
    /// Time gathered toward the next damage tick or halo refresh.
    /// </summary>
    FightNumber subTimeNow=0;
    /// <summary>
    /// For DEMAGE buffs this is the damage dealt per tick. For SHELL buffs it is the shell kind
    /// that selects the branch in OnDemage.
    /// </summary>
    int buffValue1;
    /// <summary>
    /// For shells this is the remaining absorb amount, or for kind 5 the remaining count of blocked
    /// hits.
    /// </summary>
    int buffValue2 = 1;
    public LogicBuffParaAbstract BuffPara;

    public LogicBuff()
    {
    }

    /// <summary>
    /// Returns true only on the update where timeNow drops below zero; every buff type counts down
    /// here.
    /// </summary>
    public bool OnUpdate(FightNumber deltatime)
    {
        if (Type == BuffType.DEMAGE)
        {
            LogicDemageBuffPara para = BuffPara as LogicDemageBuffPara;
            subTimeNow += deltatime;
            // When the gathered time reaches SubTime, one hit of the damage computed in OnAddBuff
            // is dealt as buff damage.
            if (subTimeNow >= para.SubTime)
            {
                // Resetting to zero drops any overshoot: with SubTime 1 and 1.3 gathered, the next
                // tick still needs a full second.
                subTimeNow = 0;
                if (buffValue1!=0)
                {
                    Fighter.AddDemageDirectly(buffValue1, DemageType, Attacker, false, DemageShowType.BUFF);
                }
            }
        }
        else if (Type == BuffType.HALO)
        {
            // While the fighter's State[109] is set, the halo neither gathers time nor refreshes.
            if (!Fighter.State[109])
            {
                subTimeNow += deltatime;
                if (subTimeNow >= LogicBattle.BattleTool.HaloRefreshTime)
                {
                    LogicHaloBuffPara para = BuffPara as LogicHaloBuffPara;
                    subTimeNow = 0;

                    List<LogicFighter> lfs;
                    // A friendly halo on a left-side fighter targets the left list, and an enemy
                    // halo on a left-side fighter targets the right list. A right-side fighter
                    // gets the mirror of this.
                    if (Fighter.IsLeft == IsFriend)
                    {
                        lfs = Fighter.BattleInstance.LeftActiveFighters;
                    }
                    else
                    {
                        lfs = Fighter.BattleInstance.RightActiveFighters;
                    }
                    if (lfs != null)
                    {
                        ESex sex = ESex.ALL;
                        // Vals[1] is an optional sex filter and Vals[2] an optional range, so a
                        // halo with only Vals[0] reaches every fighter on the chosen side within
                        // the default range.
                        if (para.Vals.Length > 1)
                        {
                            sex = (ESex)para.Vals[1];
                        }

                        // The int 10000 converts to 10000 whole units, not raw units; Vals[2] is
                        // scaled the same way.
                        FightNumber dis = 10000;
                        if (para.Vals.Length>2)
                        {
                            dis =para.Vals[2];
                        }
                        for (int i = 0; i < lfs.Count; ++i)
                        {
                            if (sex==ESex.ALL)
                            {
                                // Comparing squared distances avoids a square root; a range of 3
                                // is compared against 9.
                                if ((Fighter.Position-lfs[i].Position).SqrLength()<=dis*dis)
                                {
                                    // Gives the buff id in Vals[0] at this buff's level, with the
                                    // halo holder as its source, and does so again on every
                                    // refresh.
                                    lfs[i].AddBuff(para.Vals[0], Fighter, Level);
                                }
                            }
                            else
                            {
                                if (sex == lfs[i].Sex && (Fighter.Position - lfs[i].Position).SqrLength() <= dis * dis)
                                {
                                    lfs[i].AddBuff(para.Vals[0], Fighter, Level);
                                }
                            }
                        }
                    }
                }
            }
        }
        // An exact zero does not expire: with timeNow 1 and steps of 0.5 it reads 0.5, then 0, and
        // only the third step returns true.
        timeNow -= deltatime;
	    if (timeNow<0)
	    {
            timeNow = 0;
            return true;
	    }
        return false;
    }

    public void OnAddBuff()
    {
        switch (Type)
        {
            case BuffType.DEMAGE:
                LogicDemageBuffPara para1 = BuffPara as LogicDemageBuffPara;
                // Presetting the counter makes the first hit land after StartTime and later hits
                // every SubTime. With SubTime 1 and StartTime 0.2, it starts at 0.8 and fires
                // after 0.2.
                subTimeNow = para1.SubTime - para1.StartTime;
                //计算一次伤害
                buffValue1 = Fighter.BattleInstance.DemageManager.DemageFormula(Attacker, Fighter, para1.Index, para1.Args, Level);
                break;
            case BuffType.SHELL:
                LogicShellBuffPara para2 = BuffPara as LogicShellBuffPara;
                buffValue1 = para2.Vals[0];
                // Kind 5 takes Vals[1] as a fixed hit count. Other kinds scale with level: Vals
                // 2,100,20 at level 3 give 100 + 3*20 = 160.
                if (buffValue1 == 5)
                {
                    buffValue2 = para2.Vals[1];
                }
                else
                {
                    buffValue2 = para2.Vals[1] + Level * para2.Vals[2];
                }
                break;
            case BuffType.CHANGE_SKILL:
                LogicChangeSkillBuffPara para3 = BuffPara as LogicChangeSkillBuffPara;
                // The number of configured values picks the ChangeSkill call. Three values pass
                // int.MaxValue as the fourth argument, and any other count changes nothing.
                if (para3.Vals.Length==2)
                {
                    Fighter.ChangeSkill(para3.Vals[0], para3.Vals[1]);
                }
                else if (para3.Vals.Length == 3)
                {
                    Fighter.ChangeSkill(para3.Vals[0], para3.Vals[1], para3.Vals[2], int.MaxValue);
                }
                else if(para3.Vals.Length == 4)
                {
                    Fighter.ChangeSkill(para3.Vals[0], para3.Vals[1], para3.Vals[2], para3.Vals[3]);
                }
                break;
            case BuffType.ADD_SKILL:
                LogicAddSkillBuffPara para4 = BuffPara as LogicAddSkillBuffPara;
                Fighter.AiController.AddSkill(para4.Skill, Level);
                break;
            case BuffType.CHANGE_MODEL:
                LogicChangeModelBuffPara para5 = BuffPara as LogicChangeModelBuffPara;
                Fighter.ChangeModel(para5.ModelId);
                break;
            case BuffType.STATE:
                LogicStateBuffPara para6 = BuffPara as LogicStateBuffPara;
                if (para6.StateType==BuffStateType.SHEEP)
                {
                    Fighter.ChangeModel(para6.ModelId);
                }
                break;
            case BuffType.SPECIAL_SKILL:
                LogicSpecialSkillBuffPara para7 = BuffPara as LogicSpecialSkillBuffPara;
                Fighter.AddSpecialSkillEvent(para7.Skill, para7.Para, para7.UseType, Level,para7.Target);
                break;
            case BuffType.HALO:
                // Starting at the full refresh time makes the halo spread on the first OnUpdate.
                subTimeNow = LogicBattle.BattleTool.HaloRefreshTime;
                break;
            case BuffType.SKILLATTRIBUTE:
                Fighter.ChangeSkillAttribute(BuffPara);
                break;
            case BuffType.ATTRIBUTE:
                LogicAttrBuffPara para10 = BuffPara as LogicAttrBuffPara;
                // Only attribute type 21 has an effect here. It adds the percent value times
                // FinalSkillEnergy, truncated to a whole number first, and then the flat value,
                // both at this level.
                if (para10.AttrType == 21)
                {
                    Fighter.Ep += (int)LogicBattle.BattleTool.FinalSkillEnergy * para10.GetValue(Level,true);
                    Fighter.Ep += para10.GetValue(Level,false);
                }
	            break;
        }
    }

    /// <summary>
    /// Only model, sheep-state, skill, special-skill and skill-attribute buffs have something to
    /// undo. Damage, shell, halo and attribute buffs fall to the default and do nothing here.
    /// </summary>
    public void OnRemoveBuff()
    {
        switch (Type)
        {
            case BuffType.CHANGE_MODEL:
                // The model is restored from the Effect text, which must be an integer or
                // int.Parse throws.
                Fighter.RechangeModel(int.Parse(Effect));
                break;
            case BuffType.STATE:
                LogicStateBuffPara para6 = BuffPara as LogicStateBuffPara;
                if (para6.StateType == BuffStateType.SHEEP)
                {
                    Fighter.RechangeModel(para6.ModelId);
                }
                break;
            case BuffType.CHANGE_SKILL:
                LogicChangeSkillBuffPara para3 = BuffPara as LogicChangeSkillBuffPara;
                // Undoing passes only the first configured value, whatever overload OnAddBuff
                // used.
                Fighter.AiController.ReChangeSkill(para3.Vals[0]);
                break;
            case BuffType.ADD_SKILL:
                LogicAddSkillBuffPara para4 = BuffPara as LogicAddSkillBuffPara;
                Fighter.AiController.RemoveSkill(para4.Skill);
                break;
            case BuffType.SPECIAL_SKILL:
                Fighter.RechangeSpecialSkill();  
                break;
            case BuffType.SKILLATTRIBUTE:
                Fighter.ReChangeSkillAttribute(BuffPara);
                break;
            default:
                break;
        }
    }

    public string GetLog()
    {
        return string.Format("[Buff Id:{0},Sub Id:{1},time:{2},type:{3},fighter:{4}]",Id,SubId,(float)AllTime,Type.ToString(),Fighter.GetLog());
    }

    /// <summary>
    /// Reports the shell kind and remaining strength only for SHELL buffs; otherwise both are 0 and
    /// it returns false.
    /// </summary>
    public bool GetShell(out int type,out int demage)
    {
        type = 0;
        demage = 0;
        if (Type==BuffType.SHELL)
        {
            type = buffValue1;
            demage = buffValue2;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Incoming damage is negative. The method returns the adjusted damage and sets isRemove on
    /// every path once the shell is spent.
    /// </summary>
    public int OnDemage(int demage, out bool isRemove)
    {
        if (buffValue1 == 1)//反弹护盾
        {
            // Reflect shell: remaining 100 and damage -30 leave 70 and return +30. Damage -150
            // returns -150 + 200 = 50 and removes the shell.
            if (-demage >= buffValue2)
            {
                demage += buffValue2 * 2;
                buffValue2 = 0;
                isRemove = true;
            }
            else
            {
                buffValue2 += demage;
                demage = -demage;
                isRemove = false;
            }
        }
        else if (buffValue1==5)
        {
            // Count shell: each hit uses one charge and returns -1 while the count stays at or
            // above zero. A count of 2 blocks two hits, and the third passes its full damage and
            // removes the shell.
            buffValue2--;
            if (buffValue2<0)
            {
                isRemove = true;
            }
            else
            {
                isRemove = false;
                demage = -1;
            }
            Fighter.FighterSuckDamage("AllSuck");
        }
        else//护盾
        {
            if (buffValue1==3)
            {
                //魔法护盾吸收
                Fighter.FighterSuckDamage("MagicSuck");
            }
            else if (buffValue1==2)
            {
                //物理护盾吸收
                Fighter.FighterSuckDamage("PhysicalSuck");
            }
            else if (buffValue1 == 4)
            {
                //全抗性
                Fighter.FighterSuckDamage("AllSuck");
            }
            
            // Plain shell: remaining 100 and damage -30 leave 70 and return 0. Damage -150 returns
            // -50 and removes the shell.
            if (-demage >= buffValue2)
            {
                demage += buffValue2;
                buffValue2 = 0;
                isRemove = true;
            }
            else
            {
                buffValue2 += demage;
                demage = 0;
                isRemove = false;
            }
        }
        

        return demage;
    }

    /// <summary>
    /// Returns null for a type with no parameter class, such as one not listed here, and only then
    /// skips parsing.
    /// </summary>
    public static LogicBuffParaAbstract Parse(BuffType buffType,string para)
    {
        LogicBuffParaAbstract buffParaAbstract = null;
        switch (buffType)
        {
            case BuffType.DEMAGE:
                buffParaAbstract = new LogicDemageBuffPara();
                break;
            case BuffType.SHELL:
                buffParaAbstract = new LogicShellBuffPara();
                break;
            case BuffType.CHANGE_SKILL:
                buffParaAbstract = new LogicChangeSkillBuffPara();
                break;
            case BuffType.ADD_SKILL:
                buffParaAbstract = new LogicAddSkillBuffPara();
                break;
            case BuffType.CHANGE_MODEL:
                buffParaAbstract = new LogicChangeModelBuffPara();
                break;
            case BuffType.STATE:
                buffParaAbstract = new LogicStateBuffPara();
                break;
            case BuffType.SPECIAL_SKILL:
                buffParaAbstract = new LogicSpecialSkillBuffPara();
                break;
            case BuffType.HALO:
                buffParaAbstract = new LogicHaloBuffPara();
                break;
            case BuffType.ATTRIBUTE:
                buffParaAbstract = new LogicAttrBuffPara();
                break;
            case BuffType.SKILLATTRIBUTE:
                buffParaAbstract = new LogicSkillAttrPara();
                break;
        }
        if (buffParaAbstract!=null)
        {
            buffParaAbstract.Parse(para);
        }
        return buffParaAbstract;
   }
}

public abstract class LogicBuffParaAbstract
{
    public abstract void Parse(string para);

    public abstract LogicBuffParaAbstract Clone();
}

public class LogicDemageBuffPara : LogicBuffParaAbstract
{
    public LogicDemageBuffPara()
    {
    }

    public FightNumber SubTime
    {
        get;
        private set;
    }

    public FightNumber StartTime
    {
        get;
        private set;
    }

    public int Index
    {
        get;
        private set;
    }

    public List<FightNumber> Args
    {
        get;
        private set;
    }

    /// <summary>
    /// Expects at least four comma fields: "1,0.2,3,0.5||2" gives SubTime 1, StartTime 0.2, Index 3
    /// and Args [0.5, 0, 2]. Empty '|' entries become 0, and an empty fourth field gives an empty
    /// list.
    /// </summary>
    public override void Parse(string para)
    {
        string[] vals = para.Split(',');
        SubTime = FightNumber.Parse(vals[0]);
        StartTime = FightNumber.Parse(vals[1]);
        Index = int.Parse(vals[2]);
        List<FightNumber> ags = new List<FightNumber>();
        if (!string.IsNullOrEmpty(vals[3]))
        {
            string[] argsval = vals[3].Split('|');
            foreach (string item in argsval)
            {
                if (string.IsNullOrEmpty(item))
                {
                    ags.Add(0);
                }
                else
                {
                    ags.Add(FightNumber.Parse(item));
                }
            }
        }
        Args = ags;
    }

    public override LogicBuffParaAbstract Clone()
    {
        // The Args list is copied so the clone and the original do not share it.
        return new LogicDemageBuffPara()
        {
            SubTime = this.SubTime,
            StartTime = this.StartTime,
            Index = this.Index,
            Args = new List<FightNumber>(this.Args),
        };
    }
}

public class LogicShellBuffPara : LogicBuffParaAbstract
{
    public LogicShellBuffPara()
    {
    }

    public int[] Vals
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        Vals = new int[3];
        // Splitting on both separators reads the first three numbers whatever the mix; fewer than
        // three throws.
        string[] vals = para.Split('|',',');
        Vals[0] = int.Parse(vals[0]);
        Vals[1] = int.Parse(vals[1]);
        Vals[2] = int.Parse(vals[2]);
    }

    public override LogicBuffParaAbstract Clone()
    {
        LogicShellBuffPara shell = new LogicShellBuffPara()
        {
            Vals = new int[3]
        };
        this.Vals.CopyTo(shell.Vals,0);
        return shell;
    }
}

public class LogicChangeSkillBuffPara : LogicBuffParaAbstract
{
    public LogicChangeSkillBuffPara()
    {
    }

    public int[] Vals
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        // Every field becomes an int, so the array length is the field count that OnAddBuff
        // switches on.
        string[] vals = para.Split('|',',');
        if (vals.Length==2)
        {
            Vals = new int[2];
        }
        else
        {
            Vals=new int[vals.Length];
        }
        for (int i = 0; i < Vals.Length; i++)
        {
            Vals[i] = int.Parse(vals[i]);
        }
    }

    public override LogicBuffParaAbstract Clone()
    {
        LogicChangeSkillBuffPara beishouqi=new LogicChangeSkillBuffPara();
        beishouqi.Vals = new int[this.Vals.Length];
        this.Vals.CopyTo(beishouqi.Vals,0);
        return beishouqi;
    }
}

public class LogicAddSkillBuffPara : LogicBuffParaAbstract
{
    public LogicAddSkillBuffPara()
    {
    }

    public int Skill
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        Skill = int.Parse(para);
    }

    public override LogicBuffParaAbstract Clone()
    {
        return new LogicAddSkillBuffPara()
        {
            Skill = this.Skill,
        };
    }
}

public class LogicChangeModelBuffPara : LogicBuffParaAbstract
{
    public LogicChangeModelBuffPara()
    {
    }

    public int ModelId
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        ModelId = int.Parse(para);
    }

    public override LogicBuffParaAbstract Clone()
    {
        return new LogicChangeModelBuffPara()
        {
            ModelId = this.ModelId,
        };
    }
}

public class LogicStateBuffPara : LogicBuffParaAbstract
{
    public LogicStateBuffPara()
    {
    }

    public BuffStateType StateType
    {
        get;
        private set;
    }

    public int ModelId
    {
        get;
        private set;
    }

    public int arg1=int.MaxValue;
    public FightNumber arg2=0;

    public override void Parse(string para)
    {
        // A sheep state reads a model id from the second field. Other states read arg1 and arg2
        // only when there are at least three fields, and otherwise keep int.MaxValue and 0.
        string[] vals = para.Split('|');            
        StateType=(BuffStateType)int.Parse(vals[0]);
        if (StateType==BuffStateType.SHEEP)
        {
            ModelId = int.Parse(vals[1]);
        }
        else if(vals.Length>=3)
        {
            arg1=int.Parse(vals[1]);
            arg2=FightNumber.Parse(vals[2]);
        }
    }

    public override LogicBuffParaAbstract Clone()
    {
        return new LogicStateBuffPara()
        {
            StateType = this.StateType,
            ModelId = this.ModelId,
            arg1 = this.arg1,
            arg2 = this.arg2
        };
    }
}

public class LogicSpecialSkillBuffPara : LogicBuffParaAbstract
{
    public ESpecalSkillTarget Target;

    public LogicSpecialSkillBuffPara()
    {
    }

    public int Skill
    {
        get;
        private set;
    }

    public FightNumber Para
    {
        get;
        private set;
    }

    public SpecialSkillUseType UseType
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        // Skill, value and use type are required; the fourth field is optional, and without it
        // Target keeps its default enum value.
        string[] vals = para.Split(',','|');
        Skill=int.Parse(vals[0]);
        Para=FightNumber.Parse(vals[1]);
        UseType=(SpecialSkillUseType)int.Parse(vals[2]);
        if (vals.Length>=4)
        {
            Target = (ESpecalSkillTarget)int.Parse(vals[3]);
        }
    }
    public override LogicBuffParaAbstract Clone()
    {
        return new LogicSpecialSkillBuffPara()
        {
            Skill=this.Skill,
            Para=this.Para,
            UseType=this.UseType,
            Target = this.Target,
        };
    }
}

public class LogicHaloBuffPara : LogicBuffParaAbstract
{
    public LogicHaloBuffPara()
    {
    }

    public int[] Vals
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        // Every field is read as an int: the buff id, then the optional sex and range that
        // OnUpdate reads.
        string[] vals=para.Split(',','|');
        Vals=new int[vals.Length];
        for (int i = 0; i < vals.Length; i++)
        {
            Vals[i]=int.Parse(vals[i]);
        }
    }

    public override LogicBuffParaAbstract Clone()
    {
        LogicHaloBuffPara beishouqi=new LogicHaloBuffPara();
        beishouqi.Vals = new int[this.Vals.Length];
        this.Vals.CopyTo(beishouqi.Vals,0);
        return beishouqi;
    }
}

public class LogicAttrBuffPara : LogicBuffParaAbstract
{
    public KeyValuePair<FightNumber, FightNumber> Persent;
    public KeyValuePair<FightNumber, FightNumber> Attr;
    public LogicAttrBuffPara()
    {
    }

    public int AttrType
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        // Format is "type,base|perLevel,base|perLevel"; the first pair is the percent value and
        // the second the flat value.
        string[] vals=para.Split(',');
        AttrType=int.Parse(vals[0]);
        string[] per = vals[1].Split('|');
        Persent=new KeyValuePair<FightNumber, FightNumber>(FightNumber.Parse(per[0]), FightNumber.Parse(per[1]));
        string[] attr=vals[2].Split('|');
        Attr=new KeyValuePair<FightNumber, FightNumber>(FightNumber.Parse(attr[0]), FightNumber.Parse(attr[1]));
    }

    /// <summary>
    /// The int level is scaled before multiplying: a pair 0.1|0.05 at level 2 gives 0.1 + 0.05*2 =
    /// 0.2.
    /// </summary>
    public FightNumber GetValue(int level,bool isPersent)
    {
        if (isPersent)
        {
            return Persent.Key + Persent.Value * level;
        }
        return Attr.Key + Attr.Value * level;
    }

    public override LogicBuffParaAbstract Clone()
    {
        return new LogicAttrBuffPara()
        {
            AttrType=this.AttrType,
            Persent=this.Persent,
            Attr=this.Attr
        };
    }
}

public class LogicSkillAttrPara : LogicBuffParaAbstract
{
    public LogicSkillAttrPara()
    {
    }

    public int SkillId
    {
        get;
        private set;
    }

    public int AttrType
    {
        get;
        private set;
    }

    public int Flag
    {
        get;
        private set;
    }

    public FightNumber Value
    {
        get;
        private set;
    }

    public override void Parse(string para)
    {
        // Expects four '|' fields: skill id, attribute type, flag and value.
        string[] vals=para.Split('|');
        SkillId=int.Parse(vals[0]);
        AttrType=int.Parse(vals[1]);
        Flag=int.Parse(vals[2]);
        Value=FightNumber.Parse(vals[3]);
    }

    public override LogicBuffParaAbstract Clone()
    {
        return new LogicSkillAttrPara()
        {
            SkillId=this.SkillId,
            AttrType=this.AttrType,
            Flag=this.Flag,
            Value=this.Value,
        };
    }
}
