/*
 * Plays one configured skill action. A constructor takes or looks up an LJDtSkillActionTab, stores
 * the attacker and a copy of the targets, and InitAction turns each table event into an event
 * object. OnUpdate, called per frame, starts each event once its delay has passed and then updates
 * it every call. Elapsed time is measured on a clock chosen by ActionType: fighter ActionTime for
 * Skill, battle TrueTime for Buff and SpecialDemageEvent, and Unity Time.time for Editor.
 * OnEndAction ends every event, and IsPlaying and GetActionTime report progress.
 */
using LogicBattleTool;
using LogicBattleTool.Math;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Battle;

using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 技能动做
/// 用于控制一个技能释放的配置
/// </summary>
public class LJSkillAction  
{
    /// <summary>
    /// The value decides which clock startTime is taken from and which OnUpdate branch runs.
    /// </summary>
    public enum ActionTypeEnum
    {
        Skill = 1,  
        Buff = 2,  
        SpecialDemageEvent = 3,
        Editor = 4
    }

    /// <summary>
    /// Baseline read in InitAction from the clock ActionType selects. It stays 0 when actionTab is
    /// null, because InitAction is then skipped.
    /// </summary>
    float startTime;
    
    public LJDtSkillActionTab actionTab;

    List<LJSkillActionEventBase> actionEvents = new List<LJSkillActionEventBase>();

    public LJFighter Attacker;

    public List<LJFighter> Targets = new List<LJFighter>();
    
    public LogicBattle BattleInstance { get; private set; }

    public ActionTypeEnum ActionType { get; private  set; }

    /// <summary>
    /// If GetSkillAction finds no table, actionTab stays null and no events are built, so updates
    /// start nothing.
    /// </summary>
    public LJSkillAction(int id,ActionTypeEnum type, LJFighter att, List<LJFighter> targets)
    {
        ActionType = type;

        actionTab = LJBattle.Instance.GetSkillAction(id);

        Attacker = att;

        // Targets are copied element by element, so later edits to the caller's list do not reach
        // this action.
        for (int i = 0; i < targets.Count; i++)
        {
            Targets.Add(targets[i]);
        }

        if (actionTab != null)
        {
            InitAction();
        }
    }

    /// <summary>
    /// isbuff true gives the Editor type, which uses the Time.time clock; false gives Skill. This
    /// constructor never produces Buff.
    /// </summary>
    public LJSkillAction(LJDtSkillActionTab tab, LJFighter att, List<LJFighter> targets, bool isbuff)
    {
        if (isbuff)
        {
            ActionType = ActionTypeEnum.Editor;
        }
        else
        {
            ActionType = ActionTypeEnum.Skill;
        }
        actionTab = tab;

        Attacker = att;

        for (int i = 0; i < targets.Count; i++)
        {
            Targets.Add(targets[i]);
        }

        if (actionTab != null)
        {
            InitAction();
        }
    }


