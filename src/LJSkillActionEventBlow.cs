/*
 * Sends the target picked by the event's TargetIndex into a blow by calling StartBlow with a
 * duration and a height. All the work happens in OnStartEvent, and the update and end hooks only
 * defer to the base class.
 */
using UnityEngine;
using Cymevel.Mercenary2.Tool;

public class LJSkillActionEventBlow : LJSkillActionEventBase
{
    /// <summary>
    /// These defaults apply when the event row has no "time" or "height" argument. Argument values
    /// come from Arg2 and are parsed with the invariant culture, so "1.5" reads the same on any
    /// locale.
    /// </summary>
    private float time = 2f;
    private float height = 2f;
    public LJSkillActionEventBlow(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (eventTab.EventArguments.ContainsKey("time"))
        {
            time = float.Parse(eventTab.EventArguments["time"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("height"))
        {
            height = float.Parse(eventTab.EventArguments["height"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        // When TargetIndex is past the end of Targets or that slot is null, the event quietly does
        // nothing.
        if (eventTab.TargetIndex < parentAction.Targets.Count && parentAction.Targets[eventTab.TargetIndex] != null)
        {
            parentAction.Targets[eventTab.TargetIndex].StartBlow(time, height);
        }
    }

    public override void OnUpdateEvent()
    {
        base.OnUpdateEvent();
    }
    public override void OnEndEvent()
    {
        base.OnEndEvent();
    }
}
