/*
 * Shows a visual effect on the target picked by TargetIndex. OnStartEvent skips missing targets,
 * and for Buff actions also skips dead ones. It reads "lifetime", starts the load, and registers
 * the effect with the battle for skill-like actions or with the attacker's buff player for buffs.
 * OnEffectLoad either attaches the effect to a bone or copies a bind object's position and
 * forward. The "lookatcamera" option instead keeps the effect at the center of the main camera's
 * view, and OnUpdateEvent keeps it there. OnEndEvent only hides the effect.
 */
using UnityEngine;
using Cymevel.Mercenary2.Tool;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;
using LogicBattleTool;

public class LJSkillActionEventPlayEffect : LJSkillActionEventBase
{
    private LJBattleEffect effect;
    private float lifeTime = 5.0f;
    /// <summary>
    /// Set only by the lookatcamera branch. When true, OnUpdateEvent recenters and turns the effect
    /// every frame.
    /// </summary>
    private bool mbNeedFaceCamera = false;
    public LJSkillActionEventPlayEffect(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (null == parentAction.Targets || eventTab.TargetIndex >= parentAction.Targets.Count || parentAction.Targets[eventTab.TargetIndex] == null)
        {
            return;
        }
        //死亡状态不播放BUFF特效，而skill的特效需要播放
        if (parentAction.ActionType == LJSkillAction.ActionTypeEnum.Buff)
        {
            if (parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.IsDead)
            {
                return;
            }
        }

        if (eventTab.EventArguments.ContainsKey("lifetime"))
        {
            lifeTime = float.Parse(eventTab.EventArguments["lifetime"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        effect = new LJBattleEffect();
        effect.Load(eventTab.ResName, OnEffectLoad, true);
        // For action types other than these and Buff, the effect is loaded and played but not
        // registered anywhere.
        if (parentAction.ActionType == LJSkillAction.ActionTypeEnum.Skill ||
            parentAction.ActionType == LJSkillAction.ActionTypeEnum.SpecialDemageEvent ||
            parentAction.ActionType == LJSkillAction.ActionTypeEnum.Editor)
        {
            LJSingleBattle.Instance.AddEffect(effect);
        }
        else if (parentAction.ActionType == LJSkillAction.ActionTypeEnum.Buff)
        {
            // The buff effect is filed under the TabId of this action's table row.
            parentAction.Attacker.BuffActionPlayer.AddBuffEffect(parentAction.actionTab.TabId, effect);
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
        // The effect stays inactive during setup and is activated after placement.
        effect.entity.SetActive(false);
        effect.Init(lifeTime, parentAction.Attacker.LogicFighterDate, parentAction.Targets[eventTab.TargetIndex]);
        if (eventTab.EventArguments.ContainsKey("bindname"))
        {
            // "movewithbone" attaches the effect as a child of the named bone. Otherwise the bind
            // object's position and forward are copied once and not followed afterwards.
            if (eventTab.EventArguments.ContainsKey("movewithbone"))
            {
                parentAction.Targets[eventTab.TargetIndex].entity.AttachChild(eventTab.EventArguments["bindname"].Arg1, effect.entity);
            }
            else
            {
                GameObject bindgo = parentAction.Targets[eventTab.TargetIndex].entity.FindGameObject(eventTab.EventArguments["bindname"].Arg1);
                if (bindgo != null)
                {
                    Vector3 pos = bindgo.transform.position;
                    effect.entity.SetPosition(pos.x, pos.y, pos.z);
                    pos = bindgo.transform.forward;
                    effect.entity.SetForward(pos.x, pos.y, pos.z);
                }
            }
        }
        else
        {
            if (eventTab.EventArguments.ContainsKey("movewithbone"))
            {
                parentAction.Targets[eventTab.TargetIndex].entity.AttachChild(string.Empty, effect.entity);
            }
            else
            {
                GameObject bindgo = parentAction.Targets[eventTab.TargetIndex].entity.FindGameObject(string.Empty);
                if (bindgo != null)
                {
                    Vector3 pos = bindgo.transform.position;
                    effect.entity.SetPosition(pos.x, pos.y, pos.z);
                    // "lookatcamera" is only read when there is no "bindname" and no
                    // "movewithbone".
                    if (eventTab.EventArguments.ContainsKey("lookatcamera"))
                    {
                        if (Camera.main != null)
                        {
                            // The effect's forward is set to the reverse of the camera's forward,
                            // so it faces the camera. Viewport point (0.5, 0.5, 1) is the screen
                            // center one unit in front of the camera. Parenting the effect to the
                            // camera makes it follow camera moves.
                            pos = -Camera.main.transform.forward;
                            effect.entity.SetForward(pos.x, pos.y, pos.z);

                            Vector3 effpos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1));
                            effect.entity.Trans.position = effpos;

                            mbNeedFaceCamera = true;
                            effect.entity.Trans.parent = Camera.main.transform;
                        }
                    }
                    else
                    {
                        pos = bindgo.transform.forward;
                        effect.entity.SetForward(pos.x, pos.y, pos.z);
                    }
                }
            }
        }
        // The effect is shown and played on every path that reaches here, even when no bind object
        // was found. In that case it keeps whatever position it loaded with.
        if (effect != null && effect.entity != null)
        {
            effect.entity.SetActive(true);
            effect.entity.Play();
        }
    }

    public override void OnUpdateEvent()
    {
        // Because of this per-frame update, the effect stays centered and facing the camera if the
        // camera's projection or orientation changes.
        if (mbNeedFaceCamera && Camera.main != null)
        {
            Vector3 pos = -Camera.main.transform.forward;
            effect.entity.SetForward(pos.x, pos.y, pos.z);
            Vector3 effpos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1));
            effect.entity.Trans.position = effpos;
        }
        base.OnUpdateEvent();
    }
    public override void OnEndEvent()
    {
        // At event end the effect is only deactivated, and this class does not unload it.
        if (effect != null && effect.entity != null)
        {
            effect.entity.SetActive(false);
        }
        base.OnEndEvent();
    }

}
