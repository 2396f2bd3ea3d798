/*
 * Declares the parameter types for platform switching: a local base query and its result, getting
 * a switch code, querying an account by type, account and channel, and switching with a code. Each
 * response type wraps the matching network response in Res, and the class holds no other state.
 */
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    public class LJDtSwitchPlatform : LJData
    {
        public class QPBase : LJDtQueryParam
        {
        }

        public class OPBaseRes : LJDtOperationParam
        {
        }

        public class OPSwitchPlatformGetCode : LJDtOperationParam
        {
        }

        public class OPSwitchPlatformGetCodeRes : LJDtOperationParam
        {
            public LJNetResSwitchPlatformGetCode Res;
        }

        public class OPSwitchPlatformQuery : LJDtOperationParam
        {
            public LJAccountTypeEnum AccountType;
            public string Account;
            public string ChannelId;
        }

        public class OPSwitchPlatformQueryRes : LJDtOperationParam
        {
            public LJNetResSwitchPlatformQuery Res;
        }

        public class OPSwitchPlatform : LJDtOperationParam
        {
            public string code;
        }

        public class OPSwitchPlatformRes : LJDtOperationParam
        {
            public LJNetResSwitchPlatform Res;
        }
    }
}
