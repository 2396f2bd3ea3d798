/*
 * Keeps one fighter's active buffs keyed by SubId and turns them into the fighter's state flags,
 * final attributes and damage absorption. AddBuff screens a buff through CanAddBuff and stages it
 * in addBuffDic. The next UpDate merges staged buffs, ticks every active buff, removes finished or
 * broken ones through deleteKey, and rebuilds flags and attributes in RefreshBuffAttribute when
 * needRefresh is set. Since adds and removals only set needRefresh, attributes are recalculated at
 * most once per UpDate. OnDemage routes incoming damage through shield buffs and queues destroyed
 * shields in deleteKey for the next UpDate.
 */
using System.Collections.Generic;
using LogicBattleTool;
using LogicBattleTool.Math;

public class LogicFighterBuffController
{
    //needAdd 标记运行中是否有待增加的buff
    private bool needAdd = false;
    private LogicFighter fighter;
    /// <summary>
    /// Active buffs keyed by SubId, so at most one buff per SubId is active; a staged buff with the
    /// same SubId overwrites the old entry when merged.
    /// </summary>
    private Dictionary<int, LogicBuff> buffDic = new Dictionary<int, LogicBuff>();
    //add delete vars
    private Dictionary<int, LogicBuff> addBuffDic = new Dictionary<int, LogicBuff>();
    /// <summary>
    /// Keys to remove at the end of the next UpDate, filled both by finished buffs there and by
    /// destroyed shields in OnDemageBuff; duplicates are harmless because RemoveBuff ignores absent
    /// keys.
    /// </summary>
    private List<int> deleteKey = new List<int>();
    //attribute vars
    private bool needRefresh = true;
    //属性临时字典
    private Dictionary<int, FightNumber> tempPersentAttribute = new Dictionary<int, FightNumber>();
    /// <summary>
    /// Per-attribute sums rebuilt on each refresh: entries in tempPersentAttribute start at 1 and
    /// add each buff's percent value, entries here start at 0 and add flat values.
    /// </summary>
    private Dictionary<int, FightNumber> tempAttribute = new Dictionary<int, FightNumber>();
    
    #region Public
    /// <summary>
    /// Reads fighter.buffIds[i] and fighter.buffLevels[i] by the same index, so buffLevels needs at
    /// least as many entries as buffIds. Loaded buffs are only staged here and become active on the
    /// first UpDate.
    /// </summary>
    public LogicFighterBuffController(LogicFighter f)
    {
        fighter = f;
        for (int i = 0; i < fighter.buffIds.Count; i++)
        {
            AddBuff(LogicBattle.BattleTool.LoadBuff(fighter.buffIds[i],fighter.buffLevels[i]),fighter);
        }
    }

    /// <summary>
    /// Repeats the constructor's loading without clearing first; loaded buffs overwrite active ones
    /// with the same SubId when merged, and all other active buffs are kept.
    /// </summary>
    public void ReInitFighterBuff()
    {
        for (int i = 0; i < fighter.buffIds.Count; i++)
        {
            AddBuff(LogicBattle.BattleTool.LoadBuff(fighter.buffIds[i], fighter.buffLevels[i]), fighter);
        }
    }

