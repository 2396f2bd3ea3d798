/*
 * Regenerates strength and stamina points on the client from elapsed server time. Each resource
 * keeps an anchor time that is lined up with its recovery interval, and the interval and amount
 * per interval are read once from the master config into shared LJUIDataMain fields. OnUpdate runs
 * the two checks whenever the server clock enters a new minute and the player record has arrived.
 * A check grants one amount for each whole interval since its anchor, caps the total at the
 * maximum, resets the anchor and posts the new value to the player data.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2
{
    public class LJUICDPhysicalTime : LJUICDTime
    {
        // 玩家的数据
        LJDtPlayerMe playerMe = null;

        // 时间信息
        // 记录当前时间
        DateTime oldTime = LJTime.ServerTime;
        DateTime newTime = LJTime.ServerTime;
        // 计算的上次1分钟的时间
        DateTime lastRecTime = LJTime.ServerTime;
        /// <summary>
        /// These anchors get a provisional value at construction. The constructor then lines them
        /// up with the recovery interval before any check uses them.
        /// </summary>
        DateTime lastStaminaRecTime = LJTime.ServerTime;

        /// <summary>
        /// The anchors are aligned before the player query is sent. That way the first
        /// CheckPhysical or CheckStaminaPoint already measures from an interval boundary.
        /// </summary>
        public LJUICDPhysicalTime()
        {
            // 获取定时回复的上次时间
            CheckLastRecTime();
            CheckLastStaminaRecTime();

            // 发送消息，用于查询玩家的体力信息
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
             OnDataQuery, new LJDtPlayer.QPBase()));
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
            }
        }

        public override void OnUpdate()
        {
            newTime = LJTime.ServerTime;
            // Comparing year through minute fires once per change of calendar minute. Since the
            // manager calls OnUpdate about every 5 seconds, the checks run within a few seconds
            // after each minute boundary.
            if (newTime.Year != oldTime.Year || newTime.Month != oldTime.Month ||
                 newTime.Day != oldTime.Day || newTime.Hour != oldTime.Hour ||
                 newTime.Minute != oldTime.Minute)
            {
                // 检测体力回复
                if (playerMe != null)
                {
                    CheckPhysical();
                    CheckStaminaPoint();
                }
                oldTime = LJTime.ServerTime;
                
            }            
        }

        /// <summary>
        /// 体力回复检测
        /// </summary>
        private void CheckPhysical()
        {
             // 当前体力小于最大体力回复
            if(playerMe.CurStrength < playerMe.MaxStrength)
            {               
                int curPhysical = playerMe.CurStrength;
                // 时间差
                TimeSpan ts = LJTime.ServerTime - lastRecTime;
                // A zero or negative interval would make the division below meaningless, so the
                // check stops there. This also covers a config that has not been loaded yet.
                if (LJUIDataMain.Instance.physicalRecoverTime <= 0)
                    return;
                // Only whole intervals count. With an interval of 6 minutes, 2 per interval and
                // 12.5 minutes elapsed, count is 2 intervals times 2, which is 4.
                int count = (int)(ts.TotalMinutes / LJUIDataMain.Instance.physicalRecoverTime);
                count *= LJUIDataMain.Instance.physicalRecoverNumPerTime;

                // 判定 时间差
                if (count > 0)
                {
                    curPhysical += count;
                    // The anchor is reset to the current aligned boundary before the clamp, so
                    // intervals already granted are not counted again.
                    CheckLastRecTime();
                    // For example, 95 current strength plus 4 with a maximum of 97 is clamped to
                    // 97.
                    if (curPhysical > playerMe.MaxStrength)
                        curPhysical = playerMe.MaxStrength;
                    
                    LJDtPlayer.OPChangeStrengthRes res = new LJDtPlayer.OPChangeStrengthRes();
                    res.TheStrength = curPhysical;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, res));
                }
            }
        }

        private void CheckStaminaPoint()
        {
            // Stamina follows the same steps as strength, but uses its own anchor, interval and
            // amount.
            if (playerMe.StaminaPoint < playerMe.StaminaPointMax)
            {
                int staminaPoint = playerMe.StaminaPoint;
                // 时间差
                TimeSpan ts = LJTime.ServerTime - lastStaminaRecTime;
                if (LJUIDataMain.Instance.staminaPointRecoverTime <= 0)
                    return;
                int count = (int)(ts.TotalMinutes / LJUIDataMain.Instance.staminaPointRecoverTime);
                count *= LJUIDataMain.Instance.staminaPointRecoverNumPerTime;

                if (count > 0)
                {
                    staminaPoint += count;
                    CheckLastStaminaRecTime();
                    if (staminaPoint > playerMe .StaminaPointMax)
                    {
                        staminaPoint = playerMe.StaminaPointMax;
                    }
                    LJDtPlayer.OPChangeStaminaPointRes res = new LJDtPlayer.OPChangeStaminaPointRes();
                    res.StaminaPoint = staminaPoint;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetChangeResult(LJDataGlobal.IdDtPlayerMe, res));
                }
            }
        }

        /// <summary>
        /// 检测分钟回复的上次时间
        /// </summary>
        private void CheckLastRecTime()
        {
            // The strength config is read only while the shared interval is still 0. The
            // PhysicalRecovery string must have the form "interval|amount" with at least two
            // parts; a missing second part or a non-integer throws.
            if (LJUIDataMain.Instance.physicalRecoverTime == 0)
            {
                string resverString = LJUIUtils.Instance.GetGameMasterTab().PhysicalRecovery;
                if (resverString != null && resverString.Length != 0)
                {
                    string[] strs = resverString.Split('|');
                    LJUIDataMain.Instance.physicalRecoverNumPerTime = int.Parse(strs[1]);
                    LJUIDataMain.Instance.physicalRecoverTime = int.Parse(strs[0]);
                }
            }
            lastRecTime = LJTime.ServerTime;
            if (LJUIDataMain.Instance.physicalRecoverTime <= 0)
                return;
            // Moves the anchor back to the last interval boundary. With a 6-minute interval at
            // 10:17:42, 17 mod 6 is 5, so the anchor becomes 10:12:00.
            int minute = lastRecTime.Minute % LJUIDataMain.Instance.physicalRecoverTime;
            lastRecTime = new DateTime(LJTime.ServerTime.Year, LJTime.ServerTime.Month, LJTime.ServerTime.Day,
                LJTime.ServerTime.Hour, LJTime.ServerTime.Minute, 0);
            lastRecTime = lastRecTime.AddMinutes(-minute);
        }

        public void CheckLastStaminaRecTime()
        {
            // The stamina amount and interval come straight from numeric master config fields. If
            // StaminaRecoveryTime is 0, the read is repeated on every call.
            if (LJUIDataMain.Instance.staminaPointRecoverTime == 0)
            {
                LJUIDataMain.Instance.staminaPointRecoverNumPerTime = LJUIUtils.Instance.GetGameMasterTab().StaminaRecovery;
                LJUIDataMain.Instance.staminaPointRecoverTime = LJUIUtils.Instance.GetGameMasterTab().StaminaRecoveryTime;                
            }
            lastStaminaRecTime = LJTime.ServerTime;
            if (LJUIDataMain.Instance.staminaPointRecoverTime <= 0)
                return;
            // Same alignment as strength.
            int minute = lastStaminaRecTime.Minute % LJUIDataMain.Instance.staminaPointRecoverTime;
            lastStaminaRecTime = new DateTime(LJTime.ServerTime.Year, LJTime.ServerTime.Month, LJTime.ServerTime.Day,
                LJTime.ServerTime.Hour, LJTime.ServerTime.Minute, 0);
            lastStaminaRecTime = lastStaminaRecTime.AddMinutes(-minute);
        }
    }
}
