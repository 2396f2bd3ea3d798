/*
 * Works out whether the sign-in notice should be lit, from the player record that the constructor
 * queries. Every 10 seconds of server time, CheckSignRedPoint moves the shared sign refresh time
 * forward a day if it has passed. It then turns the HeroCanSign notice on when a day's sign-in is
 * open, or when a doubled reward is still available for the player's VIP level.
 */
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// 签到红点检测
    /// </summary>
    public class LJUICDSignTime : LJUICDTime
    {
        // Player Data
        LJDtPlayerMe playerMe = null;

        // 时间数据
        DateTime oldTime = DateTime.MinValue;
        DateTime newTime = DateTime.MinValue;

        public LJUICDSignTime()
        {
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

        /// <summary>
        /// 签到红点检测
        /// </summary>
        private void CheckSignRedPoint()
        {
            // No check is done until the player record carries a refresh time.
            if (playerMe.RefreshTime == null) 
                return;
            
            LJUIDataSign.Instance.refreshTime = playerMe.RefreshTime.Value;
            // If the server time is past the refresh time, the copy is moved forward exactly 24
            // hours, once per call. The player record itself is not changed.
            if (LJTime.ServerTime.Ticks - LJUIDataSign.Instance.refreshTime.Value.Ticks > 0)
            {
                LJUIDataSign.Instance.refreshTime = LJUIDataSign.Instance.refreshTime + new TimeSpan(24, 0, 0);
            }

            LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.HeroCanSign, false);
            // The notice is cleared first and then set again if any rule holds. 864000000000 ticks
            // is 24 hours, so a gap of more than a day between the next refresh and the last
            // sign-in means a sign-in is open.
            if ((LJUIDataSign.Instance.refreshTime.Value - playerMe.LastSigninTime).Ticks > 864000000000L)
            {
                LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.HeroCanSign, true);
            }
            else
            {
                // 获取奖励列表
                LJDtSignTab config = LJUIDataSign.Instance.GetAwardItem(LJTime.ServerTime.Month, playerMe.SigninTimes);
                if (config == null)
                    return;
                int doubleLevel = config.DoubleLevel;
                // 双倍奖励
                if (playerMe.SigninTimes != playerMe.SigninDouble && (int)playerMe.VipLevel >= doubleLevel && doubleLevel != 0)
                {
                    LJUIDataMain.Instance.SetNoticeType(LJUIDataMain.NoticeType.HeroCanSign, true);
                }
            }
        }

        public override void OnUpdate()
        {
            newTime = LJTime.ServerTime;
            // oldTime starts at MinValue, so the first call checks at once once the player record
            // is present.
            if (newTime - oldTime > TimeSpan.FromSeconds(10.0))
            {
                if (playerMe != null)
                {
                    CheckSignRedPoint();
                }
                oldTime = LJTime.ServerTime;
            }
        }
    }
}
