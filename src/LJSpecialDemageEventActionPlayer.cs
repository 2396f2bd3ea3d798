/*
 * Runs any number of special damage event actions for one fighter at once. Each play call appends
 * a new LJSkillAction, and OnUpdate ticks every entry without removing any, whatever it returns.
 * Entries leave the list only through EndAction, which ends every action with a matching table id,
 * or OnDestroy, which ends them all and clears the list.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Logic.Battle;

public class LJSpecialDemageEventActionPlayer
{
    List<LJSkillAction> specialActionList = new List<LJSkillAction>();

    private LJFighter fighter;

    public LJSpecialDemageEventActionPlayer(LJFighter f)
    {
        fighter = f;
    }

    public void OnUpdate()
    {
        for (int i = specialActionList.Count - 1; i >= 0; i--)
        {
            if (specialActionList[i] != null)
                specialActionList[i].OnUpdate();
        }
    }



    public void PlaySpecialDemageEventAction(int id, LogicFighter target)
    {
        List<LJFighter> fighters = new List<LJFighter>();
        fighters.Add(fighter);
        // With no target, the action gets only the caster.
        if (target != null)
        {
            fighters.Add(LJSingleBattle.Instance.GetFighter(target));
        }
        LJSkillAction action = new LJSkillAction(id, LJSkillAction.ActionTypeEnum.SpecialDemageEvent, fighter, fighters);
        specialActionList.Add(action);
    }

    public void EndAction(int id)
    {
        // The backward loop keeps removal from skipping entries; all actions sharing the id are
        // ended.
        for (int i = specialActionList.Count - 1; i >= 0; i--)
        {
            if (specialActionList[i] != null && specialActionList[i].actionTab != null
                && specialActionList[i].actionTab.TabId == id)
            {
                specialActionList[i].OnEndAction();
                specialActionList.RemoveAt(i);
            }
        }
    }

    public void OnDestroy()
    {
        for (int i = specialActionList.Count - 1; i >= 0; i--)
        {
            if (specialActionList[i] != null)
            {
                specialActionList[i].OnEndAction();
            }
        }
        specialActionList.Clear();
    }
}
