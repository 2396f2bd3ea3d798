/*
 * Adds skill points on the client from elapsed server time. The constructor queries the player
 * record and also registers for its changes. The shared recovery anchor in LJUIDataHero is taken
 * from the player's SkillPointRecoveryTime, and the VIP table sets the point cap. OnUpdate, which
 * the manager calls about once a second, runs CheckSKillPoint only while points are below the VIP
 * limit. That method grants one point per elapsed interval, moves the anchor forward and posts the
 * new total.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2
{
    public class LJUICDSkillTime : LJUICDTime
    {
        // Player数据
        LJDtPlayerMe playerMe = null;
        /// <summary>
        /// 40 is the cap until a VIP table entry for the player's level is found.
        /// </summary>
        int MaxSkillNum = 40;

        public LJUICDSkillTime()
        {
            // 发送消息，用于查询玩家数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                OnDataQuery, new LJDtPlayer.QPBase()));

            // 添加玩家的数据变化监听
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe,
                new DataChangeHandler(OnDataChange)));
        }

        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="data">查询到的数据</param>
        private void OnDataQuery(Data.LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                // 保存玩家数据
                playerMe = data as LJDtPlayerMe;
                // Seeds the shared anchor from the server value. Later it is moved only by
                // CheckSKillPoint or by a skill level-up notice.
                LJUIDataHero.Instance.nowCDSkillTime = playerMe.SkillPointRecoveryTime;
                LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(playerMe.VipLevel);
                if (vipTab != null)
                {
                    MaxSkillNum = vipTab.SkillPointLimit;
                }
            }
        }

        /// <summary>
        /// 数据变化相应
        /// </summary>
        /// <param name="data">发生了数据变化的数据源</param>
        /// <param name="changeParams">具体的变化的参数</param>
        private void OnDataChange(Data.LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtPlayerMe)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    // After a skill level-up, the anchor is taken from the player record again.
                    if (param is LJDtPlayerMe.OPSkillLevelUpNotice)
                    {
                        // 检测技能点重置时间
                        LJUIDataHero.Instance.nowCDSkillTime = playerMe.SkillPointRecoveryTime;
                    }
                    else if (param is LJDtPlayerMe.OPVipChange)
                    {
                        // A VIP change refreshes the cap. If the new level has no table entry, the
                        // old cap stays.
                        LJDtVipTab vipTab = LJUIUtils.Instance.GetVipTab(playerMe.VipLevel);
                        if (vipTab != null)
                        {
                            MaxSkillNum = vipTab.SkillPointLimit;
                        }
                    }
                }
            }
        }

        private void CheckSKillPoint()
        {
            // The recovery interval in minutes is the first byte of the master table's SkillRenew
            // array.
            TimeSpan ts = LJTime.ServerTime - LJUIDataHero.Instance.nowCDSkillTime.Value;
            byte times = LJUIUtils.Instance.GetGameMasterTab().SkillRenew[0];
            // Only whole intervals count. With a 5-minute interval and 17 minutes elapsed,
            // skillCount is 3.
            int skillCount = (int)(ts.TotalMinutes / times);
            if (skillCount > 0 && skillCount <= MaxSkillNum)
            {
                // The anchor moves forward only by the intervals granted. In the example it moves
                // by 15 minutes, and the remaining 2 minutes carry over to the next check.
                LJUIDataHero.Instance.nowCDSkillTime = LJUIDataHero.Instance.nowCDSkillTime.Value.AddMinutes(times * skillCount);
                int count = skillCount + playerMe.SkillPoint;
                if (count >= MaxSkillNum) 
                    count = MaxSkillNum;
                LJDtPlayerMe.OPSkillPointUpNotice res = new LJDtPlayerMe.OPSkillPointUpNotice();
                res.NowSkillPoint = (byte)count;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, res));
            }
            else if (skillCount >= MaxSkillNum)
            {
                // Reached only when skillCount is above the cap. Points are set straight to the
                // cap, and the anchor is not moved.
                LJDtPlayerMe.OPSkillPointUpNotice res = new LJDtPlayerMe.OPSkillPointUpNotice();
                res.NowSkillPoint = (byte)MaxSkillNum;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, res));
            }
        }

        public override void OnUpdate()
        {
            LJDtVipTab vipTab = playerMe != null ? LJUIUtils.Instance.GetVipTab(playerMe.VipLevel) : null;
            // A skill check needs the anchor, the player record, a server recovery time and a VIP
            // entry, with points below that entry's SkillPointLimit.
            if (LJUIDataHero.Instance.nowCDSkillTime != null && playerMe != null)
            {
                if (playerMe.SkillPointRecoveryTime != null && vipTab != null && playerMe.SkillPoint < vipTab.SkillPointLimit)
                {
                    CheckSKillPoint();
                }           
            }
        }
    }
}
