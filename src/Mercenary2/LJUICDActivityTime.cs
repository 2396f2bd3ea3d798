/*
 * Decides whether the daily activity fight selected by Type should light the experience-fight
 * notice on the main UI. The constructor sends two data queries, one for the player's every-day
 * fight records and one for all activity mission config, and registers a change handler. Both
 * query replies arrive in OnDataQuery, which caches them and only calls UpdateData once both are
 * present. UpdateData compares the player's level with each mission's opening threshold and counts
 * the attempts left. It then switches the notice through SetActivityNotice. ResetActivity and the
 * fight-end and wipe-out change notifications send control back into the same computation.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2
{
    public class LJUICDActivityTime : LJUICDTime
    {
        /// <summary>
        /// Remaining attempts for today, computed in UpdateData as the daily limit for the player's
        /// VIP level minus the attempts already used.
        /// </summary>
        private byte LeftTimes { get; set; }
        private DateTime NextFreeTime { get; set; }
        private DateTime? NextResetTime { get; set; }
        public LJDtEveryDayFight.FightType Type { get; set; }
        public bool IsOpen { get; set; }
        public bool IsNotice { get; set; }
        /// <summary>
        /// Cached query replies; UpdateData reads both, so it is not called until each has been
        /// filled.
        /// </summary>
        private LJDtActivityMissionCfg aCfg;
        LJDtPlayerMe pdt;

        private bool IsSendFresh { get; set; }
        public LJUICDActivityTime()
        {
            LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayerMe.QPGetEveryDayFight()));
            LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
            LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgActivityMission, OnDataQuery, new LJData.QPAll()));
        }

        private void OnDataQuery(LJData data)
        {
            // Both queries share this callback, so the runtime type of the reply decides which
            // cache field it fills.
            if (data is LJDtPlayerMe)
            {
                pdt = (LJDtPlayerMe)data;
            }
            else if (data is LJDtActivityMissionCfg)
            {
                aCfg = (LJDtActivityMissionCfg)data;
            }
            // The replies may arrive in either order: the first one returns here and the second
            // one triggers the computation.
            if (pdt == null || aCfg == null)
                return;

           

            UpdateData(pdt);
        }
        /// <summary>
        /// Calls SetNoticeType only when the flag actually changes, so repeated updates with the
        /// same result send nothing.
        /// </summary>
        private void SetActivityNotice(bool flag)
        {
            if (IsNotice != flag)
            {
                IsNotice = flag;
                UI.Data.LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.ExpFight, IsNotice);
            }
           
        }
        /// <summary>
        /// Requests a refreshed fight record. The reply comes back through OnDataQuery and only
        /// recomputes if the config is already cached.
        /// </summary>
        public void ResetActivity()
        {
            LJDtPlayerMe.QPGetEveryDayFight query = new LJDtPlayerMe.QPGetEveryDayFight();
            query.Refresh = true;
            LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, query));
        }

        private void OnDataChange(LJData data, System.Collections.Generic.List<LJDtOperationParam> changeParams)
        {

            if (data is LJDtPlayerMe)
            {
                // This local shadows the cached field, so the changed instance passed in is
                // evaluated rather than the stored one.
                LJDtPlayerMe pdt = (LJDtPlayerMe)data;
                foreach (LJDtOperationParam param in changeParams)
                {
                    // UpdateData runs once for each matching operation, so a list holding two of
                    // these recomputes twice.
                    if (param is LJDtPlayerMe.OPActivityFightEndNotice || param is LJDtPlayerMe.OPActivityWipeOut || param is LJDtPlayerMe.OPActivityWipeOutRes)
                    {
                        UpdateData(pdt);                        
                    }                
                }
            }
        }

        private void UpdateData(LJDtPlayerMe pdt)
        {
            // Find returns null when no record has this Type, and that selects the else branch,
            // which scans every fight type.
            var fight = pdt.EveryDayFights.Find(fightM => fightM.Type == Type);

            if (fight != null)
            {
                LJDtActivityMissionTab data = aCfg.GetTab((byte)fight.Type) as LJDtActivityMissionTab;

                // Value[0] of each entry is treated as a level threshold and the player must be
                // strictly above it: with a threshold of 20, level 20 stays closed and level 21
                // opens.
                foreach (var item in data.MissionOpen1)
                {
                    if (item.Value[0] < pdt.Level)
                    {
                        // For example, DailyLimit[vip] = 5 and UsedTimes = 2 give LeftTimes = 3.
                        LeftTimes = (byte)(data.DailyLimit[(byte)pdt.VipLevel] - (byte)fight.UsedTimes);

                        if (LeftTimes <= 0 || !fight.IsOpenTime)
                        {
                            SetActivityNotice(false);
                        }
                        else
                        {
                            SetActivityNotice(true);
                            // Stops at the first unlocked entry that has attempts left and is in
                            // open time; without such an entry, each entry sets the notice to
                            // false.
                            break;
                        }
                    }
                    else
                    {
                        SetActivityNotice(false);
                    }
                }
            }
            else
            {
                // No record matches Type, so any fight type that is in open time, unused and
                // level-unlocked turns the notice on directly, without updating IsNotice, and
                // returns.
                for(int i=0;i<pdt.EveryDayFights.Count;i++)
                {
                    bool isOpen = false;
                    LJDtActivityMissionTab data = aCfg.GetTab((byte)pdt.EveryDayFights[i].Type) as LJDtActivityMissionTab;
                    foreach (var item in data.MissionOpen1)
                    {
                        if (item.Value[0] < pdt.Level)
                        {
                            isOpen = true;
                            break;
                        }
                    }
                    if (pdt.EveryDayFights[i].IsOpenTime && pdt.EveryDayFights[i].UsedTimes <= 0 && isOpen)
                    {
                        UI.Data.LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.ExpFight, true);
                        return;
                    }
                }
            }
        }
    }
}
