/*
 * Alliance world enroll table mapping string keys to enroll states.
 */
using System.Collections.Generic;

namespace Cymevel.MercenarySoldier2.Protocols {
    public class LJAllianceWorldEnrollInfoResultProtocol : LJClientReicveProtocolBase	  
	{
		/// <summary>
		/// 报名信息
		/// </summary>
		public Dictionary<string, LJAllianceWorldEnrollStateTypeEnum> EnrollInfo {get;set;}
	}

}
