namespace Cymevel.MercenarySoldier2.Protocols
{
    //事件触发类型
    public enum LJTaskEventTypeEnum
    {
        /// <summary>
        /// 关卡类
        /// </summary>
            /// <summary>
            /// 击杀类，即(m_nType == LJCurrencyEnum.ENUM_KILL) 做了注释
            /// </summary>
            FightPVE = 1,//1
            /// <summary>
            /// 通关类，即(m_nType == LJCurrencyEnum.ENUM_CLEARANCE) 做了注释
            /// </summary>
            PassMission,//2
            /// <summary>
            /// 完成关卡数量(m_nType==LJCurrencyEnum.ENUM_IS_FINISH)
            /// </summary>
            MissionNumber,//3
            /// <summary>
            /// 通过关卡类型(m_nType==LJCurrencyEnum.ENUM_IS_TYPE)
            /// </summary>
            PassMap,//4
            /// <summary>
            /// Values after an explicit number count up by one, so RandomMission is 5 and
            /// ActivityNumber is 6. Inserting a member shifts every later value and breaks stored
            /// or sent codes.
            /// </summary>
            RandomMission,//5
            ActivityNumber,//6

        /// <summary>
        /// 英雄类
        /// </summary>
            GetHero = 11,//获得英雄
            /// <summary>
            /// HeroQulityUp takes 12 from GetHero = 11. Members 13 to 15 are free before FightPVP
            /// restarts at 16.
            /// </summary>
            HeroQulityUp,//12

        /// <summary>
        /// 活动类
        /// </summary>
            FightPVP = 16,//16
            /// <summary>
            /// Expedition is 17. The client group restarts at 21, leaving 18 to 20 free.
            /// </summary>
            Expedition,//17

        /// <summary>
        /// 客户端自己行为类型
        /// </summary>
            CharLevelUp = 21,//21
            /// <summary>
            /// GoldChange through ExclusiveRob run from 22 to 30 in declaration order, and
            /// AllianceMap ends the group at 31. Add new members only at the end.
            /// </summary>
            GoldChange,//22
            BoxDraw,//23
            SkillUp,//24
            EquStrengthen,//25
            Labyrinth,//26
            FriendPresentXdl,//27
            Share,//28
            GameGrade,//29
            ExclusiveRob,//30
            /// <summary>
            /// 大地图交战胜利
            /// </summary>
            AllianceMap,//31

        /// <summary>
        /// 服务器触发行为
        /// </summary>
            AwardXdl = 100,//100
            /// <summary>
            /// Server-triggered values continue from AwardXdl = 100, so VipMonthCard is 101 and
            /// SweepTicket is 102.
            /// </summary>
            VipMonthCard,//101
            SweepTicket,//102
            /// <summary>
            /// 系统每天触发
            /// </summary>
            TimeTrigger,//103
            /// <summary>
            /// 资源掠夺券满
            /// </summary>
            ResRobTicket,//104
            /// <summary>
            /// 看广告
            /// </summary>
            RewardVideo,//105
            /// <summary>
            /// 大月卡
            /// </summary>
            BigMonthCard,//106
            /// <summary>
            /// A main task whose Go button leads to the screen where it is done.
            /// </summary>
            TaskGotoEvent,//107
    }
}
