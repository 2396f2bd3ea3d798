/*
 * Launches a projectile effect from a bind point on the attacker toward a bind point on the target
 * picked by TargetIndex. OnStartEvent resolves both points and works out the flight time from
 * distance and speed. It also reads the stay time, round, asp, hit effect names and hit sound,
 * then starts loading an LJBattleFireballEffect. OnEffectLoad can bind a line renderer and reads
 * an optional hit shake vector. It then puts the effect at the start point and passes everything
 * to Init, swapping origin and destination when "inversefly" is set. The update and end hooks only
 * defer to the base class.
 */
using UnityEngine;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Tool;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;
using LogicBattleTool;
using LogicBattleTool.Math;

public class LJSkillActionEventPlayFireBallEffect : LJSkillActionEventBase
{
    private LJBattleFireballEffect effect;
    /// <summary>
    /// stayTime and round stay 0 when their arguments are missing.
    /// </summary>
    private float stayTime;
    private float round;
    /// <summary>
    /// The launch position is captured when the event starts and is not read again when loading
    /// finishes.
    /// </summary>
    private Vector3 pos;
    private Transform start;
    private GameObject go;
    private bool paracurve;
    private float flyTime = 1;
    private float asp = 1.0f;
    private string hit = string.Empty;
    private string hitChest = string.Empty;
    private string hitsound = string.Empty;
    public LJSkillActionEventPlayFireBallEffect(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (null == parentAction.Targets || eventTab.TargetIndex >= parentAction.Targets.Count || parentAction.Targets[eventTab.TargetIndex] == null)
        {
            return;
        }
        if (eventTab.EventArguments.ContainsKey("bindname"))
        {
            start = parentAction.Attacker.entity.FindGameObject(eventTab.EventArguments["bindname"].Arg1).transform;
            pos = start.position;
        }
        else
        {
            start = parentAction.Attacker.entity.FindGameObject(string.Empty).transform;
            pos = start.position;
        }

        if (eventTab.EventArguments.ContainsKey("targetbindname"))
        {
            go = parentAction.Targets[eventTab.TargetIndex].entity.FindGameObject(eventTab.EventArguments["targetbindname"].Arg1);
        }
        else
        {
            go = parentAction.Targets[eventTab.TargetIndex].entity.FindGameObject(string.Empty);
        }
        // Without a target bind object, no effect is loaded at all.
        if (null == go)
        {
            return;
        }

        paracurve = eventTab.EventArguments.ContainsKey("paracurve");
        float speed = 1.0f;
        if (eventTab.EventArguments.ContainsKey("speed"))
        {
            // The sign of speed is dropped, and a speed under 0.01 falls back to 1. For example,
            // "-4" gives 4 and "0.005" gives 1. The fallback keeps the flight-time division away
            // from near-zero speeds.
            speed = LJMathf.Abs(float.Parse(eventTab.EventArguments["speed"].Arg2, System.Globalization.CultureInfo.InvariantCulture));
            if (speed < 0.01f)
            {
                speed = 1.0f;
            }
        }
        //暂时战术和竞技的战斗计算是分开的
        if (LJBattle.Instance != null)
        {
            flyTime = (float)((parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.Position - parentAction.Attacker.LogicFighterDate.Position).Length() / (FightNumber)speed);
        }
        else
        {
            flyTime = (go.transform.position - pos).magnitude / speed;
        }


        if (eventTab.EventArguments.ContainsKey("asp"))
        {
            asp = float.Parse(eventTab.EventArguments["asp"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("staytime"))
        {
            stayTime = float.Parse(eventTab.EventArguments["staytime"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("round"))
        {
            round = float.Parse(eventTab.EventArguments["round"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("hiteffect"))
        {
            hit = eventTab.EventArguments["hiteffect"].Arg1;
        }
        if (eventTab.EventArguments.ContainsKey("hiteffectchest"))
        {
            hitChest = eventTab.EventArguments["hiteffectchest"].Arg1;
        }
        if (eventTab.EventArguments.ContainsKey("hitsound"))
        {
            hitsound = eventTab.EventArguments["hitsound"].Arg1;
        }
        effect = new LJBattleFireballEffect();
        effect.Load(eventTab.ResName, OnEffectLoad, true);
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
        effect.entity.SetActive(false);
        // The line is bound from the attacker's start transform to the projectile's own transform.
        if (eventTab.EventArguments.ContainsKey("bindlinerender"))
        {
            LJLineRenderBinder bind = effect.entity.GameObj.AddComponent<LJLineRenderBinder>();
            bind.StartPoint = start;
            bind.EndPoint = effect.entity.GameObj.transform;
        }
        float x = 0;
        float y = 0;
        float z = 0;
        if (eventTab.EventArguments.ContainsKey("hitshake"))
        {
            string str = eventTab.EventArguments["hitshake"].Arg1;
            // Arg1 needs at least three numbers separated by ',' or '|'. For example,
            // "0.1,0.2|0.3" gives x 0.1, y 0.2 and z 0.3. Fewer fields make the indexing throw
            // IndexOutOfRangeException.
            string[] rst = str.Split(new char[] { ',', '|' });
            x = float.Parse(rst[0], System.Globalization.CultureInfo.InvariantCulture);
            y = float.Parse(rst[1], System.Globalization.CultureInfo.InvariantCulture);
            z = float.Parse(rst[2], System.Globalization.CultureInfo.InvariantCulture);
        }

        effect.entity.SetPosition(pos.x, pos.y, pos.z);
        // With "inversefly", the target bind object's current position becomes the origin, and the
        // attacker's start object and the attacker become the destination.
        if (eventTab.EventArguments.ContainsKey("inversefly"))
        {
            effect.Init(flyTime, stayTime, parentAction.Attacker, go.transform.position, start.gameObject, parentAction.Attacker, paracurve, asp, round, hit, hitChest, hitsound, x, y, z);
        }
        else
        {

            effect.Init(flyTime, stayTime, parentAction.Attacker, pos, go, parentAction.Targets[eventTab.TargetIndex], paracurve, asp, round, hit, hitChest, hitsound, x, y, z);
        }

        if (effect != null && effect.entity != null)
        {
            effect.entity.SetActive(true);
            effect.entity.Play();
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
