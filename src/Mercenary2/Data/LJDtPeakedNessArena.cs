/*
 * Client-side state for an arena mode, plus nested request and result classes for its network
 * exchanges. Each query or operation class pairs with a result class whose field carries the
 * decoded response. The outer class keeps counters, a cooldown time, three defending and three
 * challenging teams as lists of integer IDs, and lists for the top entries, war records and
 * challengers. Its methods read from these lists with bounds and index checks rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data.Net;

namespace Cymevel.Mercenary2.Data
{
	public class LJDtPeakedNessArena : LJData
	{
		/// <summary>
		/// Request classes with no fields carry no data beyond what their base type holds.
		/// </summary>
		public class QPPeakedNessArenaBase : LJDtQueryParam 
		{
			
		}

		public class OPPeakedNessArenaBaseResult : LJDtOperationParam 
		{
			public LJNetResPeakedNessBase Res;
			
		}

		public class QPPeakedNessArenaRanking : LJDtQueryParam 
		{
			
		}

		public class OPPeakedNessArenaRankingResult : LJDtOperationParam 
		{
			public LJNetResPeakedNessRanking Res;
		}

		public class QPPeakedNessArenaRecord : LJDtQueryParam 
		{
			
		}

		public class OPPeakedNessArenaRecordResult : LJDtOperationParam
		{
			public LJNetResPeakedNessRecord Res;
		}
		
		public class OPeakedNessTeamChange : LJDtQueryParam 
		{
			
		}
		public class OPPeakedNessTeamChangeResult : LJDtOperationParam
		{
			public LJNetResPeakedNessTeamChange Res;
		}
		
		public class OPPeakedChallengers : LJDtOperationParam 
		{
			
		}
		public class OPPeakedChallengersResult : LJDtOperationParam
		{
			public LJNetResPeakedChallengersResult Res;
		}
		
		public class OPPeakedGetAward : LJDtOperationParam 
		{
			
		}
		public class OPPeakedGetAwardResult : LJDtOperationParam
		{
			public LJNetResPeakedNessAward Res;
		}
		
		public class OPPeakedFight : LJDtQueryParam
		{
			/// <summary>
			/// Sent with the fight request as is; nothing in this class checks its range.
			/// </summary>
			public int Index;
		}
		public class OPPeakedFightResult : LJDtOperationParam 
		{
			public LJNetResPeakedNessFight Res;
			
		}
		
		public class OPPeakedResetCD : LJDtOperationParam 
		{
			
		}
		public class OPPeakedResetCDResult : LJDtOperationParam
		{
			public LJNetResPeakedResetCD Res;
		}
		
		public class OPPeakedBuyTick : LJDtOperationParam 
		{
			
		}
		public class OPPeakedBuytickResult : LJDtOperationParam
		{
			public LJNetResPeakedBuyTick Res;
		}

		public class OPPeakedNessUpdateEvent : LJDtOperationParam
		{
			
		}

		public class OPPeakTeamDefendHero : LJDtOperationParam
		{
			public int RecordIndex;
		}

		public class OPPeakTeamDefendHeroResult : LJDtOperationParam
		{
		}
	
		public class QPPeakedReplay : LJDtQueryParam 
		{
			
		}
		public class OPPeakRecordReplay : LJDtOperationParam
		{
			public int RecordIndex;
		}
		public class OPPeakRecordReplayResult : LJDtOperationParam
		{
			/// <summary>
			/// Stays null until a result is assigned, so readers must check it before use.
			/// </summary>
			public LJBattleReportInfo ReportInfo = null;
		}

		public class OPPeakedViewWarRecord : LJDtQueryParam 
		{
			
		}

		/// <summary>
		/// Starts at 5 before any server data replaces it.
		/// </summary>
		public int mRemainNum = 5;
		public int mRanking = 0; 
		public int mSublimeCoinNum;
		public DateTime mCoolDownTime;
		public int mTicketTimes = 0; 

		/// <summary>
		/// These are numbered from 0, but GetTeamMemberNum selects them with 1 to 3, so index 1
		/// reads DefendTeam0.
		/// </summary>
		public List<int> DefendTeam0 = new List<int>();
		public List<int> DefendTeam1 = new List<int>();
		public List<int> DefendTeam2 = new List<int>();

		/// <summary>
		/// Unlike the defend teams, these are numbered 1 to 3 and match GetTeamMemberNumChallger's
		/// index directly.
		/// </summary>
		public List<int> ChallgnerTeam1 = new List<int>();
		public List<int> ChallgnerTeam2 = new List<int>();
		public List<int> ChallgnerTeam3 = new List<int>();	
		public List<LJSublimeTopInfo> mTopMap = new List<LJSublimeTopInfo>();
		public List<LJWarRecodeInfo> mWarMap = new List<LJWarRecodeInfo>();
		public List<LJSublimeChallengeInfo> mChallengerMap = new List<LJSublimeChallengeInfo>();
		public LJPeakedArenaFightInfo mPeakedArenaFight = new LJPeakedArenaFightInfo();
		
		/// <summary>
		/// Returns null instead of throwing for an out-of-range index; with three records, -1 and 3
		/// both give null.
		/// </summary>
		public LJWarRecodeInfo GetRecord(int recordIndex)
		{
			if(recordIndex >= 0 && recordIndex < mWarMap.Count)
			{
				return mWarMap[recordIndex];
			}
			
			return null;
		}

		/// <summary>
		/// Counts only IDs greater than zero, so zeros and negatives count as empty slots. For
		/// example, DefendTeam0 = {12, 0, 7} with indx 1 gives 2. Any indx other than 1 to 3, or a
		/// null list, gives 0.
		/// </summary>
		public int GetTeamMemberNum(int indx)
		{
			if(indx == 1 && DefendTeam0!=null)
			{
				int num = 0;
				for(int i=0; i< DefendTeam0.Count; i++)
				{
					if(DefendTeam0[i] > 0)
						num ++;
				}
				return num;
			}
			else if(indx == 2 && DefendTeam1 != null)
			{
				int num = 0;
				for(int i=0; i< DefendTeam1.Count; i++)
				{
					if(DefendTeam1[i] > 0)
						num ++;
				}
				return num;
			}
			else if(indx == 3 && DefendTeam2!=null)
			{
				int num = 0;
				for(int i=0; i< DefendTeam2.Count; i++)
				{
					if(DefendTeam2[i] > 0)
						num ++;
				}
				return num;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Uses the same counting rule as GetTeamMemberNum on the challenger teams. For example,
		/// ChallgnerTeam2 = {0, 0, 5} with indx 2 gives 1.
		/// </summary>
		public int GetTeamMemberNumChallger(int indx)
		{
			
			if(indx == 1 && ChallgnerTeam1 != null)
			{
				int num = 0;
				for(int i=0; i< ChallgnerTeam1.Count; i++)
				{
					if(ChallgnerTeam1[i] > 0)
						num ++;
				}
				return num;
			}
			else if(indx == 2 && ChallgnerTeam2 != null)
			{
				int num = 0;
				for(int i=0; i< ChallgnerTeam2.Count; i++)
				{
					if(ChallgnerTeam2[i] > 0)
						num ++;
				}
				return num;
			}
			else if(indx == 3 && ChallgnerTeam3!=null)
			{
				int num = 0;
				for(int i=0; i< ChallgnerTeam3.Count; i++)
				{
					if(ChallgnerTeam3[i] > 0)
						num ++;
				}
				return num;
			}
			
			return 0;
		}
		
	}
}
