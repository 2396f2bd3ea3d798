/*
 * Owns a cache of data objects keyed by a byte id and dispatches query, operation and
 * change-handler messages to them, building each object on first use in CreateData. Config ids
 * depend on an index table. Until it loads, lookups for them yield a shared no-op object, queries
 * against it are queued, and the first such query starts loading the index. When the index
 * arrives, the queue is replayed against real objects. Network-backed objects share one
 * LJNetManager that Initialize creates and Update ticks, and no message is handled until
 * Initialize succeeds.
 */
using System;
using System.Collections.Generic;

using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.Internal;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Data.ProtectedData;


namespace Cymevel.Mercenary2.Data.Manager
{
	/// <summary>
	/// Routes data messages to per-id data objects, creating them lazily. Config ids 1 to 180 wait
	/// until the config index table has loaded.
	/// </summary>
	public sealed class LJDataManager : IMsgHandler
	{
		#region constants
		/// <summary>
		/// Index table state: set to None by InitCfgInfoCfg, Preparing while the index loads, and
		/// Ok once it has loaded.
		/// </summary>
		private enum CfgInfoStateEnum : byte
		{
			None,
			Preparing,
			Ok
		}
		#endregion

		#region fields
		/// <summary>
		/// Set only when both init steps succeed. HandleMsg and Update do nothing until then, and a
		/// later Initialize call returns at once.
		/// </summary>
		private bool inited;

		/// <summary>
		/// Config queries that arrived before the index loaded, kept in arrival order and replayed
		/// by OnCfgInfoCfgQueried.
		/// </summary>
		private List<WaitingQueryMsg> waitingQueryCfgMsg;

		/// <summary>
		/// Shared no-op object that GetData hands out for config ids while the index is not loaded.
		/// HandleQueryMsg compares against it by reference to decide whether to queue. It is set to
		/// null once the index loads, so no real object can match it.
		/// </summary>
		private LJPDtDummy dummyCfg;
        /// <summary>
        /// Cache of created objects by id. The no-op object and null results are never stored, so
        /// those ids are built again on the next message.
        /// </summary>
        private Dictionary<byte, LJIProtectedData> datas;

		/// <summary>
		/// Index table; CreateData reads each config object's resource id from it by data id.
		/// </summary>
		private LJPDtCfgInfoCfg cfgInfoCfg;
		private CfgInfoStateEnum cfgInfoState;

        /// <summary>
        /// Shared network manager, handed to every object CreateData builds that implements
        /// LJIPDtNet.
        /// </summary>
        private LJNetManager netMgr;

		#endregion

		#region common methods
		/// <summary>
		/// Runs InitMsg then InitDatas. A false from either leaves inited unset, so the call can be
		/// retried.
		/// </summary>
		public bool Initialize()
		{
			if (inited)
			{
				return true;
			}

			if (!InitMsg())
			{
				return false;
			}

			if (!InitDatas())
			{
				return false;
			}

			inited = true;
			return true;
		}

		/// <summary>
		/// Ticks the network manager once per call; it is a no-op before Initialize succeeds.
		/// </summary>
		public void Update()
		{
			if (!inited)
			{
				return;
			}

            netMgr.Update();
		}

		#endregion

		/// <summary>
		/// A deferred config query: the original sender and message, kept so the query, including
		/// its handler, can be reissued unchanged.
		/// </summary>
		class WaitingQueryMsg 
		{
			public object Sender { get; set; }
			public LJMsgDtQuery Arg { get; set; }
		}

		/// <summary>
		/// Every member is empty, so operations and change-handler messages that reach it are
		/// discarded. Only queries are rescued, by HandleQueryMsg's reference check before any call
		/// on it.
		/// </summary>
		private class LJPDtDummy : LJIProtectedData
		{
			public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
			{
			}

			public void SetQueryResult(List<LJDtOperationParam> operationParams)
			{
			}

			public void Change(List<LJDtOperationParam> operationParams)
			{
			}

			public void SetChangeResult(List<LJDtOperationParam> operationParams)
			{
			}

			public void AddChangeHandler(DataChangeHandler handler)
			{
			}

