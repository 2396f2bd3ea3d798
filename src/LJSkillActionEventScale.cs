/*
 * Plays a scale animation on the indexed target using the "time", "big", "small" and "target"
 * arguments, and ends it when the event ends. Whether the animation starts depends on the target's
 * side, the battle type and a "supportmonster" argument.
 */
using UnityEngine;
using LogicBattleTool;


public class LJSkillActionEventScale : LJSkillActionEventBase
{
    /// <summary>
    /// These defaults are passed to StartScale when the matching argument is missing: 2 for "time",
    /// 1.0 for "big", 0.5 for "small" and 1.25 for "target".
    /// </summary>
    private float durition = 2f;
    private float big = 1.0f;
    private float small = 0.5f;
    private float target = 1.25f;
    public LJSkillActionEventScale(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (eventTab.TargetIndex >= (parentAction.Targets.Count) || parentAction.Targets[eventTab.TargetIndex] == null)
        {
            return;
        }
        // Scaling goes ahead if any of these holds: the "supportmonster" key is present, the
        // target IsBornLeft, or the battle type is PVP or AllianceWorld. Otherwise the method
        // returns before parsing anything.
        if (!eventTab.EventArguments.ContainsKey("supportmonster") && !parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.IsBornLeft && parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.BattleInstance.BattleType != BattleType.PVP && parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.BattleInstance.BattleType != BattleType.AllianceWorld)
        {
            return;
        }
        if (eventTab.EventArguments.ContainsKey("time"))
        {
            durition = float.Parse(eventTab.EventArguments["time"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("big"))
        {
            big = float.Parse(eventTab.EventArguments["big"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("small"))
        {
            small = float.Parse(eventTab.EventArguments["small"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("target"))
        {
            target = float.Parse(eventTab.EventArguments["target"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        parentAction.Targets[eventTab.TargetIndex].StartScale(target, big, small, durition);
    }

    public override void OnUpdateEvent()
    {
        base.OnUpdateEvent();
    }
    public override void OnEndEvent()
    {
        base.OnEndEvent();
        // EndScale runs for any valid target, even when OnStartEvent returned without calling
        // StartScale.
        if (eventTab.TargetIndex < parentAction.Targets.Count && parentAction.Targets[eventTab.TargetIndex] != null)
        {
            parentAction.Targets[eventTab.TargetIndex].EndScale();
        }
    }
}
