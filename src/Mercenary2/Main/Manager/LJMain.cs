/*
 * Runs the game's top-level state machine. Initialize builds the transition table once; before
 * that, Update and messages are ignored. An LJMsgMainChangeState message reaches ChangeState,
 * which records the request only if the table allows it from the current state. The switch happens
 * on the next Update: it ticks the running state, leaves it, then creates and enters a fresh state
 * object. lastState keeps the state that was left, and GetRunState exposes the live one.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Main.Manager
{
    public class LJMain : IMsgHandler
    {
        protected bool inited;
        protected Dictionary<MainStateEnum, List<MainStateEnum>> statesMap;
        protected MainStateEnum lastState;
        protected MainStateEnum curState;
        protected MainStateEnum nextState;
        protected LJMainState runState;

        public LJMain()
        {
        }

        /// <summary>
        /// Returns false on a repeat call so the table is not rebuilt.
        /// </summary>
        public bool Initialize()
        {
            if (inited)
                return false;

            InitStates();
            inited = true;
            return true;
        }

        public virtual void Update()
        {
            if (!inited)
                return;

            UpdateStates();
        }

        /// <summary>
        /// Messages other than a state change are ignored.
        /// </summary>
        public void HandleMsg(object sender, LJMsgArgs arg)
        {
            if (!inited)
                return;

            if (arg is LJMsgMainChangeState)
            {
                HandleChangeStateMsg(arg as LJMsgMainChangeState);
            }
        }

        private void HandleChangeStateMsg(LJMsgMainChangeState arg)
        {
            ChangeState(arg.NextState);
        }

        public LJMainState GetRunState()
        {
            return runState;
        }

        public MainStateEnum GetLastStateType()
        {
            return lastState;
        }

        protected virtual void InitStates()
        {
            statesMap = new Dictionary<MainStateEnum, List<MainStateEnum>>();
            // Keys come from casting 1 through 16, so the Add calls below and the lookup in
            // ChangeState work only for states whose value lies in that range; any other value
            // raises KeyNotFoundException.
            for (int i = 1; i <= 16; i++)
            {
                statesMap[(MainStateEnum)i] = new List<MainStateEnum>();
            }

            //状态跳转表
            statesMap[MainStateEnum.StartLoading].Add(MainStateEnum.GetInfomation);
            statesMap[MainStateEnum.GetInfomation].Add(MainStateEnum.CheckVersion);
            statesMap[MainStateEnum.CheckVersion].Add(MainStateEnum.CheckResource);
            statesMap[MainStateEnum.CheckResource].Add(MainStateEnum.DownLoadRes);
            statesMap[MainStateEnum.DownLoadRes].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.Login].Add(MainStateEnum.CreateRole);
            statesMap[MainStateEnum.Login].Add(MainStateEnum.City);
            statesMap[MainStateEnum.Login].Add(MainStateEnum.VirtualBattle);
            // ReLogin from the login screen starts the login state afresh.
            statesMap[MainStateEnum.Login].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.CreateRole].Add(MainStateEnum.City);
            statesMap[MainStateEnum.CreateRole].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.City].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.City].Add(MainStateEnum.PveBattle);
            statesMap[MainStateEnum.City].Add(MainStateEnum.PvpBattle);
            statesMap[MainStateEnum.City].Add(MainStateEnum.ExpeditionBattle);
            statesMap[MainStateEnum.City].Add(MainStateEnum.DungeonsBattle);
            statesMap[MainStateEnum.City].Add(MainStateEnum.PlunderBattle);
            statesMap[MainStateEnum.City].Add(MainStateEnum.ResourceBattle);
            statesMap[MainStateEnum.City].Add(MainStateEnum.AllianceWorldBattle);
            statesMap[MainStateEnum.PveBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.PveBattle].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.PvpBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.PvpBattle].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.ExpeditionBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.ExpeditionBattle].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.VirtualBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.VirtualBattle].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.DungeonsBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.DungeonsBattle].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.CheckVersion].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.PlunderBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.PlunderBattle].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.AllianceWorldBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.AllianceWorldBattle].Add(MainStateEnum.Login);
            statesMap[MainStateEnum.ResourceBattle].Add(MainStateEnum.City);
            statesMap[MainStateEnum.ResourceBattle].Add(MainStateEnum.Login);

            // With curState at None, the first ChangeState is accepted without a table check.
            lastState = curState = nextState = MainStateEnum.None;
            runState = null;
        }

        private void UpdateStates()
        {
            // The running state gets its last Update before it is left.
            if (runState != null)
            {
                runState.Update();
            }

            if (nextState != MainStateEnum.None)
            {
                if (runState != null)
                {
                    // lastState changes only when a running state is actually left.
                    lastState = curState;
                    runState.Leave();
                    runState = null;
                    curState = MainStateEnum.None;
                }

                // A value CreateState does not map yields null, leaving curState at None so the
                // next request skips the table check.
                runState = CreateState(nextState);
                if (runState != null)
                {
                    curState = nextState;
                }
                nextState = MainStateEnum.None;

                if (runState != null)
                {
                    runState.Enter();
                }
            }
        }

        private void ChangeState(MainStateEnum nextState)
        {
            // Requests made within one frame overwrite each other: in City, asking for PveBattle
            // and then Login leaves Login pending.
            if (curState != MainStateEnum.None && !statesMap[curState].Contains(nextState))
                return;

            this.nextState = nextState;
        }

        /// <summary>
        /// Every switch builds a new object, so no state instance carries data between visits.
        /// </summary>
        private LJMainState CreateState(MainStateEnum state)
        {
            if (state == MainStateEnum.StartLoading)
                return new LJMSLoading();
            if (state == MainStateEnum.GetInfomation)
                return new LJMSGetInfomation();
            if (state == MainStateEnum.CheckVersion)
                return new LJMSCheckVersion();
            if (state == MainStateEnum.CheckResource)
                return new LJMSCheckResource();
            if (state == MainStateEnum.DownLoadRes)
                return new LJMSDownLoad();
            if (state == MainStateEnum.Login)
                return new LJMSLogin();
            if (state == MainStateEnum.CreateRole)
                return new LJMSCreateRole();
            if (state == MainStateEnum.City)
                return new LJMSCity();
            if (state == MainStateEnum.PveBattle)
                return new LJMSPveBattle();
            if (state == MainStateEnum.PvpBattle)
                return new LJMSPvpBattle();
            if (state == MainStateEnum.ExpeditionBattle)
                return new LJMSExpeditionBattle();
            if (state == MainStateEnum.VirtualBattle)
                return new LJMSVirtaulBattle();
            if (state == MainStateEnum.DungeonsBattle)
                return new LJMSDungeonsBattle();
            if (state == MainStateEnum.PlunderBattle)
                return new LJMSPlunderBattle();
            if (state == MainStateEnum.AllianceWorldBattle)
                return new LJMSAllianceWorldBattle();
            if (state == MainStateEnum.ResourceBattle)
                return new LJMSResourceBattle();
            return null;
        }
    }
}
