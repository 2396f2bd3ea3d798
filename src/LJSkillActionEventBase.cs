/*
 * Base for one timed event inside an LJSkillAction, holding its table row and owning action.
 * OnStartEvent records the attacker's action time and sets the started flag, which the owner
 * checks so start runs once before updates; update and end do nothing here.
 */
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Data;

using UnityEngine;
/// <summary>
/// 技能判定事件基类
/// </summary>
public class LJSkillActionEventBase  
{
    //tab对象
    protected LJSkillActionEventTab eventTab;

    public LJSkillActionEventTab EventTab { get { return eventTab; } }

    //所属抽象技能
    protected LJSkillAction parentAction;

    //实例化开始时间
    protected float eventStartTime = 0f;

    protected bool isStart = false;

    public bool IsStart { get { return isStart; } }
    
    public LJSkillActionEventBase(LJSkillActionEventTab tab, LJSkillAction parentaction)
    {
        eventTab = tab;
        parentAction = parentaction;
    }

    /// <summary>
    /// 开始事件
    /// </summary>
    public virtual void OnStartEvent()
    {
        eventStartTime = (float)parentAction.Attacker.LogicFighterDate.ActionTime;
        isStart = true;
    }

    public virtual void OnUpdateEvent()
    {

    }

    public virtual void OnEndEvent()
    {

    }
}