    public void UpDate(FightNumber deltaTime)
    {
        if (needAdd)
        {
            needAdd = false;
            foreach (KeyValuePair<int, LogicBuff> iter in addBuffDic)
            {
                buffDic[iter.Key] = addBuffDic[iter.Key];
                // OnAddBuff runs at merge time, not in AddBuff, so it fires when the buff actually
                // enters buffDic.
                buffDic[iter.Key].OnAddBuff();
                // Drops any pending removal for this key, so a shield queued by OnDemageBuff does
                // not take the freshly merged replacement with it.
                deleteKey.RemoveAll(k => k == iter.Key);
            }
            addBuffDic.Clear();
        }
        foreach (KeyValuePair<int, LogicBuff> iter in buffDic)
        {
            // True from OnUpdate means the buff is finished: OnRemoveBuff runs now, but removal
            // waits until after the loop because buffDic cannot change while it is enumerated.
            if (iter.Value.OnUpdate(deltaTime))
            {
                deleteKey.Add(iter.Key);
                iter.Value.OnRemoveBuff();
            }
        }
        // Also removes keys queued by OnDemageBuff since the last UpDate; RemoveBuff sets
        // needRefresh, so the refresh below already reflects these removals.
        for (int i = 0; i < deleteKey.Count; i++)
        {
            RemoveBuff(deleteKey[i]);
        }
        deleteKey.Clear();
     
        //属性刷新
        if (needRefresh)
        {
            needRefresh = false;
            RefreshBuffAttribute();
        }


        // Runs after the refresh, which clears every flag, so a dead fighter stays unselectable
        // and unable to move even when no buff sets those flags.
        if (fighter.RevivalState == DeadState.Dead)
        {
            fighter.State[(int)BuffStateType.CANNOTSELECT] = true;
            fighter.State[(int)BuffStateType.CANNOTMOVE] = true;
        }
    }
    //==================================add delete buff=============================================
    public void AddBuff(LogicBuff buff, LogicFighter attacker)
    {
        // Rejected buffs are dropped here; the only feedback is the immunity notice CanAddBuff may
        // raise.
        if (buff == null || !CanAddBuff(buff))
            return;

        needRefresh = true;
        needAdd = true;
        buff.Attacker = attacker;
        // Restarts the countdown at the full duration, so re-applying a buff renews its time.
        buff.timeNow = buff.AllTime;
        buff.Fighter = fighter;
        // An active buff with the same SubId is reported off to the fighter now, though it stays
        // in buffDic until the merge overwrites it.
        if (buffDic.ContainsKey(buff.SubId))
        {
            fighter.FighterBuff(buffDic[buff.SubId], false);
        }

        addBuffDic[buff.SubId] = buff;
        fighter.FighterBuff(buff, true);
    }