			public void DelChangeHandler(DataChangeHandler handler)
			{
			}
		}

		private bool InitMsg()
		{
			waitingQueryCfgMsg = new List<WaitingQueryMsg>();

			return true;
		}

		/// <summary>
		/// Entry point for data messages. It dispatches on the runtime message type and ignores
		/// unrecognized types, as well as every message that arrives before Initialize succeeds.
		/// </summary>
		public void HandleMsg(object sender, LJMsgArgs arg)
		{
			if (!inited)
			{
				return;
			}

			if (arg is LJMsgDtQuery)
			{
				HandleQueryMsg(sender, arg as LJMsgDtQuery);
			}
			else if (arg is LJMsgDtOperation)
			{
				HandleOperationMsg(sender, arg as LJMsgDtOperation);
			}
			else if (arg is LJMsgDtAddChangeHandler)
			{
				HandleAddChangeHandlerMsg(sender, arg as LJMsgDtAddChangeHandler);
			}
			else if (arg is LJMsgDtDelChangeHandler)
			{
				HandleDelChangeHandlerMsg(sender, arg as LJMsgDtDelChangeHandler);
			}
		}

		private void HandleQueryMsg(object sender, LJMsgDtQuery arg)
		{
			// Empty or missing parameter lists are dropped before lookup, so no object is created
			// for them.
			if (arg.QueryParams == null ||
				arg.QueryParams.Count < 1)
			{
				return;
			}

			LJIProtectedData data = GetData(arg.DataId);
			if (data == null)
			{
				return;
			}
			
			// The id is a config id whose index is not loaded yet, so the query is queued. Only
			// the first queued query, while the state is None, starts loading; later ones just
			// wait during Preparing.
			if (data == dummyCfg)
			{
				waitingQueryCfgMsg.Add(new WaitingQueryMsg { Sender = sender, Arg = arg });
				if (cfgInfoState == CfgInfoStateEnum.None)
				{
					PrepareCfgInfoCfg();
				}
			}
			else
			{
				// The result comes back through the handler carried in the message, whenever the
				// object delivers it.
				data.Query(arg.QueryParams, arg.Handler);
			}

		}

		private void HandleOperationMsg(object sender, LJMsgDtOperation arg)
		{
			if (arg.OperationParams == null ||
				arg.OperationParams.Count < 1)
			{
				return;
			}

			LJIProtectedData data = GetData(arg.DataId);

			if (data != null)
			{
				// The two result message kinds are tested first, and any other operation message
				// is treated as a change request. For a config id before the index loads, all
				// three calls land on the no-op object and are lost.
				if (arg is LJMsgDtOpSetQueryResult)
				{
					data.SetQueryResult(arg.OperationParams);
				}
				else if (arg is LJMsgDtOpSetChangeResult)
				{
					data.SetChangeResult(arg.OperationParams);
				}
				else
				{
					data.Change(arg.OperationParams);
				}
			}
		}

		/// <summary>
		/// Handler registration is not queued: before the index loads, a config id's handler goes
		/// to the no-op object and is never attached.
		/// </summary>
		private void HandleAddChangeHandlerMsg(object sender, LJMsgDtAddChangeHandler arg)
		{
		    LJIProtectedData data = GetData(arg.DataId);

			if (data != null)
			{
				data.AddChangeHandler(arg.Handler);
			}
		}

		private void HandleDelChangeHandlerMsg(object sender, LJMsgDtDelChangeHandler arg)
		{
		    LJIProtectedData data = GetData(arg.DataId);

			if (data != null)
			{
				data.DelChangeHandler(arg.Handler);
			}
		}

