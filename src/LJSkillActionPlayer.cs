/*
 * Plays skill actions for one fighter, one at a time. PlayAction stores an LJSkillAction in
 * curAction, and OnUpdate ticks it each frame, ending and clearing it once its OnUpdate returns
 * false; EndAction or OnDestroy end it early. The player also spawns the map effect and AoE hit
 * effects named in the action table as LJBattleEffect objects registered with LJSingleBattle.
 * Static editor helpers instantiate effect prefabs by asset path and destroy them after a timeout,
 * using two index-aligned lists that InitEffectEditor must create first.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;
using UnityEngine;
public class LJSkillActionPlayer
{
    private LJSkillAction curAction;
    private LJFighter fighter;
    public LJSkillActionPlayer(LJFighter f)
    {
        fighter = f;
    }

    /// <summary>
    /// Set by the first map effect of an action whose table forbids replaying it, so later calls
    /// for that action are skipped. Each PlayAction clears it.
    /// </summary>
    private bool IsPlayMapEffect = false;
    /// <summary>
    /// Static, so it is shared by all players; any PlayAction clears it, which lets the editor map
    /// effect play again.
    /// </summary>
    static bool IsPlayMapEffectEditor = false;
    LJBattleEffect mapEffect;
    LJBattleEffect hitEffect;
    LJBattleEffect hitChestEffect;

    public void OnUpdate()
    {
        if (curAction != null)
        {
            if (!curAction.OnUpdate())
            {
                curAction.OnEndAction();
                curAction = null;
            }
        }
    }

    ///检查当前动作是否在执行中

    public bool IsPlaying()
    {
        return curAction != null && curAction.IsPlaying();
    }

    public void PlayAction(int id, List<LogicFighter> targets)
    {
        IsPlayMapEffect = false;
        IsPlayMapEffectEditor = false;

        List<LJFighter> fighters = new List<LJFighter>();
        fighters.Add(fighter);
        // The caster goes first, then one fighter per logic target in order; two targets give a
        // list of three.
        for (int i = 0; i < targets.Count; i++)
        {
            fighters.Add(LJSingleBattle.Instance.GetFighter(targets[i]));
        }
        LJSkillAction action = new LJSkillAction(id, LJSkillAction.ActionTypeEnum.Skill, fighter, fighters);
        // The new action replaces the running one only when its table entry was found; otherwise
        // the current action keeps playing.
        if (action.actionTab != null)
        {
            EndAction();
            curAction = action;
        }
    }
    /// action可以从外部创建,则targets也从外部传入
    public void PlayAction(LJDtSkillActionTab action,
        List<LJFighter> targets, bool isbuff)
    {
        // Unlike the id overload, this one does nothing while an action is already running.
        if (curAction != null || action == null)
        {
            return;
        }

        IsPlayMapEffect = false;
        IsPlayMapEffectEditor = false;

        curAction = new LJSkillAction(action, fighter, targets, isbuff);
    }

    public void PlayActionMapEffect(LogicBattleTool.Math.Vector2 pos, LogicBattleTool.Math.Vector2 forward, LogicSkill skill)
    {
        LJDtSkillActionTab action = LJBattle.Instance.GetSkillAction(skill.ActionId);
        if (action == null)
        {
            return;
        }
        // The once-only flag is set before the empty-effect check, so an action with no map effect
        // still uses up its single play.
        if (action.IsReplayMapEffect == false)
        {
            if (IsPlayMapEffect)
            {
                return;
            }
            IsPlayMapEffect = true;
        }
        if (action.MapEffect == string.Empty)
        {
            return;
        }
        mapEffect = new LJBattleEffect();
        if (mapEffect.Load(action.MapEffect, null, true))
        {
			mapEffect.Init(fighter.LogicFighterDate.ActionTime, fighter.LogicFighterDate, null);

	        mapEffect.entity.Play();
			LJSingleBattle.Instance.AddEffect(mapEffect);

            // pos and forward are 2D logic coordinates; the battle converts them to a world
            // position and a world direction.
            Vector3 p = LJSingleBattle.Instance.GetPosition((float)pos.x, (float)pos.y);
	        mapEffect.entity.SetPosition((float)p.x, (float)p.y, (float)p.z);
            Vector3 f = LJSingleBattle.Instance.GetVector((float)forward.x, (float)forward.y);
	        mapEffect.entity.SetForward((float)f.x, (float)f.y, (float)f.z);
        }
    }


    /// <summary>
    /// Spawns up to two hit effects on this player's own fighter, the one being hit, with attacker
    /// as the source. An empty effect name skips that effect, and each effect that loads is
    /// attached directly under the fighter's entity.
    /// </summary>
    public void playActionAoeHit(LogicSkill skill, LogicFighter attacker)
    {
        LJDtSkillActionTab action = LJBattle.Instance.GetSkillAction(skill.ActionId);
        if (action == null)
        {
            return;
        }
        //创建aoe被击特效

        if (action.AoeHitEffect != string.Empty)
        {
            hitEffect = new LJBattleEffect();
            if (hitEffect.Load(action.AoeHitEffect, null, true))
            {
                LJSingleBattle.Instance.AddEffect(hitEffect);
                hitEffect.Init(fighter.LogicFighterDate.ActionTime, attacker, fighter);
                hitEffect.entity.Play();
                fighter.entity.AttachChild("", hitEffect.entity);//直接子节点
            }
        }

        if (action.AoeHitEffectChest != string.Empty)
        {
            hitChestEffect = new LJBattleEffect();
            if (hitChestEffect.Load(action.AoeHitEffectChest, null, true))
            {
                LJSingleBattle.Instance.AddEffect(hitChestEffect);
                hitChestEffect.Init(fighter.LogicFighterDate.ActionTime, attacker, fighter);
                hitChestEffect.entity.Play();
                fighter.entity.AttachChild("", hitChestEffect.entity);
            }
        }

    }

    public void EndAction()
    {
        if (curAction != null)
        {
            curAction.OnEndAction();
            curAction = null;
        }
    }

    /// <summary>
    /// Returns 0 when no action is playing.
    /// </summary>
    public float GetCurActionTime()
    {
        if (curAction != null)
        {
            return curAction.GetActionTime();
        }
        return 0;
    }

    public static void PlayActionMapEffectEditor(Transform pos, string effect)
    {
        if (IsPlayMapEffectEditor)
        {
            return;
        }
        // Set before loading, so even a missing prefab blocks further editor map effects until the
        // next PlayAction.
        IsPlayMapEffectEditor = true;
        GameObject res;
        res = (Resources.LoadAssetAtPath(effect, typeof(GameObject)) as GameObject);
        if (res == null)
        {
            return;
        }
        GameObject obj = UnityEngine.Object.Instantiate(res) as GameObject;
        obj.transform.parent = pos;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        effectList.Add(obj);
        // UpdateEffectEditor destroys editor map effects about 10 seconds after they spawn; the
        // hit effects below use 5.
        timeList.Add(Time.time + 10);
    }

    public static void playActionAoeHitEditor(LJFighter fighter, string effect, string effectchest)
    {
        GameObject res;
        res = (Resources.LoadAssetAtPath(effect, typeof(GameObject)) as GameObject);
        if (res != null)
        {
            GameObject obj = UnityEngine.Object.Instantiate(res) as GameObject;
            // The main hit effect goes under the node found by the empty name, and the chest
            // effect goes under the chest node.
            Transform pos = fighter.entity.FindGameObject("").transform;
            obj.transform.parent = pos;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            effectList.Add(obj);
            timeList.Add(Time.time + 5);
        }
        res = (Resources.LoadAssetAtPath(effectchest, typeof(GameObject)) as GameObject);
        if (res != null)
        {
            GameObject obj = UnityEngine.Object.Instantiate(res) as GameObject;
            Transform pos = fighter.entity.FindGameObject("chest").transform;
            obj.transform.parent = pos;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            effectList.Add(obj);
            timeList.Add(Time.time + 5);
        }
    }

    static List<GameObject> effectList;
    static List<float> timeList;
    /// <summary>
    /// Must run before any editor spawn, since the spawn helpers and UpdateEffectEditor use these
    /// lists.
    /// </summary>
    public static void InitEffectEditor()
    {
        effectList = new List<GameObject>();
        timeList = new List<float>();
    }

    public static void UpdateEffectEditor()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited. Both lists drop the
        // same index to stay aligned. At time 12, entries due at 10 and 15 leave only the second.
        for (int i = timeList.Count - 1; i >= 0; i--)
        {
            if (Time.time > timeList[i])
            {
                UnityEngine.Object.Destroy(effectList[i]);
                effectList[i] = null;
                effectList.RemoveAt(i);
                timeList.RemoveAt(i);
            }
        }
    }

    public void OnDestroy()
    {
        if (curAction != null)
        {
            curAction.OnEndAction();
            curAction = null;
        }
    }

}
