/*
 * Shows a sword-swing trail on the attacker. OnStartEvent reads "offset", "length", "lefttime" and
 * "endtime", starts loading the effect and registers it with the battle right away. OnEffectLoad
 * needs an LJSwingEffect component on the loaded object. It parents that object to the attacker's
 * GameObject with zero local position and identity rotation, and copies the settings across. If
 * "bindname" is given, it sets pointOrg to that bone, and it finishes by calling EffectOn.
 */
using System.Linq;
using UnityEngine;
using Cymevel.Mercenary2.Tool;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;


public class LJSkillActionEventSwordShadow : LJSkillActionEventBase
{
    private LJSwingEffect swingEffectObject;
    private LJBattleEffect effect;

    private float offset = 0.0f;
    /// <summary>
    /// Passed to Init as the effect's lifetime, and left at float.MaxValue when "endtime" is
    /// missing.
    /// </summary>
    private float endTime = float.MaxValue;
    private float length = 0.7f;
    /// <summary>
    /// The "lefttime" argument ends up in the component's lightLifeTime.
    /// </summary>
    private float leftTime = 0.3f;
    public LJSkillActionEventSwordShadow(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (eventTab.EventArguments.ContainsKey("offset"))
        {
            offset = float.Parse(eventTab.EventArguments["offset"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("length"))
        {
            length = float.Parse(eventTab.EventArguments["length"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("lefttime"))
        {
            leftTime = float.Parse(eventTab.EventArguments["lefttime"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("endtime"))
        {
            endTime = float.Parse(eventTab.EventArguments["endtime"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        effect = new LJBattleEffect();
        effect.Load(eventTab.ResName, OnEffectLoad, true);
        LJSingleBattle.Instance.AddEffect(effect);
    }

    private void OnEffectLoad()
    {
        if (effect == null)
            return;
        var targets = parentAction.Targets;
        // ElementAtOrDefault returns null for an out-of-range TargetIndex instead of throwing, and
        // that null is caught by the check below.
        var target = targets == null ? null : targets.ElementAtOrDefault(eventTab.TargetIndex);
        if (effect.entity == null || target == null || target.entity == null)
        {
            effect.Unload();
            return;
        }
        // Unlike the other effect events, Init receives the attacker as the target, and the
        // indexed target is only checked for existence.
        effect.Init(endTime, parentAction.Attacker.LogicFighterDate, parentAction.Attacker);
        GameObject go = effect.entity.GameObj;

        swingEffectObject = go.GetComponent<LJSwingEffect>();

        // Without a swing component or an attacker object, the method returns. The effect stays
        // loaded and registered, but it is not configured and EffectOn is not called.
        if (swingEffectObject == null || parentAction.Attacker.entity==null || parentAction.Attacker.entity.GameObj == null)
            return;
        // The component is disabled and IsUpdate is cleared before it is reparented and
        // configured. EffectOn is called only once every setting is in place.
        swingEffectObject.enabled = false;
        swingEffectObject.IsUpdate = false;
        swingEffectObject.transform.parent = parentAction.Attacker.entity.GameObj.transform;
        swingEffectObject.transform.localPosition = Vector3.zero;
        swingEffectObject.transform.localRotation = Quaternion.identity;
        swingEffectObject.length = length;
        swingEffectObject.offset = offset;
        swingEffectObject.lightLifeTime = leftTime;
        if (eventTab.EventArguments.ContainsKey("bindname"))
        {
            GameObject bindgo = parentAction.Attacker.entity.FindGameObject(eventTab.EventArguments["bindname"].Arg1);
            if (bindgo != null)
            {
                swingEffectObject.pointOrg = bindgo.transform;
            }
        }
        swingEffectObject.EffectOn();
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
