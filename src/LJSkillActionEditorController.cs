/*
 * Previews skill actions in an editor scene, driven by Unity's Update and OnGUI. InitFighter must
 * run first to set init and build an LJSingleBattle; until then both callbacks return at once.
 * PlayAction parses the tab's DemageTime into hit times and display delays. When each hit time
 * passes, Update queues a Demage entry at the target's screen position through AddDemage. OnGUI
 * shows each entry once its start time arrives, draws its digits rising for 0.7 seconds, then
 * removes it.
 */
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Logic.Battle;

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动作编辑器播放控制
/// </summary>
public class LJSkillActionEditorController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened controller is the one reachable here.
    /// </summary>
    public static LJSkillActionEditorController Instance;

    List<LJFighter> targets;

    LJDtSkillActionTab action;
    
    bool init;

    float actionStartTime;

    //伤害效果相关
    public class Demage
    {
        /// <summary>
        /// Signed amount. Positive values draw with cureTexture; negative ones draw with
        /// demageTexture and trigger a suffer reaction on first display.
        /// </summary>
        public int demage;
        /// <summary>
        /// Absolute Time.time at which the entry appears, because AddDemage adds its delay to the
        /// current time.
        /// </summary>
        public float startTime;
        public Vector2 position;
        public string effect;
        public LJFighter target;
        public int type;

        /// <summary>
        /// Set on first display so the suffer reaction and hit effect fire only once.
        /// </summary>
        public bool showDemage;
        public Demage(int d, float t, Vector2 p, string e, LJFighter tar,int ty)
        {
            demage = d;
            startTime = t;
            position = p;
            effect = e;
            target = tar;
            type = ty;
        }
    }

    /// <summary>
    /// Indexed by hit, alongside actionTimeList, demageTimeList and isAction. Hit i always targets
    /// targets[i + 1].
    /// </summary>
    List<int> demageTypeList;
    List<float> actionTimeList = new List<float>();
    List<float> demageTimeList = new List<float>();
    Dictionary<int, Demage> demageDic = new Dictionary<int, Demage>();
    List<int> deleteKey = new List<int>();
    /// <summary>
    /// isAction[i] marks hit i as already queued, so each hit fires once per PlayAction.
    /// </summary>
    bool[] isAction;

    public Texture2D texture;

    public Texture2D[] demageTexture;

    public Texture2D[] cureTexture;

    /// <summary>
    /// Incremented after every add, so keys in demageDic never collide.
    /// </summary>
    int curDemageId;

    LJSingleBattle battle;

    List<LJFighter> fighters = new List<LJFighter>();

    void Awake()
    {
        Instance = this;
        LJSkillActionPlayer.InitEffectEditor();
    }

    void Update()
    {
        if (!init)
        {
            return;
        }
        battle.UpdateEffectAndSound(0);

        for (int i = 0; i < fighters.Count; i++)
        {
            fighters[i].UpdateEditor();
        }

        LJSkillActionPlayer.UpdateEffectEditor();

        if (action != null)
        {
            for (int i = 0; i < actionTimeList.Count; i++)//时间点伤害显示
            {
                if (Time.time - actionStartTime > actionTimeList[i])
                {
                    if (isAction[i] == false)
                    {
                        isAction[i] = true;

                        // The first CureCount hits are cures with positive values; later hits are
                        // negative. The value dm * 10 + dm is 11 * dm. For i = 2 that is not a
                        // cure, dm is -3 and the amount is -33.
                        bool iscure  = i < action.CureCount;
                        int dm = i + 1;
                        if(!iscure)
                        dm = -dm;

                        // WorldToScreenPoint measures y from the bottom while GUI rects measure
                        // from the top, hence Screen.height - y below.
                        Vector3 scensPos = Camera.main.WorldToScreenPoint(targets[i + 1].entity.GetPosition() + Vector3.up * 1.5f);
                        string effect = "";
                        // A type 1 hit carries the AOE hit effect and chest effect joined by '|',
                        // which OnGUI splits apart again. It also plays the map effect.
                        if(demageTypeList[i] == 1)
                        {
                            effect = action.AoeHitEffect + "|" + action.AoeHitEffectChest;
                        }
                        AddDemage(dm * 10 + dm, new Vector2(scensPos.x, Screen.height - scensPos.y), demageTimeList[i], effect, targets[i + 1], demageTypeList[i]);
                        if(demageTypeList[i] == 1)
                        {
                            LJSkillActionPlayer.PlayActionMapEffectEditor(transform, action.MapEffect);
                        }
                    }
                }
            }
            // Clearing action after EndTime makes IsPlaying false and stops the overlay and timer
            // label in OnGUI.
            if (Time.time - actionStartTime > action.EndTime)
            {
                action = null;
            }
        }
    }


    /// <summary>
    /// 初始化编辑器逻辑战斗角色
    /// </summary>
    public void InitFighter(Dictionary<int, LJFighter> left, Dictionary<int, LJFighter> right)
    {
        init = true;
        List<LJFighter> l = new List<LJFighter>();

        List<LJFighter> r = new List<LJFighter>();

        fighters.Clear();

        foreach (var item in left)
        {
            fighters.Add(item.Value);
            l.Add(item.Value);
        }
        foreach (var item in right)
        {
            fighters.Add(item.Value);
            r.Add(item.Value);
        }

        // Fighters keep left-then-right order. The same fighters are handed to the battle split by
        // side.
        battle = new Cymevel.Mercenary2.Logic.Battle.LJSingleBattle(l, r);

    }


    public void PlayAction(LJDtSkillActionTab tab, LJFighter att, List<LJFighter> ts,List<int> demageType)
    {
        action = tab;
        targets = ts;
        demageTypeList = demageType;
        actionStartTime = Time.time;
        actionTimeList.Clear();
        demageTimeList.Clear();
        // DemageTime holds comma-separated "hitTime|delay" pairs parsed with invariant culture, so
        // '.' is the decimal mark. When the string is empty, both lists stay empty and Update
        // queues nothing.
        if (tab.DemageTime != "")
        {
            string[] timeStr = tab.DemageTime.Split(',');
            for (int i = 0; i < timeStr.Length; i++)
            {
                string[] time = timeStr[i].Split('|');
                actionTimeList.Add(float.Parse(time[0], System.Globalization.CultureInfo.InvariantCulture));
                float demageTime = float.Parse(time[1], System.Globalization.CultureInfo.InvariantCulture);
                // A delay of -0.01 or more is used as seconds. A smaller value acts as a negative
                // speed: with distance 5 and delay -10, -5 / -10 gives 0.5 seconds.
                demageTimeList.Add(demageTime > -0.01f ? demageTime : -(att.entity.GetPosition() - ts[i + 1].entity.GetPosition()).magnitude / demageTime);

            }
            isAction = new bool[timeStr.Length];
        }
    }

    public void EndAction()
    {
        action = null;
    }

    public float GetActionTime()
    {
        if (action == null)
            return 0;
        return Time.time - actionStartTime;
    }


    void OnGUI()
    {
        if (!init)
        {
            return;
        }

        if (action != null)
        {
            if(texture != null)
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
            GUI.Label(new Rect(10, 10, 50, 20), (Time.time - actionStartTime).ToString());
        }


        // Expired keys are collected and removed after the loop, because a Dictionary cannot
        // change while foreach enumerates it.
        deleteKey.Clear();
        foreach (var item in demageDic)
        {
            if (Time.time > item.Value.startTime)
            {
                if (!item.Value.showDemage)
                {
                    item.Value.showDemage = true;
                    if (item.Value.demage < 0)
                        item.Value.target.OnFighterSufferEditor();
                }

                // The effect string is cleared after use so the hit effect plays only once.
                if (item.Value.effect != "")
                {
                    if (item.Value.type == 1)
                    {
                        string[] effect = item.Value.effect.Split('|'); //角色受击效果
                        LJSkillActionPlayer.playActionAoeHitEditor(item.Value.target,effect[0] , effect[1]);
                    }

                    item.Value.effect = "";
                }

                // For -33, one is 3, two is 3 and three is 0, so two digits are drawn, ones at x +
                // 11 and tens at x - 11. The offset h rises from 0 to 30 pixels over 0.7 seconds.
                if (Time.time < item.Value.startTime + 0.7f)
                {
                    int one = Mathf.Abs(item.Value.demage % 10);
                    int two = Mathf.Abs((item.Value.demage / 10) % 10);
                    int three = Mathf.Abs(item.Value.demage / 100);

                    float h = (Time.time - item.Value.startTime) / 0.7f * 30;
                    Graphics.DrawTexture(new Rect(item.Value.position.x + 11, item.Value.position.y + 14 - h, 22, 28), item.Value.demage > 0 ? cureTexture[one] : demageTexture[one]);
                    if (two > 0 || three > 0)
                    {
                        Graphics.DrawTexture(new Rect(item.Value.position.x - 11, item.Value.position.y + 14 - h, 22, 28), item.Value.demage > 0 ? cureTexture[two] : demageTexture[two]);
                    }

                    if (three > 0)
                    {
                        Graphics.DrawTexture(new Rect(item.Value.position.x - 33, item.Value.position.y + 14 - h, 22, 28), item.Value.demage > 0 ?cureTexture[three] : demageTexture[three]);
                    }

                }
                else
                {
                    deleteKey.Add(item.Key);
                }
            }
        }

        for (int i = 0; i < deleteKey.Count; i++)
        {
            demageDic.Remove(deleteKey[i]);
        }

    }

    /// <summary>
    /// time is a delay relative to now, not an absolute time.
    /// </summary>
    public void AddDemage(int demage, Vector2 pos, float time, string effect, LJFighter f, int type)
    {
        demageDic.Add(curDemageId, new Demage(demage, Time.time + time, pos, effect, f, type));
        curDemageId++;
    }


    public bool IsPlaying()
    {
        return action != null;
    }
}
