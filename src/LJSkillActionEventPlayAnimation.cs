/*
 * Plays the clip named by ResName on the indexed target in the Skill animation layer. The clip
 * loops when a "loop" argument is present and plays once otherwise. An optional "stoptime" stops
 * the clip once the attacker's action time passes that offset from the event start. Buff actions
 * also stop the clip at event end.
 */
using UnityEngine;
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.Tool;
using LogicBattleTool;
using LogicBattleTool.Math;

public class LJSkillActionEventPlayAnimation : LJSkillActionEventBase
{
    private bool isStop = false;
    /// <summary>
    /// This is an absolute time on the attacker's action clock. For example, an ActionTime of 3
    /// with a stoptime of 0.5 gives 3.5. Without the argument it stays float.MaxValue.
    /// </summary>
    private float stopTime = float.MaxValue;
    public LJSkillActionEventPlayAnimation(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {
    }

    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (eventTab.EventArguments.ContainsKey("stoptime"))
        {
            stopTime = (float)(parentAction.Attacker.LogicFighterDate.ActionTime + (FightNumber)float.Parse(eventTab.EventArguments["stoptime"].Arg2, System.Globalization.CultureInfo.InvariantCulture));
        }
        if (parentAction.Targets != null && eventTab.TargetIndex < parentAction.Targets.Count && parentAction.Targets[eventTab.TargetIndex] != null)
        {
            parentAction.Targets[eventTab.TargetIndex].PlayAnimation(eventTab.ResName,
              eventTab.EventArguments.ContainsKey("loop") ? (byte)LJAnimationHelper.WrapMode.Loop : (byte)LJAnimationHelper.WrapMode.Once,
              1.0f / parentAction.Targets[eventTab.TargetIndex].ActionSpeed, FighterAnimationLayer.Skill);
        }

    }
    public override void OnUpdateEvent()
    {
        base.OnUpdateEvent();
        // isStop makes the stop happen only once. The time checked is the attacker's, even though
        // the clip plays on the target.
        if (!isStop && parentAction.Attacker.LogicFighterDate.ActionTime > (FightNumber)stopTime)
        {
            isStop = true;
            if (eventTab.TargetIndex < parentAction.Targets.Count && parentAction.Targets[eventTab.TargetIndex] != null)
            {
                parentAction.Targets[eventTab.TargetIndex].StopAnimation(eventTab.ResName);
            }
        }
    }
    public override void OnEndEvent()
    {
        base.OnEndEvent();
        // Only Buff actions stop the clip here. For other action types it keeps playing unless
        // stoptime already stopped it.
        if (eventTab.TargetIndex < parentAction.Targets.Count && parentAction.Targets[eventTab.TargetIndex] != null && parentAction.ActionType == LJSkillAction.ActionTypeEnum.Buff)
        {
            parentAction.Targets[eventTab.TargetIndex].StopAnimation(eventTab.ResName);
        }
    }
}
