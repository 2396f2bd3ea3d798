/*
 * Holds main-screen data: player summary values, shared callbacks and a table of red-dot notice
 * flags. Each NoticeType has one flag and one multicast callback in the Notice array. Register and
 * UnRegister edit the callback. SetNoticeType changes the flag and calls the callback only on a
 * real change, and GetNoticeTypeState reads the flag.
 */
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataMain : LJUIData
    {
        /// <summary>
        /// NoticeBegin and NoticeEnd are bounds only. Every accessor rejects them and anything
        /// outside them, and NoticeEnd also sizes the array at 23 entries.
        /// </summary>
        public enum NoticeType
        {
            NoticeBegin = -1,
            HeroCanEquip = 0, //可装备
            HeroCanUpSkill,   //可以装备升级
            SummonNewHero,    //召唤出新英雄
            HeroCanSign,      //签到
            HeroGetNewTask,   //新任务
            HeroGetNewDaily,  //新日常任务
            NewPrivateChat,   //新私聊
            NewEmail,         //新邮件
            ExpFight,         //经验副本挑战
            GoldFight,        //金币副本挑战
            IntellFight,      //智力副本挑战
            AgilityFight,     //敏捷副本挑战
            ChampFight,       //英雄副本挑战
            HardFight,        //精英副本挑战
            GodFight,         //神话副本挑战
            NewTreasureSilver,//探宝
            NewTreasureGold,  //钻石探宝
            NewTreasureSoul,  //精华探宝
            MallBox,          //商城礼包
            HasNewChat,       //聊天提示
            CanCallHero,      //可招募英雄
            ActivityChange,   //活动变化
            MessageBetweenComInfoPanel2ComposePanel,
            NoticeEnd,
        }
        /// <summary>
        /// This is a struct, so Notice entries are edited in place through the array index. Copying
        /// one into a local first would lose the change.
        /// </summary>
        public struct NoticeStateType
        {
            public bool state;
            public UICallBack CallBack;
        }
        /// <summary>
        /// All flags start false and all callbacks start null.
        /// </summary>
        private NoticeStateType[] Notice = new NoticeStateType[(int)NoticeType.NoticeEnd];
        private static LJUIDataMain handler = null;
        public static LJUIDataMain Instance
        {
            get
            {
                if (handler != null && handler.IsDispose == true)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataMain();
                }
                return handler;
            }
        }
        /// <summary>
        /// Adds to the multicast callback, so registering the same callback twice makes it run
        /// twice per change. Returns false for an out-of-range type.
        /// </summary>
        public bool Register(NoticeType type, UICallBack callback)
        {
            if (type <= NoticeType.NoticeBegin || type >= NoticeType.NoticeEnd)
            {
                return false;
            }
            Notice[(int)type].CallBack += callback;
            return true;
        }
        /// <summary>
        /// Removes one registration of the callback. Returns false only for an out-of-range type.
        /// </summary>
        public bool UnRegister(NoticeType type, UICallBack callback)
        {
            if (type <= NoticeType.NoticeBegin || type >= NoticeType.NoticeEnd)
            {
                return false;
            }
            Notice[(int)type].CallBack -= callback;
            return true;
        }
        public string name = string.Empty;
        public byte vipLevel = 0;
        public int level = 0;
        public long maxStren = 1;
        public long arenaMoney = 0;
        public long expeditionMoney = 0;
        public long mazeMoney = 0;
        public long diamond = 0;
        public long gold = 0;
        public long curStren = 0;
        public long exp = 0;

        public int heroLevel = 0;
        public int id = 0;
        public int allianceId = 0;
        public string allianceName = string.Empty;
        public int headIconId = 0;

        public int physicalRecoverTime = 0;
        public int physicalRecoverNumPerTime = 0;

        public int staminaPointRecoverTime = 0;
        public int staminaPointRecoverNumPerTime = 0;

        public int StaminaPoint;
        public int StaminaPointMax;
        /// <summary>
        /// Called by LJUIDataBuyPhysical after a purchase result updates the energy price.
        /// </summary>
        public UICallBack buyPhysicalCb = null;
        public UICallBack topMenuStateCallBack = null;
        public UICallBack CheckActivitySales = null; 

        /// <summary>
        /// Example: setting HasNewChat to true while it is false stores true and calls its callback
        /// with param. Setting true again does nothing. Setting false as the first call also does
        /// nothing, because flags start false.
        /// </summary>
        public void SetNoticeType(NoticeType type, bool value, object param = null)
        {
            if (type <= NoticeType.NoticeBegin || type >= NoticeType.NoticeEnd)
            {
                return;
            }
            if (value != Notice[(int)type].state)
            {
                Notice[(int)type].state = value;
                if (Notice[(int)type].CallBack != null)
                {
                    Notice[(int)type].CallBack(param);
                }
            }
        }

        /// <summary>
        /// Out-of-range types read as false.
        /// </summary>
        public bool GetNoticeTypeState(NoticeType type)
        {
            if (type <= NoticeType.NoticeBegin || type >= NoticeType.NoticeEnd)
            {
                return false;
            }
            return Notice[(int)type].state;
        }

        public int totalContribution;
        
        public int playerContribution;

        public int dayContribution;

        public System.Action UpdateAllianceInfo;
    }
}
