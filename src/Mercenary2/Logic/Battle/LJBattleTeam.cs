using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;
using LogicBattleTool;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// One side of a PvE map: the player's team walks from one battle point of the scene to the
    /// next, a monster team waits at its own point. The battle points are the scene objects
    /// "BattlePoint1" to "BattlePoint3", 21 units apart along x when the scene has none.
    /// </summary>
    public class LJBattleTeam
    {
        private const int PointCount = 3;
        private const float PointDistance = 21.0f;
        private const float MoveSpeed = 5.0f;

        public List<LJFighter> Fighters = new List<LJFighter>();

        public bool IsPlayer { get; private set; }

        public bool isEmptyTeam = false;

        /// <summary>
        /// The battle point the team walks to next.
        /// </summary>
        private int battleIndex;
        private List<Vector3> moveTargets = new List<Vector3>();
        private bool moving = false;

        public LJBattleTeam(bool isPlayer, int battleIndex)
        {
            IsPlayer = isPlayer;
            this.battleIndex = battleIndex;
        }

        public List<Transform> GetFightTransform()
        {
            List<Transform> points = new List<Transform>();
            for (int i = 0; i < PointCount; i++)
            {
                GameObject go = GameObject.Find("BattlePoint" + (i + 1));
                if (go == null)
                {
                    go = new GameObject("BattlePoint" + (i + 1));
                    go.transform.position = new Vector3(i * PointDistance, 0, 0);
                }
                points.Add(go.transform);
            }
            return points;
        }

        /// <summary>
        /// Places the team one battle field before its next battle point, facing it. With runIn
        /// off the team stands at the point at once.
        /// </summary>
        public void InitBorn(bool runIn = true)
        {
            List<Vector3> slots = GetSlots(battleIndex);
            Vector3 back = runIn ? Vector3.right * PointDistance * 0.5f : Vector3.zero;
            for (int i = 0; i < Fighters.Count && i < slots.Count; i++)
            {
                if (Fighters[i].entity == null) continue;
                Vector3 p = slots[i] - back;
                Fighters[i].entity.SetPosition(p.x, p.y, p.z);
                Fighters[i].entity.SetForward(1, 0, 0);
            }
        }

        /// <summary>
        /// Starts the walk to the next battle point.
        /// </summary>
        public void EnableTeamMove()
        {
            moveTargets = GetSlots(battleIndex);
            battleIndex++;
            moving = true;
            for (int i = 0; i < Fighters.Count; i++)
            {
                if (!Fighters[i].IsDead)
                {
                    Fighters[i].PlayAnimation(FighterAnimation.Run, 2, 1.0f, FighterAnimationLayer.Run);
                }
            }
        }

        public void UpdateMove()
        {
            if (!moving) return;
            bool arrivedAll = true;
            float step = MoveSpeed * Time.deltaTime;
            for (int i = 0; i < Fighters.Count && i < moveTargets.Count; i++)
            {
                if (Fighters[i].IsDead || Fighters[i].entity == null) continue;
                Vector3 pos = Fighters[i].entity.GetPosition();
                Vector3 dir = moveTargets[i] - pos;
                if (dir.magnitude <= step)
                {
                    pos = moveTargets[i];
                }
                else
                {
                    pos += dir.normalized * step;
                    arrivedAll = false;
                }
                Fighters[i].entity.SetPosition(pos.x, pos.y, pos.z);
            }
            if (arrivedAll)
            {
                moving = false;
                for (int i = 0; i < Fighters.Count; i++)
                {
                    if (!Fighters[i].IsDead)
                    {
                        Fighters[i].StopAnimation(FighterAnimation.Run);
                        Fighters[i].PlayAnimation(FighterAnimation.Stand, 2, 1.0f, FighterAnimationLayer.Stand);
                    }
                }
            }
        }

        public bool IsTeamMoving()
        {
            return moving;
        }

        /// <summary>
        /// Turns the battle camera to the battle field centre.
        /// </summary>
        public void LookAtBattle(bool immediately, Vector3 center)
        {
            if (Camera.main != null)
            {
                Camera.main.transform.LookAt(center);
            }
        }

        /// <summary>
        /// The five stand places of the player's side at the given battle point.
        /// </summary>
        private List<Vector3> GetSlots(int index)
        {
            List<Transform> points = GetFightTransform();
            Transform p = points[Mathf.Clamp(index, 0, points.Count - 1)];
            List<Vector3> slots = new List<Vector3>();
            for (int j = 0; j < BattleTool.Instance.LeftPostion.Length; j++)
            {
                slots.Add(p.position - p.forward * 5 * 0.5f
                    + p.right * (float)BattleTool.Instance.LeftPostion[j].x
                    + p.forward * (float)BattleTool.Instance.LeftPostion[j].y);
            }
            return slots;
        }
    }
}
