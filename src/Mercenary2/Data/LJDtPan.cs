using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// The gold-exchange wheel ("pan"): its state and the results of exchanging, starting,
    /// playing and taking the award.
    /// </summary>
    public class LJDtPan : LJData
    {
        public class QPPanInfoRes : LJDtOperationParam
        {
            public LJNetResGetPanInfo Res;
        }

        public class OPExchargeRes : LJDtOperationParam
        {
            public int CurrentValue;
            public int TodayNum;
        }

        public class OPOpenPanRes : LJDtOperationParam
        {
            public LJNetResOpenPan Res;
        }

        public class OPPlayRes : LJDtOperationParam
        {
            public LJNetResPanPlay Res;
        }

        public class OPGetRewardRes : LJDtOperationParam
        {
        }

        public LJNetResGetPanInfo PanInfo { get; protected set; }
        public int CurrentValue { get; protected set; }
        public int TodayNum { get; protected set; }
    }
}