		/// <summary>
		/// The cache and the no-op object are created before the network step. A failed network
		/// init makes Initialize return false.
		/// </summary>
		private bool InitDatas()
		{
			datas = new Dictionary<byte, LJIProtectedData>();

			if (!InitCfgInfoCfg())
			{
				return false;
			}

			if (!InitNet())
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// Returns the cached object or builds one. Example: a query for config id 10 before the
        /// index loads gets the no-op object, which is not cached. After loading, the same id
        /// builds a real LJPDtHeroCfg, which is then cached and reused by later messages for 10.
        /// </summary>
        private LJIProtectedData GetData(byte dataId)
		{
			LJIProtectedData data;
			if (!datas.TryGetValue(dataId, out data))
			{
				data = CreateData(dataId);
				if (data != null && data != dummyCfg)
				{
					datas[dataId] = data;
				}
			}

			return data;
		}

		private bool InitCfgInfoCfg()
		{
			// Only resets the state and makes a fresh no-op object; the index itself is loaded
			// lazily by PrepareCfgInfoCfg.
			cfgInfoState = CfgInfoStateEnum.None;

			dummyCfg = new LJPDtDummy();

			return true;
		}

		private void PrepareCfgInfoCfg()
		{
			cfgInfoCfg = new LJPDtCfgInfoCfg();

			// State moves to Preparing before the query, so config queries arriving meanwhile are
			// queued instead of starting another load.
			cfgInfoState = CfgInfoStateEnum.Preparing;
			cfgInfoCfg.SetResId(3);
			List<LJDtQueryParam> qps = new List<LJDtQueryParam>();
			// Asks for every row of the index through a QPAll query; completion arrives in
			// OnCfgInfoCfgQueried.
			qps.Add(new LJData.QPAll());
			cfgInfoCfg.Query(qps, OnCfgInfoCfgQueried);
		}

		private void OnCfgInfoCfgQueried(LJData data)
		{
			// If the result is not an LJPDtCfgInfoCfg, this returns with the state still Preparing
			// and the queue untouched.
			cfgInfoCfg = data as LJPDtCfgInfoCfg;
			if (cfgInfoCfg == null)
			{
				return;
			}

			cfgInfoState = CfgInfoStateEnum.Ok;
			// The no-op object is dropped before replay, and the state is already Ok. Each
			// replayed query therefore resolves to a real object through CreateData instead of
			// being queued again.
			dummyCfg = null;

			// The count is read once; replay cannot add entries because the state is already Ok.
			for (int i = 0, end = waitingQueryCfgMsg.Count; i < end; ++i)
			{
				HandleQueryMsg(waitingQueryCfgMsg[i].Sender, waitingQueryCfgMsg[i].Arg);
			}
			waitingQueryCfgMsg.Clear();
		}

		private bool InitNet()
		{
            netMgr = new LJNetManager();

			// Its Initialize result decides whether data init succeeds.
			return netMgr.Initialize();
		}

        private void PrepareNet()
        {
        }

        public void SetNetMgr(LJResUpdateManager mgr)
        {
            // Shares this manager's network manager with the resource update manager; it passes
            // null if called before Initialize.
            mgr.NetMgr = netMgr;
        }

        /// <summary>
        /// Create internal data by dataId.
        /// </summary>
        private LJIProtectedData CreateData(byte dataId)
		{
			// Ids 1 to 180 are config tables and need the index for their resource id; 181 is
			// level loading, which is local data and does not wait for the index.
			if (dataId >= 1 && dataId < LJDataGlobal.IdDtLevelLoading && cfgInfoState != CfgInfoStateEnum.Ok)
			{
				// Every config id gets the no-op object here, even one with no matching type
				// below, so such queries are queued too.
				return dummyCfg;
			}

			// An id matched by no branch leaves data null, which GetData does not cache and the
			// handlers ignore.
			LJIProtectedData data = null;

			if (dataId == 182)
			{
				data = new LJPDtGameInfo();
			}
			else if (dataId == 181)
			{
				data = new LJPDtLevelLoading();
			}
            else if (dataId == 183)
            {
                data = new LJPDtLogin();
            }
            else if (dataId == 184)
            {
                data = new LJPDtPlayerMe();
            }
            else if (dataId == 185)
            {
                data = new LJPDtPVEFight();
            }
            else if (dataId == 187)
            {
                data = new LJPDtShop();
            }
            else if (dataId == 186)
            {
                data = new LJPDtError();
            }
            else if (dataId == 188)
            {
                data = new LJPDtArena();
            }
            else if (dataId == 201)
            {
                data = new LJPDtArenaFight();
            }
            else if (dataId == 189)
            {
                data = new LJPDtTask();
            }
            else if (dataId == 190)
            {
                data = new LJPDtExpedition();
            }
            else if (dataId == 191)
            {
                data = new LJPDtGuide();
            }
            else if (dataId == 192)
            {
                data = new LJPDtStory();
            }
            else if (dataId == 194)
            {
                data = new LJPDtFunctionTips();
            }
			else if (dataId == 195)
			{
				data = new LJPDtAlliance();
			}
			else if (dataId == 199)
			{
				data = new LJPDtMazeLogic();
			}
			else if (dataId == 200)
			{
				data = new LJPDtFriends();
			}
			else if (dataId == 202)
			{
				data = new LJPDtAllianceTuitu();
			}
			else if (dataId == 204)
			{
				data = new LJPDtPlunder();
			}
			else if (dataId == 1)
			{
                data = new LJPDtGameMasterCfg();
            }
            else if (dataId == 2)
            {
                data = new LJPDtSceneCfg();
            }
			else if (dataId == 3)
            {
                data = new LJPDtUICfg();
            }
            else if (dataId == 4)
            {
                data = new LJPDtSkillCfg();
            }
            else if (dataId == 5)
            {
                data = new LJPDtBattleSkillCfg();
            }
			else if (dataId == 6)
			{
				data = new LJPDtSkillActionCfg();
			}
			else if (dataId == 7)
			{
				data = new LJPDtBuffCfg();
			}
            else if (dataId == 8)
            {
                data = new LJPDtMapCfg();
            }
            else if (dataId == 9)
            {
                data = new LJPDtMissionCfg();
            }
            else if (dataId == 10)
            {
                data = new LJPDtHeroCfg();
            }
            else if (dataId == 11)
            {
                data = new LJPDtHeroLevelCfg();
            }
            else if (dataId == 12)
            {
                data = new LJPDtEquipCfg();
            }
            else if (dataId == 13)
            {
                data = new LJPDtMailCfg();
            }
            else if (dataId == 14)
            {
                data = new LJPDtMonsterCfg();
            }
            else if (dataId == 15)
            {
                data = new LJPDtMonsterTeamCfg();
            }
            else if (dataId == 16)
            {
                data = new LJPDtPItemCfg();
            }
            else if (dataId == 17)
            {
                data = new LJPDtCLanguageCnCfg();
            }
            else if (dataId == 18)
            {
                data = new LJPDtPNumberSettingCfg();
            }
            else if (dataId == 19)
            {
                data = new LJPDtPCharLevelSettingCfg();
            }
			else if (dataId == 21)
			{
				data = new LJPDtCalculateCfg();
			}
			else if (dataId == 20)
            {
                data = new LJPDtCUIPanelMutexCfg();
            }
			else if (dataId == 22)
			{
				data = new LJPDtCharFaceCfg();
			}
            else if (dataId == 23)
            {
                data = new LJPDtShopGoodsCfg();
            }
            else if (dataId == 24)
            {
                data = new LJPDtShopMatchCfg();
            }
            else if (dataId == 25)
            {
                data = new LJPDtShopExpeditionCfg();
            }
            else if (dataId == 26)
            {
                data = new LJPDtShopSettingCfg();
            }
            else if (dataId == 27)
            {
                data = new LJPDtSignCfg();
            }
            else if (dataId == 51)
            {
                data = new LJPDtShopMysticCastleCfg();
            }
            else if (dataId == 31)
            {
                data = new LJPDtArenaRobotCfg();
            }
            else if (dataId == 32)
            {
                data = new LJPDtArenaRewardCfg();
            }
            else if (dataId == 28)
            {
                data = new LJPDtActivityMissionCfg();
            }
            else if (dataId == 29)
            {
                data = new LJPDtVipPayCfg();
            }
            else if (dataId == 30)
            {
                data = new LJPDtVipCfg();
            }
            else if (dataId == 33)
            {
                data = new LJPDtBoxCfg();
            }
            else if (dataId == 34)
            {
                data = new LJPDtTaskMainCfg();
            }
            else if (dataId == 35)
            {
                data = new LJPDtTaskDailyCfg();
            }
            else if (dataId == 36)
            {
                data = new LJPDtDropBagCfg();
            }
            else if (dataId == 37)
            {
                data = new LJPDtFunctionOpenCfg();
            }
            else if (dataId == 38)
            {
                data = new LJPDtGuideTriggerCfg();
            }
            else if (dataId == 39)
            {
                data = new LJPDtExpeditionMissionCfg();
            }
            else if (dataId == 40)
            {
                data = new LJPDtShopSpecialCfg();
            }
            else if (dataId == 41)
            {
                data = new LJPDtStorySettingCfg();
            }
            else if (dataId == 193)
            {
                data = new LJPDtPan();
            }
			else if (dataId == 42)
			{
				data = new LJPDtAllianceTuituCfg();
			}
			else if (dataId == 43)
			{
				data = new LJPDtAllianceMasterCfg();
			}else if (dataId == 44)
			{
				data = new LJPDtAllianceIconCfg();
			}else if (dataId == 45)
			{
				data = new LJPDtModelCfg();
			}else if (dataId == 46)
			{
				data = new LJPDtReplaceWorldCfg();
			}
			else if (dataId == 197)
            {
                data = new LJPDtVipPay();
            }
            else if (dataId == 47)
            {
                data = new LJPDtCRandomNameCfg();
            }
			else if (dataId == 48)
			{
				data = new LJPDtCreateCharSettingCfg();
			}
			else if (dataId == 49)
			{
				data = new LJPDtMysticCastleCfg();
			}
			else if (dataId == 50)
			{
				data = new LJPDtPlatFormCfg();
			}
			else if (dataId == 52)
			{
				// Ids 17 and 52 both build an LJPDtCLanguageCnCfg. Each is a separate cached
				// object whose resource id comes from its own index row.
				data = new LJPDtCLanguageCnCfg();
			}
			else if (dataId == 53)
			{
				data = new LJPDtCFontsSettingCfg();
			}
			else if (dataId == 54)
			{
				data = new LJPDtHeroStarPieceCfg();
			}
			else if (dataId == 203)
			{
				data = new LJPDtSwitchPlatform();
			}else if (dataId == 66)
			{
				data = new LJPDtShopAllianceCfg();
			}else if (dataId == 72)
			{
				data = new LJPDtShopResourceWarCfg();
			}else if (dataId == 205)
			{
				data = new LJPDtPeakedNessArena();
			}else if (dataId == 71)
			{
				data = new LJPDtShopPeakNessCfg();
			}
			else if (dataId == 76)
			{
				data = new LJPDtAllianceTechnologyCfg();
			}
			else if (dataId == 68)
			{
				data = new LJPDtAchievementCfg();
			}
			else if (dataId == 206)
			{
				data = new LJPDtTestArena();
			}
			else if (dataId == 207)
			{
				data = new LJPDtAward();
			}else if (dataId == 209)
			{
				data = new LJPDtResourceFight();
			}
			else if (dataId == 77)
			{
				data = new LJPDtHeroContactCfg();
			} else if (dataId == 208)
            {
                data = new LJPDtHeroComment();
            }
			else if (dataId == 196)
			{
				data = new LJPDtAllianceBattle();
			}

			// A config object takes its resource id from the index row for the same data id;
			// without a row, no resource id is set. A network object gets the shared manager
			// instead. An object implementing both interfaces is treated only as config.
			if (data is LJIPDtConfig)
			{
				LJDtCfgInfoTab cfgInfoTab = cfgInfoCfg.GetTab(dataId) as LJDtCfgInfoTab;
				if (cfgInfoTab != null)
				{
					(data as LJIPDtConfig).SetResId(cfgInfoTab.ResId);
				}
			}
			else if (data is LJIPDtNet)
			{
				(data as LJIPDtNet).SetNetManager(netMgr);
			}

			return data;
		}
		/// <summary>
		/// Empties the cache only. The index state stays Ok, so recreated config objects are built
		/// directly without queuing.
		/// </summary>
		public void DestroyData()
		{
			datas.Clear ();
		}
	}
}