    public bool CanAddBuff(LogicBuff buff)
    {
        if (buff.Type == BuffType.STATE)
        {
            LogicStateBuffPara para = buff.BuffPara as LogicStateBuffPara;
            BuffStateType s = para.StateType;
            // Control immunity raises the CONTROL immunity notice; the physical and magic immunity
            // checks below refuse without a notice.
            if (IsImmBuff(s, buff.Level))
            {
                fighter.OnFighterImm(ImmShowType.CONTROL);
                return false;
            }
            // A missing IMM_PHYSICAL or IMM_MAGIC key counts as no immunity.
            if (buff.DemageType == DemageType.PHYSICAL && fighter.State.ContainsKey((int)BuffStateType.IMM_PHYSICAL) &&
                fighter.State[(int)BuffStateType.IMM_PHYSICAL])
                return false;
            if (buff.DemageType == DemageType.MAGIC && fighter.State.ContainsKey((int)BuffStateType.IMM_MAGIC) &&
                fighter.State[(int)BuffStateType.IMM_MAGIC])
                return false;
        }
        else if (buff.Type == BuffType.SPECIAL_SKILL)
        {
            LogicSpecialSkillBuffPara para = buff.BuffPara as LogicSpecialSkillBuffPara;
            // A special-skill buff used ON_REVIVAL is refused while the fighter is in the Revival
            // state; every other buff type is accepted.
            if (para.UseType == SpecialSkillUseType.ON_REVIVAL && fighter.RevivalState == DeadState.Revival)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Absent subids are ignored. OnRemoveBuff is not called here; UpDate calls it before queuing
    /// the key.
    /// </summary>
    public void RemoveBuff(int subid)
    {
        if (buffDic.ContainsKey(subid))
        {
            fighter.FighterBuff(buffDic[subid], false);
            needRefresh = true;
            buffDic.Remove(subid);
        }
    }

    /// <summary>
    /// Matches by reference. The break right after Remove is required, since continuing to
    /// enumerate a modified dictionary throws.
    /// </summary>
    public void RemoveBuff(LogicBuff buff)
    {
        foreach (KeyValuePair<int, LogicBuff> pair in buffDic)
        {
            if (pair.Value == buff)
            {
                fighter.FighterBuff(buff, false);
                needRefresh = true;
                buffDic.Remove(pair.Key);
                break;
            }
        }
    }

    /// <summary>
    /// Empties active, staged and queued buffs without calling FighterBuff or OnRemoveBuff for
    /// them; the next UpDate rebuilds attributes from an empty set.
    /// </summary>
    public void RemoveAllBuff()
    {
        buffDic.Clear();
        addBuffDic.Clear();
        deleteKey.Clear();
        needRefresh = true;
        needAdd = false;
    }

    /// <summary>
    /// 驱散指定id的buff
    /// </summary>
    public void DisperseBuffOne(bool friend, int buffId)
    {
        if (buffDic == null || buffDic.Count <= 0)
            return;

        List<int> bufflist = new List<int>();

        // Picks at most one buff: the first in enumeration order whose Id equals buffId, whose
        // CanDisperse is set and whose IsFriend differs from friend.
        foreach (KeyValuePair<int, LogicBuff> iter in buffDic)
        {
            if (iter.Value.IsFriend != friend && (iter.Value.CanDisperse) && iter.Value.Id == buffId)
            {
                bufflist.Add(iter.Key);
                break;
            }
        }
         
        for (int i = 0; i != bufflist.Count; ++i)
        {
            needRefresh = true;
            RemoveBuff(bufflist[i]);
        }
    }

    //清除全部可驱散BUFF
    public void DisperseBuffAll(bool friend)
    {
        if (buffDic == null || buffDic.Count <= 0)
            return;
        // Keys are gathered first and removed afterwards so buffDic is not modified while it is
        // enumerated.
        List<int> bufflist = new List<int>();

        foreach (KeyValuePair<int, LogicBuff> iter in buffDic)
        {
            // Selects buffs whose IsFriend equals friend, and every dispersible match is removed,
            // whereas DisperseBuffOne compares IsFriend for inequality and stops at one.
            if (iter.Value.IsFriend == friend && iter.Value.CanDisperse)
            {
                bufflist.Add(iter.Key);
            }
        }

        for (int i = 0; i != bufflist.Count; ++i)
        {
            needRefresh = true;
            RemoveBuff(bufflist[i]);
        }
    }

    private bool IsImmBuff(BuffStateType state, int buffLevel)
    {
        //需要排除自己的免疫Buff对自己状态buff的影响
        foreach (KeyValuePair<int, LogicBuff> pair in buffDic)
        {
            // Only STATE buffs can carry an immunity; all other buffs are skipped.
            if (pair.Value.Type != BuffType.STATE)
                continue;
            LogicStateBuffPara para = pair.Value.BuffPara as LogicStateBuffPara;
            // Each of the nine control states below is blocked by its matching IMM_ buff when the
            // incoming level is at most arg1 + (int)(arg2 * 1000) * immunity level / 1000 in
            // integer math. Example: arg1 10, arg2 0.5, immunity level 4 gives 10 + 500 * 4 / 1000
            // = 12, so level 12 is blocked and 13 passes.
            if (state == BuffStateType.CANNOTMOVE && para.StateType == BuffStateType.IMM_CANNOTMOVE && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.FAINT && para.StateType == BuffStateType.IMM_FAINT && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.SHEEP && para.StateType == BuffStateType.IMM_SHEEP && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.SILENT && para.StateType == BuffStateType.IMM_SILENT && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.CANNOTSELECT && para.StateType == BuffStateType.IMM_CANNOTSELECT && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.CHARM && para.StateType == BuffStateType.IMM_CHARM && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.STOP && para.StateType == BuffStateType.IMM_STOP && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.PETRIFACTION && para.StateType == BuffStateType.IMM_PETRIFACTION && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
            if (state == BuffStateType.TAUNT && para.StateType == BuffStateType.IMM_TAUNT && buffLevel <= para.arg1 + (int)(para.arg2 * 1000) * pair.Value.Level / 1000)
                return true;
        }
        return false;
    }
    //==================================refresh attribute===========================================
    public void RefreshBuffAttribute()
    {
        fighter.TauntTarget = null;
        // Every existing flag is reset to false and rebuilt from the buffs below. Keys are copied
        // to an array first because assigning through the indexer while enumerating Keys would
        // invalidate the enumerator.
        int[] key = new int[fighter.State.Keys.Count];
        fighter.State.Keys.CopyTo(key, 0);
        for (int i = 0; i < fighter.State.Keys.Count; i++)
        {
            fighter.State[key[i]] = false;
        }

        tempPersentAttribute.Clear();
        tempAttribute.Clear();

        //计算buff的效果
        foreach (KeyValuePair<int, LogicBuff> pair in buffDic)
        {
            //属性护盾
            if (pair.Value.Type == BuffType.SHELL)
            {
                int st;  //shellType
                int v;
                pair.Value.GetShell(out st, out v);
                // Only shells of type NATURAL set immunity to halos and other lasting damage.
                if (st == (int)ShellType.NATURAL)
                {
                    fighter.State[(int)BuffStateType.IMM_HALO] = true;
                }
            }
            //属性改变
            if (pair.Value.Type == BuffType.ATTRIBUTE)
            {
                LogicAttrBuffPara para = pair.Value.BuffPara as LogicAttrBuffPara;
                int attr = para.AttrType;
                // Starting the percent sum at 1 makes it a direct multiplier: two buffs whose
                // GetValue returns 0.2 and 0.3 give a factor of 1.5.
                if (!tempPersentAttribute.ContainsKey(attr))
                    tempPersentAttribute[attr] = 1;
                if (!tempAttribute.ContainsKey(attr))
                    tempAttribute[attr] = 0;

                tempPersentAttribute[attr] += para.GetValue(pair.Value.Level, true);
                tempAttribute[attr] += para.GetValue(pair.Value.Level, false);
            }
            //状态
            if (pair.Value.Type == BuffType.STATE)
            {
                LogicStateBuffPara para = pair.Value.BuffPara as LogicStateBuffPara;
                // Flags were cleared at the start, so the two checks below see only IMM_PHYSICAL
                // or IMM_MAGIC flags set by buffs already visited in this loop.
                BuffStateType s = para.StateType;

                //physical and magic impress
                if (pair.Value.DemageType == DemageType.PHYSICAL && fighter.State[(int)BuffStateType.IMM_PHYSICAL])
                    continue;
                if (pair.Value.DemageType == DemageType.MAGIC && fighter.State[(int)BuffStateType.IMM_MAGIC])
                    continue;

                // Re-checks immunity against the whole active set, so an immunity buff merged
                // after a control buff cancels that control flag on refresh.
                if (IsImmBuff(s, pair.Value.Level))
                    continue;


                if (s == BuffStateType.FAINT || s == BuffStateType.PETRIFACTION || s == BuffStateType.SHEEP
                    || s == BuffStateType.SILENT || s == BuffStateType.CANNOTSELECT || s == BuffStateType.CHARM)
                {
                    //AI Controller 
                    fighter.AiController.StopSkill(s);
                }
                // With several taunt buffs active, the last one enumerated sets TauntTarget.
                if (s == BuffStateType.TAUNT)
                {
                    fighter.AiController.StopSkill(s);
                    //嘲讽
                    fighter.TauntTarget = pair.Value.Attacker;
                }

                fighter.State[(int)s] = true;
            }
        }

        // Ratio against the old MaxHp, so health keeps its fraction when MaxHp changes: 500 of
        // 1000 is 0.5, and a new MaxHp of 1200 yields Hp 600.
        FightNumber percent = (FightNumber)fighter.Hp / fighter.AttributeFinal[(int)FighterAttribute.MaxHp];
        ////二次属性
        for (FighterAttribute i = FighterAttribute.Strength; i < FighterAttribute.FIRST_MAX;i++)
        {
        	// Primaries are base times the percent factor, floored at base * MinAttribute, then
        	// plus the flat bonus; if MinAttribute were 0.3, base 100 with factor 0.1 gives 10,
        	// raised to 30.
        	fighter.AttributeFinal[(int)i] = fighter.AttributeBase[(int)i];
            if (tempPersentAttribute.ContainsKey((int)i))
            {
                fighter.AttributeFinal[(int)i] *= tempPersentAttribute[(int)i];
                if (fighter.AttributeFinal[(int)i] < fighter.AttributeBase[(int)i] * LogicBattle.BattleTool.MinAttribute)
                {
                    fighter.AttributeFinal[(int)i] = fighter.AttributeBase[(int)i] * LogicBattle.BattleTool.MinAttribute;
                }
            }
            if (tempAttribute.ContainsKey((int)i))
            {
                fighter.AttributeFinal[(int)i] += tempAttribute[(int)i];
            }
        }
		for (FighterAttribute i = FighterAttribute.MaxHp; i < FighterAttribute.SECOND_MAX; i++) 
		{
			// Derived from the final Strength, Agility and Intelligence plus this attribute's own
			// base; the flag is true only for a fighter not born on the left in battles other than
			// PVP and AllianceWorld.
			fighter.AttributeFinal[(int)i] = LogicBattle.BattleTool.SecondAttribute(fighter.fighterType, fighter.AttributeFinal[(int)FighterAttribute.Strength], fighter.AttributeFinal[(int)FighterAttribute.Agility], fighter.AttributeFinal[(int)FighterAttribute.Intelligence], (FighterAttribute)i,
                       !fighter.IsBornLeft && fighter.BattleInstance.BattleType != BattleType.PVP && fighter.BattleInstance.BattleType != BattleType.AllianceWorld) + fighter.AttributeBase[(int)i];
        }

        for (FighterAttribute i = FighterAttribute.HitRatePhysical; i < FighterAttribute.THIRD_MAX; i++)
        {
            // Third and fourth groups restart from base so the percent and flat passes below do
            // not stack on the previous refresh.
            fighter.AttributeFinal[(int)i] = fighter.AttributeBase[(int)i];
        }

        for (FighterAttribute i = FighterAttribute.DemageConnectRatio; i < FighterAttribute.FOURTH_MAX; i++)
        {
            fighter.AttributeFinal[(int)i] = fighter.AttributeBase[(int)i];
        }

        // Applies factors to every buffed attribute except primaries, which were scaled above. A
        // factor at or below MinAttribute is replaced by MinAttribute.
        foreach (KeyValuePair<int, FightNumber> pair in tempPersentAttribute)
        {
            if (pair.Key >= (int)FighterAttribute.Strength && pair.Key < (int)FighterAttribute.FIRST_MAX)
                continue;
            if (tempPersentAttribute[pair.Key] > LogicBattle.BattleTool.MinAttribute)
            {
                fighter.AttributeFinal[pair.Key] *= tempPersentAttribute[pair.Key];
            }
            else
            {
                fighter.AttributeFinal[pair.Key] *= LogicBattle.BattleTool.MinAttribute;
            }
        }
        foreach (KeyValuePair<int, FightNumber> pair in tempAttribute)
        {
            // Primaries already received their flat bonus in the first loop, but the zero clamp
            // below still applies to them.
            if (pair.Key < (int)FighterAttribute.Strength || pair.Key >= (int)FighterAttribute.FIRST_MAX)
                fighter.AttributeFinal[pair.Key] += tempAttribute[pair.Key];
            // Flat bonuses can push any attribute except EnergyExtra below zero; those are clamped to 0.
            if (fighter.AttributeFinal[pair.Key] < 0 && pair.Key != (int)FighterAttribute.EnergyExtra)
            {
                fighter.AttributeFinal[pair.Key] = 0;
            }
                
        }

        // Keeping MaxHp at least 1 prevents division by zero in the next refresh's HP ratio.
        if (fighter.AttributeFinal[(int)FighterAttribute.MaxHp] < 1)
        {
            fighter.AttributeFinal[(int)FighterAttribute.MaxHp] = 1;
        }

        // Truncated toward zero, then capped at MaxHp in case the stored ratio exceeded 1.
        fighter.Hp = (int)(fighter.AttributeFinal[(int)FighterAttribute.MaxHp] * percent);
        int min = (int)fighter.AttributeFinal[(int)FighterAttribute.MaxHp];
        if (fighter.Hp > min)
        {
            fighter.Hp = min;
        }
    }

    /// <summary>
    /// Returns the live dictionary itself; changes made through it skip FighterBuff and
    /// needRefresh.
    /// </summary>
    public Dictionary<int, LogicBuff> GetBuffDic()
    {
        return buffDic;
    }

    //======================================护盾=======================================
    public int OnDemage(int demage, DemageType demagetype)
    {
        // Damage is returned unchanged unless at least one SHELL buff is active.
        bool needCheck = false;
        foreach (KeyValuePair<int, LogicBuff> pair in buffDic)
        {
            if (pair.Value.Type == BuffType.SHELL)
            {
                needCheck = true;
                break;
            }
        }
        if (needCheck)
            return OnDemageBuff(demage, demagetype);

        return demage;
    }

    public int OnDemageBuff(int demage, DemageType demagetype)
    {
        // Shells are grouped by type; NATURAL and any type without a case below absorb nothing
        // here.
        Dictionary<LogicBuff, int> cure = new Dictionary<LogicBuff, int>();
        Dictionary<LogicBuff, int> phy = new Dictionary<LogicBuff, int>();
        Dictionary<LogicBuff, int> magic = new Dictionary<LogicBuff, int>();
        Dictionary<LogicBuff, int> holy = new Dictionary<LogicBuff, int>();
        Dictionary<LogicBuff, int> defenceNum = new Dictionary<LogicBuff, int>();

        foreach (KeyValuePair<int, LogicBuff> pair in buffDic)
        {
            int st;  //shellType
            int v;
            if (pair.Value.GetShell(out st, out v))
            {
                switch ((ShellType)st)
                {
                    case ShellType.CURE:
                        cure.Add(pair.Value, v);
                        break;
                    case ShellType.PHY:
                        phy.Add(pair.Value, v);
                        break;
                    case ShellType.MAGIC:
                        magic.Add(pair.Value, v);
                        break;
                    case ShellType.HOLY:
                        holy.Add(pair.Value, v);
                        break;
                    case ShellType.DEFENCENUM:
                        defenceNum.Add(pair.Value, v);
                        break;
                }
            }
        }

        bool canDestroy = false;

        // Cure shells go first for every damage type. Each shell returns the remaining value; a
        // non-negative result ends the chain and is returned, a negative one goes to the next
        // shell.
        foreach (KeyValuePair<LogicBuff, int> pair in cure)
        {
            demage = pair.Key.OnDemage(demage, out canDestroy);
            if (canDestroy)
            {
                // A destroyed shell stays active and may absorb again until the next UpDate
                // removes it through deleteKey.
                deleteKey.Add(pair.Key.SubId);
            }
            if (demage >= 0)
                return demage;
        }

        // Only the first DEFENCENUM shell is consulted, and its result is returned whatever its
        // sign.
        foreach (KeyValuePair<LogicBuff, int> pair in defenceNum)
        {
            demage = pair.Key.OnDemage(demage, out canDestroy);
            if (canDestroy)
            {
                deleteKey.Add(pair.Key.SubId);
            }
            return demage;
        }

        // Physical damage tries PHY then HOLY shells, magic tries MAGIC then HOLY, holy tries only
        // HOLY; any other type skips to the final return.
        if (demagetype == DemageType.PHYSICAL)
        {
            foreach (KeyValuePair<LogicBuff, int> pair in phy)
            {
                demage = pair.Key.OnDemage(demage, out canDestroy);
                if (canDestroy)
                {
                    deleteKey.Add(pair.Key.SubId);
                }
                if (demage >= 0)
                    return demage;
            }

            foreach (KeyValuePair<LogicBuff, int> pair in holy)
            {
                demage = pair.Key.OnDemage(demage, out canDestroy);
                if (canDestroy)
                {
                    deleteKey.Add(pair.Key.SubId);
                }
                if (demage >= 0)
                    return demage;
            }
        }
        else if (demagetype == DemageType.MAGIC)
        {
            foreach (KeyValuePair<LogicBuff, int> pair in magic)
            {
                demage = pair.Key.OnDemage(demage, out canDestroy);
                if (canDestroy)
                {
                    deleteKey.Add(pair.Key.SubId);
                }
                if (demage >= 0)
                    return demage;
            }

            foreach (KeyValuePair<LogicBuff, int> pair in holy)
            {
                demage = pair.Key.OnDemage(demage, out canDestroy);
                if (canDestroy)
                {
                    deleteKey.Add(pair.Key.SubId);
                }
                if (demage >= 0)
                    return demage;
            }
        }
        else if (demagetype == DemageType.HOLY)
        {
            foreach (KeyValuePair<LogicBuff, int> pair in holy)
            {
                demage = pair.Key.OnDemage(demage, out canDestroy);
                if (canDestroy)
                {
                    deleteKey.Add(pair.Key.SubId);
                }
                if (demage >= 0)
                    return demage;
            }
        }

        // Reached when no shell returned a non-negative value or no matching shell exists; the
        // last computed value is returned.
        return demage;
    }
    #endregion
}
