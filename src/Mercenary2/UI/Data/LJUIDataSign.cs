/*
 * Holds the shared state for the daily sign-in screens. SignItem is one display row per reward
 * day. LJMonthAward maps a day number to its sign-in table row. LJUIDataSign is the lazily created
 * singleton that keeps the player's sign-in counters, the built signList, the month-to-award map
 * and the tip-window placement, which the sign-in logic and panels read and write. Lookups return
 * null on a miss, except GetMonthAward, which creates and stores an empty month on demand.
 */
using System.Collections.Generic;

namespace Cymevel.Mercenary2.UI.Data
{
    public class SignItem
    {
        public string AwardName = string.Empty;    //奖品的名字
        public string AwardDesc = string.Empty;    //奖品的描述
        public string AwardMoney = string.Empty;      //奖品售价
        public ushort SignTime;        //奖品的编号
        public ushort AwardReqLevel = 1; //物品的需求等级
        public ushort AwardType;//奖品类型
        public ushort AwardID;//奖品ID
        public ushort AwardNum;//奖品数量
        public ushort DoubleLevel;//奖品翻倍要求
        public int IconId;//物品图标
        public byte IconType;//物品图标类型

        public byte ItemQuality = 1;       //物品品级
        public bool canSign = false;//是否可签到
        public bool needPay = false;//是否需要补签
        public Cymevel.Mercenary2.Data.DropGoodTypeEnum signIconType;//物品类型
    }


    public class LJMonthAward
    {
        /// <summary>
        /// Keyed by day of month, since GetAwardItem passes its nDay argument straight to GetTab.
        /// </summary>
        public Dictionary<int, Cymevel.Mercenary2.Data.LJDtSignTab> orgSignData = new Dictionary<int, Cymevel.Mercenary2.Data.LJDtSignTab>();
        public int Times { get; set; }

        /// <summary>
        /// TryGetValue leaves tab null on a missing key, so an absent day yields null rather than
        /// throwing.
        /// </summary>
        public Cymevel.Mercenary2.Data.LJDtSignTab GetTab(int SignID)
        {
            Cymevel.Mercenary2.Data.LJDtSignTab tab = null;
            if (null != orgSignData)
            {
                orgSignData.TryGetValue(SignID, out tab);
            }

            return tab;
        }

    }
    //在该LJUIData基类中添加指向子类实例的静态变量;添加public 变量来存储数据
    public class LJUIDataSign : LJUIData// 签到数据
    {
        //保存指
        private static LJUIDataSign handler = null;

        /// <summary>
        /// If the cached instance reports IsDispose, it is dropped and a fresh one with default
        /// field values is built, so a reference taken before disposal no longer matches Instance.
        /// </summary>
        public static LJUIDataSign Instance
        {
            get
            {
                //防止数据因未知的操作而被销毁过，重建
                if (handler != null && handler.IsDispose)
                    handler = null;
                if (handler == null)
                    handler = new LJUIDataSign();
                return handler;
            }
        }

        public bool IsInitalized = false;           //按钮是否初始化

        public int signinTimes;
        public int signinDouble;
        /// <summary>
        /// Selected index into signList; -1 means nothing is selected, and OnItemClick range-checks
        /// it before use.
        /// </summary>
        public int itemIndex = -1;
        public int vipLevel;
        public int Days = -1;//当月天数
        public System.DateTime lastSigninTime = new System.DateTime(1990, 10, 14);//最近签到时间
        public System.DateTime? refreshTime = new System.DateTime(1990, 10, 14);//签到时间刷新时间
        public short awardDoubleItem = -1;//获得翻倍奖励物品
        public string itemKey = string.Empty;
        public List<SignItem> signList = new List<SignItem>();
        /// <summary>
        /// Keyed by month number as DateTime.Month gives it (1 to 12); OnGetSignItem looks months
        /// up with dtNow.Month.
        /// </summary>
        public Dictionary<int, LJMonthAward> orgSignData = new Dictionary<int, LJMonthAward>();

        /// <summary>
        /// Looks up the month first and then the day, returning null if either is absent; unlike
        /// GetMonthAward it never inserts anything.
        /// </summary>
        public Mercenary2.Data.LJDtSignTab GetAwardItem(int nMonth, int nDay)
        {
            LJMonthAward monthaward = null;
            orgSignData.TryGetValue(nMonth, out monthaward);
            if (null != monthaward)
            {
                return monthaward.GetTab(nDay);
            }

            return null;
        }
        /// <summary>
        /// Get-or-create: a missing month gets an empty LJMonthAward added, which also raises
        /// orgSignData.Count, the value OnDataQuery checks before building the list.
        /// </summary>
        public LJMonthAward GetMonthAward(int nMonth)
        {
            LJMonthAward monthly = null;
            orgSignData.TryGetValue(nMonth, out monthly);
            if (monthly == null)
            {
                monthly = new LJMonthAward();
                orgSignData.Add(nMonth, monthly);
            }
            return monthly;
        }

        public UnityEngine.Vector3 TipsPosition; //提示弹出位置
        public bool TipsShow = false;            //是否显示签到提示
        public WordsTipsType wordsTipsType; //文字提示类型

        public UnityEngine.Vector3 IconScreenPosition; // 当前提示点击的ICON坐标
        public UnityEngine.Vector2 IconSize;            //ICON图片大小
        public UnityEngine.Vector3 TipsPanelInitPos;    //设置的默认数据源面板位置
        public UnityEngine.Vector3 TipsPanelInitLocalPos; //设置Tips Panel 的坐标
        public Cymevel.MercenarySoldier2.Protocols.LJDropDownEnum downType; //窗口展开方向

        public bool ShowCanEquipHeros = false;//标志可穿戴装备英雄列表的显示

        public LJUIData.UICallBack OnHideCallBack { get; set; } // 供VIP操作接口UI隐藏后返回之前点击的UI界面
    }
}
