/*
 * Routes resource-point fight requests to the server and turns the server's replies into stored
 * state or notices for listeners. The constructor registers three handler parts, keyed by
 * parameter type, that share this object as their data. The public Query and Change calls lead to
 * the parts sending network requests through netMgr, so SetNetManager has to run first.
 * SetQueryResult and SetChangeResult carry server replies back: query replies overwrite fields
 * here or in the LJUIDataResourceFight singleton and raise OnSetQueryResult, while change replies
 * are rebuilt as Notice parameters and handed to OnSetChangeResult.
 */
namespace Cymevel.Mercenary2.Data.ProtectedData
{
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;

/// <summary>
/// Protected(受保护）类
/// (使用时不能加入到顶层WIN管理中，这个保护了DtOperationParam_XXX一级的数据，例如参数的设置不能直接操作当前成员，需要放在DtOPerationParam中转换再操作)
/// （可以通过把这个类型加入dataWIN顶层管理相关接口实现数据的保护从而实现数据的安全性，例如：OnSetQueryResult、OnSetChangeResult ）
/// </summary>
public class LJPDtResourceFight : LJDtResourceFight, LJIPDtNet, LJIProtectedData
{
    /// <summary>
    /// One PartResourceFight instance is registered for the info query and for the request, reply
    /// and notice types of every resource action except rob and grab. Registering the same instance
    /// under many keys means all of those types share one handler.
    /// </summary>
    public LJPDtResourceFight()
    {
        PartResourceFight partResourceFight = new PartResourceFight(this);
				parts[typeof(QPCharResourceInfo)] = partResourceFight;
				parts[typeof(OPCharResourceInfoRes)] = partResourceFight;
				parts[typeof(OPCharResourceGrabEnd)] = partResourceFight;
				parts[typeof(OPCharResourceGrabEndRes)] = partResourceFight;
				parts[typeof(OPCharResourceGrabEndNotice)] = partResourceFight;
				parts[typeof(OPCharResourceBuyGrabNum)] = partResourceFight;
				parts[typeof(OPCharResourceBuyGrabNumRes)] = partResourceFight;
				parts[typeof(OPCharResourceBuyGrabNumNotice)] = partResourceFight;
				parts[typeof(OPCharResourceIncreaseOutPut)] = partResourceFight;
				parts[typeof(OPCharResourceIncreaseOutPutRes)] = partResourceFight;
				parts[typeof(OPCharResourceIncreaseOutPutNotice)] = partResourceFight;
				parts[typeof(OPCharResourceOpenDefend)] = partResourceFight;
				parts[typeof(OPCharResourceOpenDefendRes)] = partResourceFight;
				parts[typeof(OPCharResourceOpenDefendNotice)] = partResourceFight;
				parts[typeof(OPCharResourceDelayExplore)] = partResourceFight;
				parts[typeof(OPCharResourceDelayExploreRes)] = partResourceFight;
				parts[typeof(OPCharResourceDelayExploreNotice)] = partResourceFight;
				parts[typeof(OPCharResourceAddDefendItem)] = partResourceFight;
				parts[typeof(OPCharResourceAddDefendItemRes)] = partResourceFight;
				parts[typeof(OPCharResourceAddDefendItemNotice)] = partResourceFight;
				parts[typeof(OPCharResourceAbandon)] = partResourceFight;
				parts[typeof(OPCharResourceAbandonRes)] = partResourceFight;
				parts[typeof(OPCharResourceAbandonNotice)] = partResourceFight;
				parts[typeof(OPCharResourceHarvest)] = partResourceFight;
				parts[typeof(OPCharResourceHarvestRes)] = partResourceFight;
				parts[typeof(OPCharResourceHarvestNotice)] = partResourceFight;
				parts[typeof(OPCharResourceRobEnd)] = partResourceFight;
				parts[typeof(OPCharResourceRobEndRes)] = partResourceFight;
				parts[typeof(OPCharResourceRobEndNotice)] = partResourceFight;
				parts[typeof(OPCharResourceWarRecode)] = partResourceFight;
				parts[typeof(OPCharResourceWarRecodeRes)] = partResourceFight;
				parts[typeof(OPCharResourceWarRecodeNotice)] = partResourceFight;
				parts[typeof(OPCharResourceGetWarInfo)] = partResourceFight;
				parts[typeof(OPCharResourceGetWarInfoRes)] = partResourceFight;
				parts[typeof(OPCharResourceGetWarInfoNotice)] = partResourceFight;
				parts[typeof(OPCharResourceGrabCheck)] = partResourceFight;
				parts[typeof(OPCharResourceGrabCheckRes)] = partResourceFight;
				parts[typeof(OPCharResourceGrabCheckNotice)] = partResourceFight;
		// Rob and grab get their own parts, and each registers only its request and reply types.
		PartResourceRob partResourceRob = new PartResourceRob(this);
				parts[typeof(OPCharResourceRob)] = partResourceRob;
				parts[typeof(OPCharResourceRobRes)] = partResourceRob;
		PartResourceGrab partResourceGrab = new PartResourceGrab(this);
				parts[typeof(OPCharResourceGrab)] = partResourceGrab;
				parts[typeof(OPCharResourceGrabRes)] = partResourceGrab;
    }
    #region LJIPDtNet成员
    /// <summary>
    /// The parts call netMgr.SendRequest without a null check, so a Query or Change issued before
    /// this call would throw a NullReferenceException.
    /// </summary>
    public void SetNetManager(LJNetManager netMgr)
    {
        this.netMgr = netMgr;
    }
    #endregion
    #region LJIPDtClientDataManage 成员
    /// <summary>
    /// Query and Change start server requests; SetQueryResult and SetChangeResult are the entry
    /// points for the matching server replies.
    /// </summary>
    public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
    {
        QueryImp(queryParams, queryHandler);
    }
    public void SetQueryResult(List<LJDtOperationParam> operationParams)
    {
        SetQueryResultImp(operationParams);
    }
    public void Change(List<LJDtOperationParam> operationParams)
    {
        ChangeImp(operationParams);
    }
    public void SetChangeResult(List<LJDtOperationParam> operationParams)
    {
        SetChangeResultImp(operationParams);
    }
    public void AddChangeHandler(DataChangeHandler handler)
    {
        AddChangeHandlerImp(handler);
    }
    public void DelChangeHandler(DataChangeHandler handler)
    {
        DelChangeHandlerImp(handler);
    }
    /// <summary>
    /// Builds one hero per entry of parsePlayer.Heroes, using index i into Heroes and HeroDetails
    /// in parallel. It returns null rather than an empty list when the player or either list is
    /// missing, or when the two counts differ, because a count mismatch would pair a hero with the
    /// wrong details. Callers store the result as-is, so a hero list can end up null.
    /// </summary>
    public List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
    {
        if (parsePlayer == null)
        {
            return null;
        }
        if (parsePlayer.Heroes == null || parsePlayer.HeroDetails == null)
        {
            return null;
        }
        if (parsePlayer.Heroes.Count != parsePlayer.HeroDetails.Count)
        {
            return null;
        }

        // The units are deserialized once for the whole player and the same dictionary is passed
        // to every per-hero parse.
        Dictionary<Int32, LJGameLivingAbstarct> heroUnit = LJStringConvertPlayer.Deserialize(parsePlayer);
        List<LJDtHero> result = new List<LJDtHero>();
        for (int i = 0; i < parsePlayer.Heroes.Count; i++)
        {
            LJPDtHero pdtHero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, heroUnit);
            // Each hero is stamped with the owning player's id and name so that the list can be
            // told apart from the opponent's.
            pdtHero.charID = parsePlayer.Player.CharId;
            pdtHero.charName = parsePlayer.Player.CharName;
            result.Add(pdtHero);
        }
        // Sorts ascending by stand position, so positions 3, 1, 2 come out as 1, 2, 3. List.Sort
        // is not stable, so heroes with equal positions may come out in any order.
        result.Sort(delegate(LJDtHero hero1, LJDtHero hero2)
        {
            return hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition);
        });
        return result;
    }   
    #endregion

    //-----基本IO部分《一》 {
    protected class PartResourceFight : Part
    {
        public PartResourceFight(LJData data) : base(data) { }
        protected override void QueryImp(LJDtQueryParam param)
        {
            // The cast recovers the owning object, which the constructor passes in as this.
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
            // Only QPCharResourceInfo leads to a request; any other query type registered to this
            // part returns without sending anything.
            if (param is QPCharResourceInfo)
            {
                QPCharResourceInfo pParam = param as QPCharResourceInfo;
                LJNetReqLJCharResourceInfo pReq = new LJNetReqLJCharResourceInfo();
                // The page number is the only field copied into the request.
                pReq.Page = pParam.Page;
                pLJPDtResourceFight.netMgr.SendRequest(pReq);
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// An info reply replaces the page, the resource and message lists, the abandon count and
        /// the point count in one pass, and only then raises OnSetQueryResult, so listeners see the
        /// full snapshot. Other reply types are ignored and raise no event.
        /// </summary>
        protected override void SetQueryResultImp(LJDtOperationParam param)
        {
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
            if (param is OPCharResourceInfoRes)
            {
                OPCharResourceInfoRes OP = param as OPCharResourceInfoRes;
                pLJPDtResourceFight.Page = OP.Res.Page;
                pLJPDtResourceFight.ResourceInfos = OP.Res.ResourceInfos;
                pLJPDtResourceFight.ResourceMsgs = OP.Res.ResourceMsgs;
                pLJPDtResourceFight.AlreadyAbandonNum = OP.Res.AlreadyAbandonNum;
                pLJPDtResourceFight.PointCount = OP.Res.PointCount;
                OnSetQueryResult();
            }
            else
            {
                return;
            }
        }
		/// <summary>
		/// Each operation type maps to exactly one request type, and only the fields set below are
		/// copied into it. An unmatched type returns without sending.
		/// </summary>
		protected override void ChangeImp(LJDtOperationParam param)
		{
			LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
            if (param is OPCharResourceGrabEnd) {
				OPCharResourceGrabEnd OP = param as OPCharResourceGrabEnd;
				LJNetReqLJCharResourceGrabEnd pReq =new LJNetReqLJCharResourceGrabEnd();
				pReq.PointId =OP.PointId;
				pReq.FighteEndBase =OP.FighteEndBase;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceBuyGrabNum) {
				OPCharResourceBuyGrabNum OP = param as OPCharResourceBuyGrabNum;
				// This request is sent with no fields set; the same holds for the war record
				// request below.
				LJNetReqLJCharResourceBuyGrabNum pReq =new LJNetReqLJCharResourceBuyGrabNum();
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceIncreaseOutPut) {
				OPCharResourceIncreaseOutPut OP = param as OPCharResourceIncreaseOutPut;
				LJNetReqLJCharResourceIncreaseOutPut pReq =new LJNetReqLJCharResourceIncreaseOutPut();
				pReq.PointId =OP.PointId;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceOpenDefend) {
				OPCharResourceOpenDefend OP = param as OPCharResourceOpenDefend;
				LJNetReqLJCharResourceOpenDefend pReq =new LJNetReqLJCharResourceOpenDefend();
				pReq.PointId =OP.PointId;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceDelayExplore) {
				OPCharResourceDelayExplore OP = param as OPCharResourceDelayExplore;
				LJNetReqLJCharResourceDelayExplore pReq =new LJNetReqLJCharResourceDelayExplore();
				pReq.PointId =OP.PointId;
				pReq.Type =OP.Type;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceAddDefendItem) {
				OPCharResourceAddDefendItem OP = param as OPCharResourceAddDefendItem;
				LJNetReqLJCharResourceAddDefendItem pReq =new LJNetReqLJCharResourceAddDefendItem();
				pReq.PointId =OP.PointId;
				pReq.Pos =OP.Pos;
				pReq.WarItemId =OP.WarItemId;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceAbandon) {
				OPCharResourceAbandon OP = param as OPCharResourceAbandon;
				LJNetReqLJCharResourceAbandon pReq =new LJNetReqLJCharResourceAbandon();
				pReq.PointId =OP.PointId;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceHarvest) {
				OPCharResourceHarvest OP = param as OPCharResourceHarvest;
				LJNetReqLJCharResourceHarvest pReq =new LJNetReqLJCharResourceHarvest();
				pReq.PointId =OP.PointId;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceRobEnd) {
				OPCharResourceRobEnd OP = param as OPCharResourceRobEnd;
				LJNetReqLJCharResourceRobEnd pReq =new LJNetReqLJCharResourceRobEnd();
				pReq.PointId =OP.PointId;
				pReq.FighteEndBase =OP.FighteEndBase;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceWarRecode) {
				OPCharResourceWarRecode OP = param as OPCharResourceWarRecode;
				LJNetReqLJCharResourceWarRecode pReq =new LJNetReqLJCharResourceWarRecode();
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceGetWarInfo) {
				OPCharResourceGetWarInfo OP = param as OPCharResourceGetWarInfo;
				LJNetReqLJCharResourceGetWarInfo pReq =new LJNetReqLJCharResourceGetWarInfo();
				// This request is keyed by a record id rather than a point id.
				pReq.RecodeId =OP.RecodeId;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			if (param is OPCharResourceGrabCheck) {
				OPCharResourceGrabCheck OP = param as OPCharResourceGrabCheck;
				LJNetReqLJCharResourceGrabCheck pReq =new LJNetReqLJCharResourceGrabCheck();
				pReq.PointId =OP.PointId;
				pLJPDtResourceFight.netMgr.SendRequest(pReq);
			} else
			{
				return;
			}
		}
        /// <summary>
        /// Replies become notices with the point id and the changed values copied across.
        /// OnSetChangeResult runs after the chain even when no branch matched, and in that case
        /// listeners receive an empty list.
        /// </summary>
        protected override void SetChangeResultImp(LJDtOperationParam param)
        {
            List<LJDtOperationParam> Notices = new List<LJDtOperationParam>();
            LJPDtResourceFight pLJPDtResourceFight =data as LJPDtResourceFight;
            if (param is OPCharResourceGrabEndRes) {
                OPCharResourceGrabEndRes OP = param as OPCharResourceGrabEndRes;
                OPCharResourceGrabEndNotice Notice = new OPCharResourceGrabEndNotice();
                Notice.PointId = OP.Res.PointId;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceBuyGrabNumRes) {
                OPCharResourceBuyGrabNumRes OP = param as OPCharResourceBuyGrabNumRes;
                OPCharResourceBuyGrabNumNotice Notice = new OPCharResourceBuyGrabNumNotice();
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceIncreaseOutPutRes) {
                OPCharResourceIncreaseOutPutRes OP = param as OPCharResourceIncreaseOutPutRes;
                OPCharResourceIncreaseOutPutNotice Notice = new OPCharResourceIncreaseOutPutNotice();
                Notice.PointId = OP.Res.PointId;
                Notice.AddSpeed = OP.Res.AddSpeed;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceOpenDefendRes) {
                OPCharResourceOpenDefendRes OP = param as OPCharResourceOpenDefendRes;
                OPCharResourceOpenDefendNotice Notice = new OPCharResourceOpenDefendNotice();
                Notice.PointId = OP.Res.PointId;
                Notice.ExplorEndTime = OP.Res.ExplorEndTime;
                Notice.DefendEndTime = OP.Res.DefendEndTime;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceDelayExploreRes) {
                OPCharResourceDelayExploreRes OP = param as OPCharResourceDelayExploreRes;
                OPCharResourceDelayExploreNotice Notice = new OPCharResourceDelayExploreNotice();
                Notice.PointId = OP.Res.PointId;
                Notice.ExplorEndTime = OP.Res.ExplorEndTime;
                Notice.DefendEndTime = OP.Res.DefendEndTime;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceAddDefendItemRes) {
                OPCharResourceAddDefendItemRes OP = param as OPCharResourceAddDefendItemRes;
                OPCharResourceAddDefendItemNotice Notice = new OPCharResourceAddDefendItemNotice();
                Notice.PointId = OP.Res.PointId;
                Notice.Pos = OP.Res.Pos;
                Notice.WarItemId = OP.Res.WarItemId;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceAbandonRes) {
                OPCharResourceAbandonRes OP = param as OPCharResourceAbandonRes;
                OPCharResourceAbandonNotice Notice = new OPCharResourceAbandonNotice();
                Notice.PointId = OP.Res.PointId;
                Notice.CurrentNum = OP.Res.CurrentNum;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceHarvestRes) {
                OPCharResourceHarvestRes OP = param as OPCharResourceHarvestRes;
                OPCharResourceHarvestNotice Notice = new OPCharResourceHarvestNotice();
                Notice.PointId = OP.Res.PointId;
                Notice.CurrentNum = OP.Res.CurrentNum;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceRobEndRes) {
                OPCharResourceRobEndRes OP = param as OPCharResourceRobEndRes;
                OPCharResourceRobEndNotice Notice = new OPCharResourceRobEndNotice();
                Notice.PointId = OP.Res.PointId;
                // Rob-end is the only reply in this chain that also writes outside the notice.
                Notice.FightEndResult = OP.Res.FightEndResult;
                Notice.RobNum = OP.Res.RobNum;
                // The rob count is also kept on the UI singleton so it outlives this notice.
                LJUIDataResourceFight.Instance.RobNum = OP.Res.RobNum;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceWarRecodeRes) {
                OPCharResourceWarRecodeRes OP = param as OPCharResourceWarRecodeRes;
                OPCharResourceWarRecodeNotice Notice = new OPCharResourceWarRecodeNotice();
                Notice.RecodeInfos = OP.Res.RecodeInfos;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceGetWarInfoRes) {
                OPCharResourceGetWarInfoRes OP = param as OPCharResourceGetWarInfoRes;
                OPCharResourceGetWarInfoNotice Notice = new OPCharResourceGetWarInfoNotice();
				Notice.Challenger = OP.Res.Challenger;
				Notice.Defender = OP.Res.Defender;
				Notice.OperateMsg = OP.Res.OperateMsg;
				Notice.RandomSpeed = OP.Res.RandomSpeed;
				Notices.Add(Notice);
			} else
            if (param is OPCharResourceGrabCheckRes) {
                OPCharResourceGrabCheckRes OP = param as OPCharResourceGrabCheckRes;
                OPCharResourceGrabCheckNotice Notice = new OPCharResourceGrabCheckNotice();
                Notice.PointId = OP.Res.PointId;
                Notice.IsOccupy = OP.Res.IsOccupy;
                Notice.OccupyEndTime = OP.Res.OccupyEndTime;
				Notices.Add(Notice);
			}
            OnSetChangeResult(Notices);
        }
    }
    /// <summary>
    /// Rob runs through the query path even though its parameter is an operation type: QueryImp
    /// sends the request and SetQueryResultImp takes the reply, while the change methods here do
    /// nothing.
    /// </summary>
    protected class PartResourceRob : Part
    {
        public PartResourceRob(LJData data) : base(data) { }
        protected override void QueryImp(LJDtQueryParam param)
        {
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
            if (param is OPCharResourceRob)
            {
                OPCharResourceRob OP = param as OPCharResourceRob;
                LJNetReqLJCharResourceRob pReq = new LJNetReqLJCharResourceRob();
                pReq.PointId = OP.PointId;
                // The lineup hero ids and the cryptonym flag are forwarded exactly as the caller
                // set them.
                pReq.LineupHeroIds = OP.LineupHeroIds;
                pReq.IsCryptonym = OP.IsCryptonym;
                pLJPDtResourceFight.netMgr.SendRequest(pReq);
            }
            else
            {
                return;
            }
        }
        protected override void SetQueryResultImp(LJDtOperationParam param)
        {
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
            if (param is OPCharResourceRobRes)
            {                                                       
                OPCharResourceRobRes OP = param as OPCharResourceRobRes;
                // The prepare result is assigned before the null check, so a reply without one
                // also clears any earlier result.
                pLJPDtResourceFight.FightePrepareResult = OP.Res.FightePrepareResult;
                // The UI player info is refreshed only when a prepare result exists; otherwise the
                // previous names, icons and heroes stay in place.
                if(pLJPDtResourceFight.FightePrepareResult!=null){
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerName = OP.Res.ChallengerName;
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefenderName = OP.Res.DefenderName;
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerIcon = OP.Res.ChallengerIcon;
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefenderIcon = OP.Res.DefenderIcon;
                    // Both sides are parsed here first because the next lines read
                    // ChallengerHeroInfo.Player.CharId and pass both parsed players to
                    // ConvertRecordHero.
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo = (LJParsePlayerTools.ParsePlayer(OP.Res.FightePrepareResult.Challenger));
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo = (LJParsePlayerTools.ParsePlayer(OP.Res.FightePrepareResult.Accepter));
                    LJUIDataResourceFight.Instance.CharId=LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo.Player.CharId;
                    // Clear empties the old list instance itself, so any other holder of that same
                    // list also sees it emptied before the new list replaces it.
                    if (LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros != null) LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros.Clear();
                    // ConvertRecordHero can return null, which leaves this hero list null.
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros = pLJPDtResourceFight.ConvertRecordHero(LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo);
                    if (LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros != null) LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros.Clear();
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros = pLJPDtResourceFight.ConvertRecordHero(LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo);
                }
                // The query result event fires whether or not a prepare result was present.
                OnSetQueryResult();
            }
            else
            {
                return;
            }
        }
        protected override void ChangeImp(LJDtOperationParam param)
        {
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
        }
        protected override void SetChangeResultImp(LJDtOperationParam param)
        {

        }
    }
    /// <summary>
    /// Works the same way as the rob part, except that the request carries no cryptonym flag, the
    /// prepare result comes from PrepareResultBase, and a reply without one also emits a notice.
    /// </summary>
    protected class PartResourceGrab : Part
    {
        public PartResourceGrab(LJData data) : base(data) { }
        protected override void QueryImp(LJDtQueryParam param)
        {
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
            if (param is OPCharResourceGrab)
            {
                OPCharResourceGrab OP = param as OPCharResourceGrab;
                LJNetReqLJCharResourceGrab pReq = new LJNetReqLJCharResourceGrab();
                pReq.PointId = OP.PointId;
                pReq.LineupHeroIds = OP.LineupHeroIds;
                pLJPDtResourceFight.netMgr.SendRequest(pReq);
            }
            else
            {
                return;
            }
        }
        protected override void SetQueryResultImp(LJDtOperationParam param)
        {
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
            if (param is OPCharResourceGrabRes)
            {
                OPCharResourceGrabRes OP = param as OPCharResourceGrabRes;
                // As with rob, assigning before the check means a null PrepareResultBase clears
                // the stored prepare result.
                pLJPDtResourceFight.FightePrepareResult = OP.Res.PrepareResultBase;
                if(pLJPDtResourceFight.FightePrepareResult!=null){
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerName = OP.Res.ChallengerName;
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefenderName = OP.Res.DefenderName;
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerIcon = OP.Res.ChallengerIcon;
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefenderIcon = OP.Res.DefenderIcon;
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo = (LJParsePlayerTools.ParsePlayer(OP.Res.PrepareResultBase.Challenger));
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo = (LJParsePlayerTools.ParsePlayer(OP.Res.PrepareResultBase.Accepter));
                    // CharId is taken from the challenger side and relies on ParsePlayer having
                    // just filled ChallengerHeroInfo.
                    LJUIDataResourceFight.Instance.CharId=LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo.Player.CharId;
                    if (LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros != null) LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros.Clear();
                    LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeros = pLJPDtResourceFight.ConvertRecordHero(LJUIDataResourceFight.Instance.PlunderMyInfo.ChallengerHeroInfo);
                    if (LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros != null) LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros.Clear();
                    LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeros = pLJPDtResourceFight.ConvertRecordHero(LJUIDataResourceFight.Instance.PlunderMyInfo.DefendHeroInfo);
                }
                else
                {
                    // With no prepare result, a single empty OPCharResourceGrabNotice goes to
                    // change listeners, and this happens before OnSetQueryResult fires below.
                    List<LJDtOperationParam> Notices = new List<LJDtOperationParam>();
                    OPCharResourceGrabNotice Notice = new OPCharResourceGrabNotice();
                    Notices.Add(Notice);
                    OnSetChangeResult(Notices);                    
                }
                // Raised on both branches, after any grab notice has already been delivered.
                OnSetQueryResult();
            }
            else
            {
                return;
            }
        }
        protected override void ChangeImp(LJDtOperationParam param)
        {
            LJPDtResourceFight pLJPDtResourceFight = data as LJPDtResourceFight;
        }
        protected override void SetChangeResultImp(LJDtOperationParam param)
        {

        }
    }
    //-----《一》 }
}
}
