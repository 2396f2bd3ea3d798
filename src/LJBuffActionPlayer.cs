/*
 * Keeps every buff-driven skill action running on one fighter, advances them each frame and ends
 * them by table id. It also holds effect objects keyed by the same id, so ending an action unloads
 * its effects. PlayAction builds an LJSkillAction that targets only the owning fighter and appends
 * it. EndAction and OnDestroy tear actions down. buffEffects and buffEffectActionId are parallel
 * lists kept in step by index.
 */
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;
using Cymevel.Mercenary2.Skill;

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色身上的buffAction的播放器
/// </summary>
public class LJBuffActionPlayer
{
    LJFighter fighter;

    List<LJSkillAction> buffActionList = new List<LJSkillAction>();//一个角色可以被多个buff状态作用,状态编号和动画播放数据

    /// <summary>
    /// Entry i is the id that owns buffEffects[i]; the two lists are only ever added to and removed
    /// from together.
    /// </summary>
    List<int> buffEffectActionId = new List<int>();//根据buffActionList和此Id对应

    List<LJBattleEffect> buffEffects = new List<LJBattleEffect>();

    public LJBuffActionPlayer(LJFighter f)
    {
        fighter = f;
    }
        
    /// <summary>
    /// The bool returned by LJSkillAction.OnUpdate is ignored, so an action stays in the list until
    /// EndAction or OnDestroy removes it.
    /// </summary>
    public void OnUpdate()
    {
        for (int i = buffActionList.Count - 1; i >= 0; i--)
        {
            if(buffActionList[i] != null)
            buffActionList[i].OnUpdate();
        }
    }
    
    public void PlayAction(int id)
    {
        PlayAction(id,LJSkillAction.ActionTypeEnum.Buff);
    }

    /// <summary>
    /// A new action is appended on every call, even if one with the same id is already running;
    /// EndAction later removes all of them.
    /// </summary>
    public void PlayAction(int id, LJSkillAction.ActionTypeEnum type)
    {
        List<LJFighter> targetList = new List<LJFighter>();

        targetList.Add(fighter);

        LJSkillAction buffAction = new LJSkillAction(id, type, fighter, targetList);
        
        buffActionList.Add(buffAction);
    }

    /// <summary>
    /// Matches on actionTab.TabId. An action whose table lookup failed has a null actionTab and is
    /// never removed here. Iterating backwards keeps unvisited indexes valid across RemoveAt.
    /// </summary>
    public void EndAction(int id)
    {
        for (int i = buffActionList.Count - 1; i >= 0 ; i--)
        {
            if (buffActionList[i] != null && buffActionList[i].actionTab != null && buffActionList[i].actionTab.TabId == id)
            {
                RemoveBuffEffect(buffActionList[i].actionTab.TabId);
                buffActionList[i].OnEndAction();
                buffActionList.RemoveAt(i);
            }
        }
    }

    public void OnDestroy()
    {
        for (int i = buffActionList.Count - 1; i >= 0; i--)
        {
            if (buffActionList[i] != null)
                buffActionList[i].OnEndAction();
        }
        buffActionList.Clear();

        foreach (var item in buffEffects)
        {
            item.Unload(false);
        }

        buffEffects.Clear();

        buffEffectActionId.Clear();
    }

    /// <summary>
    /// Any effect already stored under this id is unloaded first, so at most one effect per id is
    /// kept.
    /// </summary>
    public void AddBuffEffect(int id, LJBattleEffect effect)
    {
        RemoveBuffEffect(id);

        buffEffects.Add(effect);

        buffEffectActionId.Add(id);
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift unvisited entries, and removes every match from
    /// both lists at the same index.
    /// </summary>
    private void RemoveBuffEffect(int id)
    {
        for (int i = buffEffectActionId.Count - 1; i >= 0; i--)
        {
            if (buffEffectActionId[i] == id)
            {
                buffEffects[i].Unload(false);

                buffEffects.RemoveAt(i);
                buffEffectActionId.RemoveAt(i);
            }
        }
    }

}