    /// <summary>
    /// Events are built in table order. Event types without a case in the switch are skipped
    /// silently and never play.
    /// </summary>
    void InitAction()
    {
        if (ActionType == ActionTypeEnum.Skill)
        {
            startTime = (float)Attacker.LogicFighterDate.ActionTime;
        }
        else if (ActionType == ActionTypeEnum.Buff || ActionType == ActionTypeEnum.SpecialDemageEvent)
        {
            startTime = (float)Attacker.LogicFighterDate.BattleInstance.TrueTime;
        }
        else if (ActionType == ActionTypeEnum.Editor)
        {
            startTime = Time.time; ;
        }


        for (int i = 0; i < actionTab.EventList.Count; i++)
        {

            switch (actionTab.EventList[i].ActionEventType)
            {
                case Cymevel.Mercenary2.Data.SkillActionEventType.PlayAnimation:
                    {
                        actionEvents.Add(new LJSkillActionEventPlayAnimation(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.PlayEffect:
                    {
                        actionEvents.Add(new LJSkillActionEventPlayEffect(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.PlayAudio:
                    {
                        actionEvents.Add(new LJSkillActionEventPlayAudio(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.PlayFireBallEffect:
                    {
                        actionEvents.Add(new LJSkillActionEventPlayFireBallEffect(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.PlayCameraShake:
                    {
                        actionEvents.Add(new LJSkillActionEventCameraShake(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.ChangeMaterial:
                    {
                        actionEvents.Add(new LJSkillActionEventChangeMaterial(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.SwordShadow:
                    {
                        actionEvents.Add(new LJSkillActionEventSwordShadow(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.Scale:
                    {
                        actionEvents.Add(new LJSkillActionEventScale(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.LineEffect:
                    {
                        actionEvents.Add(new LJSkillActionEventLineEffect(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.Blow:
                    {
                        actionEvents.Add(new LJSkillActionEventBlow(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.DeadEffect:
                    {
                        actionEvents.Add(new LJSkillActionEventDeadEffect(actionTab.EventList[i], this));
                        break;
                    }
                case Cymevel.Mercenary2.Data.SkillActionEventType.ShieldBar:
                    {
                        actionEvents.Add(new LJSkillActionEventShieldBar(actionTab.EventList[i], this));
                        break;
                    }
            }
        }

     
    }


    /// <summary>
    /// Skill and Editor return whether the action is still inside its time window. Buff and
    /// SpecialDemageEvent return whether any event still waits for its delay. An unknown type
    /// returns true.
    /// </summary>
    public bool OnUpdate()
    {
        if(ActionType == ActionTypeEnum.Skill)
        {
            return OnUpdateSkill();
        }
        else if(ActionType == ActionTypeEnum.Buff || ActionType == ActionTypeEnum.SpecialDemageEvent)
        {
            return OnUpdateBuffOrSpecialDemageEvent();
        }
        else if(ActionType == ActionTypeEnum.Editor)
        {
            return OnUpdateEditor();
        }
        return true;
    }

    /// <summary>
    /// An event starts only when elapsed time strictly exceeds DeLayTime. For a delay of 0.5 it has
    /// not started at 0.5 but has at 0.51. The IsStart guard makes OnStartEvent run once, in the
    /// same call before the first OnUpdateEvent. The result stays true while elapsed is below
    /// EndTime.
    /// </summary>
    bool OnUpdateSkill()
    {
        for (int eventindex = 0; eventindex < actionEvents.Count; eventindex++)
        {
            if ((Attacker.LogicFighterDate.ActionTime - startTime) > actionEvents[eventindex].EventTab.DeLayTime)
            {
                if(!actionEvents[eventindex].IsStart)
                {
                    actionEvents[eventindex].OnStartEvent();
                }
                actionEvents[eventindex].OnUpdateEvent();
            }
        }

        return actionTab != null && Attacker.LogicFighterDate.ActionTime - startTime < actionTab.EndTime;
    }

    bool OnUpdateBuffOrSpecialDemageEvent()
    {
        // This becomes true only while some event is still before its delay. Once all have started
        // the method returns false, even though started events keep updating.
        bool isPlaying = false;
        for (int eventindex = 0; eventindex < actionEvents.Count; eventindex++)
        {
            // Compared in FightNumber, the battle's time type. startTime was stored as float and
            // is converted back here.
            if ((Attacker.LogicFighterDate.BattleInstance.TrueTime - (FightNumber)startTime) > (FightNumber)actionEvents[eventindex].EventTab.DeLayTime)
            {
                if (!actionEvents[eventindex].IsStart)
                {
                    actionEvents[eventindex].OnStartEvent();
                }

                actionEvents[eventindex].OnUpdateEvent();
            }
            else
            {
                isPlaying = true;
            }

        }
        return isPlaying;
    }


    //时间控制
    bool OnUpdateEditor()
    {
        for (int eventindex = 0; eventindex < actionEvents.Count; eventindex++)
        {
            if ((Time.time - startTime) > actionEvents[eventindex].EventTab.DeLayTime)
            {
                if (!actionEvents[eventindex].IsStart)
                {
                    actionEvents[eventindex].OnStartEvent();
                }
                actionEvents[eventindex].OnUpdateEvent();
            }
        }

        return Time.time < (startTime + 5);
    }

    /// <summary>
    /// OnEndEvent is called on every event, including ones that never started.
    /// </summary>
    public void OnEndAction()
    {
        for (int eventindex = 0; eventindex < actionEvents.Count; eventindex++)
        {
            actionEvents[eventindex].OnEndEvent();
        }
    }

    /// <summary>
    /// Measured on the attacker's ActionTime for every ActionType.
    /// </summary>
    public float GetActionTime()
    {
        return (float)(Attacker.LogicFighterDate.ActionTime - startTime);
    }

    /// <summary>
    /// 是否在播放
    /// </summary>
    /// <returns></returns>
    public bool IsPlaying()
    {
        // A missing attacker or table counts as not playing.
        if (Attacker == null || actionTab == null)
            return false;

        // Each branch compares against actionTab.EndTime on the clock matching ActionType,
        // including Editor, whose OnUpdate uses the 5-second window instead.
        if (ActionType == ActionTypeEnum.Skill)
        {
            if (Attacker.LogicFighterDate == null)
                return false;
            return Attacker.LogicFighterDate.ActionTime - startTime < actionTab.EndTime;
        }
        else if (ActionType == ActionTypeEnum.Buff || ActionType == ActionTypeEnum.SpecialDemageEvent)
        {
            if (Attacker.LogicFighterDate.BattleInstance == null)
                return false;
            return Attacker.LogicFighterDate.BattleInstance.TrueTime - startTime < actionTab.EndTime;
        }
        else
        {
            return (Time.time - startTime) < actionTab.EndTime;
        }
    }
}
