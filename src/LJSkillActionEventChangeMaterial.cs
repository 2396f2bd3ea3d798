/*
 * Temporarily changes the material of the target picked by TargetIndex. The change is a shader
 * swap, a float or color property, or a loaded texture, and it is undone later. OnStartEvent
 * applies only the first matching argument, checked in the order shader, float, color, texture,
 * and keeps the id that the target returns. OnUpdateEvent measures the target's action time from
 * eventStartTime. It reverts the change once "time" has passed, and for float changes it ramps the
 * property in, holds it and ramps it out. RechangeShader passes the stored id to ReChangeMaterial
 * and unloads any loaded texture, and it runs both on timeout and at event end.
 */
using UnityEngine;
using LogicBattleTool;
using LogicBattleTool.Math;
using Cymevel.Mercenary2.Entity.DemageTexture;
using Cymevel.Mercenary2.Tool;

public class LJSkillActionEventChangeMaterial : LJSkillActionEventBase
{
    private LJEntityDemageTexture tex;
    /// <summary>
    /// An id of -1 means nothing has been applied that needs reverting. The float.MaxValue fields
    /// mark arguments that were not supplied.
    /// </summary>
    private int id = -1;
    private float changeTime = float.MaxValue;
    private float argValue = float.MaxValue;
    private float chTime = float.MaxValue;
    private float lastTime = float.MaxValue;
    private float revertTime = float.MaxValue;

    public LJSkillActionEventChangeMaterial(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (eventTab.TargetIndex >= parentAction.Targets.Count || parentAction.Targets[eventTab.TargetIndex] == null)
        {
            return;
        }
        if (eventTab.EventArguments.ContainsKey("time"))
        {
            changeTime = float.Parse(eventTab.EventArguments["time"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }

        if (eventTab.EventArguments.ContainsKey("shader"))
        {
            id = parentAction.Targets[eventTab.TargetIndex].ChangeShader(eventTab.EventArguments["shader"].Arg1);
        }
        else if (eventTab.EventArguments.ContainsKey("float"))
        {
            // Arg2 holds the target value, optionally followed by ramp-in, hold and ramp-out
            // durations separated by '|', for example "1|0.2|0.5|0.3". With fewer than four
            // fields, only the constant value is set and no ramp runs in OnUpdateEvent.
            string str = eventTab.EventArguments["float"].Arg2;
            string[] rst = str.Split(new char[] { '|' });
            argValue = float.Parse(rst[0], System.Globalization.CultureInfo.InvariantCulture);

            if (rst.Length >= 4)
            {
                chTime = float.Parse(rst[1], System.Globalization.CultureInfo.InvariantCulture);
                lastTime = float.Parse(rst[2], System.Globalization.CultureInfo.InvariantCulture);
                revertTime = float.Parse(rst[3], System.Globalization.CultureInfo.InvariantCulture);
            }
            id = parentAction.Targets[eventTab.TargetIndex].SetFloat(eventTab.EventArguments["float"].Arg1, argValue);
        }
        else if (eventTab.EventArguments.ContainsKey("color"))
        {
            id = parentAction.Targets[eventTab.TargetIndex].SetColor(eventTab.EventArguments["color"].Arg1, Cymevel.Mercenary2.Data.LJSkillActionEventArgumentTab.StringToColor(eventTab.EventArguments["color"].Arg2));
        }
        else if (eventTab.EventArguments.ContainsKey("texture"))
        {
            // The texture is loaded by parsing ResName as an integer id, and it is applied in the
            // load callback. The id field is set only when that callback runs, so a revert before
            // then finds no id to hand back.
            this.tex = new LJEntityDemageTexture();
            tex.Load(int.Parse(eventTab.ResName), () =>
            {
                this.id = this.parentAction.Targets[this.eventTab.TargetIndex].SetTexture(eventTab.EventArguments["texture"].Arg1, tex.texture);
            }
            , false);
        }

    }

    public override void OnUpdateEvent()
    { 
        base.OnUpdateEvent();
        if (eventTab.TargetIndex >= parentAction.Targets.Count || parentAction.Targets[eventTab.TargetIndex] == null)
        {
            return;
        }
        // Past changeTime seconds after eventStartTime, the change is reverted. RechangeShader
        // resets id to -1 and clears tex, so the calls on later frames have nothing left to undo.
        if (parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.ActionTime > (FightNumber)(changeTime + eventStartTime))
        {
            RechangeShader();
        }
        else
        {
            //如果是FLOAT
            if (chTime != float.MaxValue && lastTime != float.MaxValue &&
                revertTime != float.MaxValue && eventTab.EventArguments.ContainsKey("float"))
            {
                // Worked example with argValue 1, chTime 0.2, lastTime 0.5 and revertTime 0.3. At
                // ttime 0.1 the value is 0.5, between 0.2 and 0.7 it is 1, and at 0.85 it is
                // 1*(1-(0.85-0.7)/0.3) = 0.5. After 1.0 nothing is refreshed, so the last value
                // set stays in place.
                float ttime = (float)(parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.ActionTime - (FightNumber)eventStartTime);
                if (ttime <= chTime)
                {
                    parentAction.Targets[eventTab.TargetIndex].RefreshMaterial(eventTab.EventArguments["float"].Arg1, argValue * ttime / chTime);
                }
                else if (ttime <= lastTime + chTime)
                {
                    parentAction.Targets[eventTab.TargetIndex].RefreshMaterial(eventTab.EventArguments["float"].Arg1, argValue);
                }
                else if (ttime <= lastTime + chTime + revertTime)
                {
                    parentAction.Targets[eventTab.TargetIndex].RefreshMaterial(eventTab.EventArguments["float"].Arg1, argValue * (1 - (ttime - lastTime - chTime) / revertTime));
                }
            }
        }
    }
    public override void OnEndEvent()
    {
        base.OnEndEvent();
        RechangeShader();
    }

    /// <summary>
    /// Calling this more than once has no further effect, because id drops to -1 and tex is
    /// cleared. A tex whose texture never loaded is kept rather than unloaded.
    /// </summary>
    private void RechangeShader()
    {
        if (id > -1)
        {
            parentAction.Targets[eventTab.TargetIndex].ReChangeMaterial(id);
            id = -1;
        }
        if (tex != null && tex.texture != null)
        {
            tex.Unload();
            tex = null;
        }
    }
}
