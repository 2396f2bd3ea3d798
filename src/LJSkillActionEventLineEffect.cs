/*
 * Draws a two-point line effect. One end is a bind point on the first target, and the other is a
 * bind point on the target picked by TargetIndex. OnStartEvent reads "lifetime" and starts loading
 * the effect. OnEffectLoad sets the LineRenderer's two world-space positions, and when either bind
 * object is found it gives both transforms to an LJLineRenderBinder. Finally it places and orients
 * the effect at the end point and plays it. The effect is registered with the battle only for
 * Skill, SpecialDemageEvent and Editor actions.
 */
using UnityEngine;
using Cymevel.Mercenary2.Tool;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;


public class LJSkillActionEventLineEffect : LJSkillActionEventBase
{
    private LJBattleEffect effect;
    /// <summary>
    /// Used as the effect lifetime in Init, and overridden by the "lifetime" argument.
    /// </summary>
    private float lifeTime = 5.0f;
    public LJSkillActionEventLineEffect(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {
    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (null == parentAction.Targets || eventTab.TargetIndex >= parentAction.Targets.Count || parentAction.Targets[eventTab.TargetIndex] == null)
        {
            return;
        }
        if (eventTab.EventArguments.ContainsKey("lifetime"))
        {
            lifeTime = float.Parse(eventTab.EventArguments["lifetime"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        effect = new LJBattleEffect();
        effect.Load(eventTab.ResName, OnEffectLoad, true);
        //暂时只在技能类型里面使用
        if (parentAction.ActionType == LJSkillAction.ActionTypeEnum.Skill ||
            parentAction.ActionType == LJSkillAction.ActionTypeEnum.SpecialDemageEvent ||
            parentAction.ActionType == LJSkillAction.ActionTypeEnum.Editor)
        {
            LJSingleBattle.Instance.AddEffect(effect);
        }
    }

    private void OnEffectLoad()
    {
        if (effect == null)
        {
            return;
        }
        if (effect.entity == null || parentAction.Targets[eventTab.TargetIndex].entity == null)
        {
            effect.Unload();
            return;
        }
        effect.Init(lifeTime, parentAction.Attacker.LogicFighterDate, parentAction.Targets[eventTab.TargetIndex]);
        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;
        // When "bindname" or "targetbindname" is missing, an empty name is passed to
        // FindGameObject. What that returns depends on the entity.
        string StartBindName = string.Empty;
        string EndBindName = string.Empty;

        if (eventTab.EventArguments.ContainsKey("bindname"))
        {
            StartBindName = eventTab.EventArguments["bindname"].Arg1;
        }
        // The start point always comes from Targets[0], whatever TargetIndex is. With TargetIndex
        // 0, both ends are looked up on the same entity.
        GameObject bindgo = parentAction.Targets[0].entity.FindGameObject(StartBindName);
        Transform trans1 = null;
        Transform trans2 = null;
        // A bind object that is not found leaves its endpoint at the world origin and its
        // transform null.
        if (bindgo != null)
        {
            start = bindgo.transform.position;
            trans1 = bindgo.transform;
        }
        if (eventTab.EventArguments.ContainsKey("targetbindname"))
        {
            EndBindName = eventTab.EventArguments["targetbindname"].Arg1;
        }
        bindgo = parentAction.Targets[eventTab.TargetIndex].entity.FindGameObject(EndBindName);
        if (bindgo != null)
        {
            end = bindgo.transform.position;
            trans2 = bindgo.transform;
        }
        LineRenderer line = effect.entity.GameObj.GetComponent<LineRenderer>();
        if (line != null)
        {
            line.useWorldSpace = true;
            line.SetVertexCount(2);
            line.SetPosition(0, start);
            line.SetPosition(1, end);
            // The binder is added only when at least one transform was found, and a missing end is
            // given to it as null.
            if (trans1 != null || trans2 != null)
            {
                LJLineRenderBinder bind = effect.entity.GameObj.AddComponent<LJLineRenderBinder>();
                bind.StartPoint = trans1;
                bind.EndPoint = trans2;
            }
        }

        // bindgo now holds the end bind object, because it was reassigned by the second lookup.
        // The effect is therefore positioned and turned to match the end point, not the start.
        if (bindgo != null)
        {
            Vector3 pos = bindgo.transform.position;
            effect.entity.SetPosition(pos.x, pos.y, pos.z);
            pos = bindgo.transform.forward;
            effect.entity.SetForward(pos.x, pos.y, pos.z);
        }


        effect.entity.Play();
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
