/*
 * Network-backed plunder data layer. The constructor fills the inherited parts map with four Part
 * objects, keyed by each query and operation type they handle. The interface methods pass calls
 * unchanged to the inherited QueryImp, SetQueryResultImp, ChangeImp, SetChangeResultImp and
 * handler methods. Each part sends a network request through netMgr, or writes a reply into the
 * LJDtPlunder fields and then calls OnSetQueryResult or OnSetChangeResult. The basic-info query is
 * answered by posting a local result message instead of a request.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Message.ProtectedData;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    /// <summary>
    /// 专属装备数据层
    /// </summary>
    /// <seealso cref="Cymevel.Mercenary2.Data.LJDtPlunder" />
    /// <seealso cref="Cymevel.Mercenary2.Data.ProtectedData.LJIPDtNet" />
    /// <seealso cref="Cymevel.Mercenary2.Data.ProtectedData.LJIProtectedData" />
    public class LJPDtPlunder : LJDtPlunder, LJIPDtNet, LJIProtectedData
    {
        /// <summary>
        /// Null until OnDataQuery receives the hero configuration.
        /// </summary>
        private LJDtHeroCfg _heroCfg;

        /// <summary>
        /// Each part is registered under every type in its flow, so one part handles the request,
        /// its reply and any notice. A later assignment to the same key would replace the earlier
        /// part.
        /// </summary>
        public LJPDtPlunder()
        {
            var plunder = new PartPlunder(this);
            parts[typeof(QPExclusiveRob)] = plunder;
            parts[typeof(OPExclusiveRobRes)] = plunder;
            parts[typeof(OPExclusiveRobFightEnd)] = plunder;
            parts[typeof(OPExclusiveRobFightEndRes)] = plunder;
            parts[typeof(OPExclusiveRobFightEndNotice)] = plunder;

            var refresh = new PartPlunderRefresh(this);
            parts[typeof(QPExclusiveRefresh)] = refresh;
            parts[typeof(OPExclusiveRefreshRes)] = refresh;
            // Stamina-item use goes through the refresh part, not a part of its own.
            parts[typeof(OPExclusiveUseStaminaItem)] = refresh;

            var plunderBase = new PartPlunderBase(this);
            parts[typeof(QPExclusiveBase)] = plunderBase;
            parts[typeof(OPExclusiveBaseRes)] = plunderBase;

            var recode = new PartPlunderRecode(this);
            parts[typeof(QPExclusiveGetRobRecode)] = recode;
            parts[typeof(OPExclusiveGetRobRecodeRes)] = recode;
            parts[typeof(OPExclusiveGetRobRecodeNotice)] = recode;

            // The field was just initialised to null, so this query for the full hero
            // configuration is sent on every construction.
            if (_heroCfg == null)
            {
                LJGame.Instance.SendMessage(this,
                    MsgTarget.Data,
                    new LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, new DataQueryHandler(OnDataQuery), new LJDtQueryParam[] { new QPAll() })
                    );
            }
        }

        /// <summary>
        /// Must be called before any query or change that sends, because every sending path
        /// dereferences netMgr.
        /// </summary>
        public void SetNetManager(LJNetManager netMgr)
        {
            this.netMgr = netMgr;
        }

        /// <summary>
        /// This and the next five methods satisfy the interfaces by forwarding to the inherited
        /// implementations with the same arguments.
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
        /// 将玩家数据转换为英雄列表，按站位排序
        /// </summary>
        public List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
        {
            // Returns null when the player, either list, or a count mismatch makes the heroes
            // unparseable. For example, five Heroes with four HeroDetails gives null.
            if (parsePlayer == null)
                return null;
            if (parsePlayer.Heroes == null || parsePlayer.HeroDetails == null)
                return null;
            if (parsePlayer.Heroes.Count != parsePlayer.HeroDetails.Count)
                return null;

            // Deserialised once and shared by every ParsePlayerToDtHero call, each of which takes
            // its hero by index i.
            Dictionary<int, LJGameLivingAbstarct> livings = LJStringConvertPlayer.Deserialize(parsePlayer);
            var heroes = new List<LJDtHero>();
            for (int i = 0; i < parsePlayer.Heroes.Count; i++)
            {
                LJPDtHero hero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, livings);
                // Each hero is stamped with the owning player's id and name.
                hero.charID = parsePlayer.Player.CharId;
                hero.charName = parsePlayer.Player.CharName;
                heroes.Add(hero);
            }
            // Sorted in ascending order of stand position, so positions 3, 1, 2 become 1, 2, 3.
            // List.Sort is not stable, so heroes sharing a position may come out in any order.
            heroes.Sort((hero1, hero2) => hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition));
            return heroes;
        }

        /// <summary>
        /// Keeps the result only if it is a hero configuration and ignores any other data.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtHeroCfg)
            {
                _heroCfg = data as LJDtHeroCfg;
            }
        }

        /// <summary>
        /// 部分-抢夺
        /// </summary>
        protected class PartPlunder : Part
        {
            public PartPlunder(LJData data) : base(data)
            {
            }

            #region QueryImp
            /// <summary>
            /// 查询导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void QueryImp(LJDtQueryParam param)
            {
                // Turns a rob query into one network request. Parameter types other than
                // QPExclusiveRob are ignored.
                var pd = data as LJPDtPlunder;
                //抢夺
                if (param is QPExclusiveRob)
                {
                    var qp = param as QPExclusiveRob;
                    var request = new LJNetReqLJExclusiveRob();
                    request.Index = qp.Index;
                    request.IsAutoWar = qp.IsAutoWar;
                    request.MaterialChipId = qp.MaterialChipId;
                    request.FightPrepareBase = qp.FightPrepareBase;
                    pd.netMgr.SendRequest(request);
                }
            }

            #endregion

            #region SetQueryResultImp
            /// <summary>
            /// 设置查询结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                // Applies the rob reply to the shared PlunderMyInfo and UI data, then reports
                // completion.
                var od = data as LJPDtPlunder;
                //抢夺
                if (param is OPExclusiveRobRes)
                {
                    var op = param as OPExclusiveRobRes;

                    // The UI's CharRank receives the fight-prepare RandomSpeed value.
                    LJUIDataExclusiveEquip.Instance.CharRank = op.Res.FightePrepareResult.RandomSpeed;

                    od.PlunderMyInfo.ChallengerName = op.Res.ChallengerName;
                    od.PlunderMyInfo.DefenderName = op.Res.DefenderName;
                    od.PlunderMyInfo.ChallengerIcon = op.Res.ChallengerIcon;
                    od.PlunderMyInfo.DefenderIcon = op.Res.DefenderIcon;

                    // Both sides come from the fight-prepare result. The challenger is parsed from
                    // Challenger and the defender from Accepter.
                    od.PlunderMyInfo.ChallengerHeroInfo = LJParsePlayerTools.ParsePlayer(op.Res.FightePrepareResult.Challenger);
                    od.PlunderMyInfo.DefendHeroInfo = LJParsePlayerTools.ParsePlayer(op.Res.FightePrepareResult.Accepter);
                    LJUIDataExclusiveEquip.Instance.CharId = od.PlunderMyInfo.ChallengerHeroInfo.Player.CharId;
                    // The old list is emptied before it is replaced, so code still holding the
                    // previous reference sees an empty list instead of the last fight's heroes.
                    // The null check matters because ConvertRecordHero can leave this member null.
                    if (od.PlunderMyInfo.ChallengerHeros != null)
                        od.PlunderMyInfo.ChallengerHeros.Clear();
                    od.PlunderMyInfo.ChallengerHeros = od.ConvertRecordHero(od.PlunderMyInfo.ChallengerHeroInfo);
                    if (od.PlunderMyInfo.DefendHeros != null)
                        od.PlunderMyInfo.DefendHeros.Clear();
                    od.PlunderMyInfo.DefendHeros = od.ConvertRecordHero(od.PlunderMyInfo.DefendHeroInfo);
                    // These three fields overwrite whatever an earlier rob or fight-end reply
                    // stored.
                    od.IsRobSuccess = op.Res.IsRobSuccess;
                    od.GoodsInfos = op.Res.GoodsInfos;
                    od.FightEndResult = op.Res.FightEndResult;

                    LJUIDataExclusiveEquip.Instance.IsAutoWar = op.Res.IsAutoWar;

                    // Passes the reply's DefendEndTime to the player data layer as a change
                    // result, so the player's defence end time is updated along with the rob.
                    var sendUpdate = new LJDtPlayerMe.OPUpdateDefendEndTime();
                    sendUpdate.DefendEndTime = op.Res.DefendEndTime;
                    LJGame.Instance.SendMessage(this,
                        MsgTarget.Data,
                        new LJMsgDtOpSetChangeResult(
                            184,
                            new LJDtOperationParam[] { sendUpdate })
                        );

                    // Called after all state is written, so listeners read a complete fight setup.
                    OnSetQueryResult();

                }
            }
            #endregion

            #region ChangeImp
            /// <summary>
            /// 改变导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                // Sends the fight-end request. Other parameter types are ignored.
                var pd = data as LJPDtPlunder;
                //战斗完毕
                if (param is OPExclusiveRobFightEnd)
                {
                    var op = param as OPExclusiveRobFightEnd;
                    var request = new LJNetReqLJExclusiveRobFightEnd();
                    request.Index = op.Index;
                    request.FighteEndBase = op.FighteEndBase;
                    pd.netMgr.SendRequest(request);
                }
            }
            #endregion

            #region SetChangeResultImp
            /// <summary>
            /// 设置改变结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // The fight-end reply produces one notice, while any other parameter reports an
                // empty list. OnSetChangeResult is called in both cases.
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                var od = data as LJPDtPlunder;
                //战斗完毕返回
                if (param is OPExclusiveRobFightEndRes)
                {
                    var op = param as OPExclusiveRobFightEndRes;
                    // Items and the success flag are stored before the notice is raised, because
                    // the notice itself carries no items.
                    od.GoodsInfos = op.Res.GoodsInfos;
                    od.IsRobSuccess = op.Res.IsRobSuccess;

                    OPExclusiveRobFightEndNotice msg = new OPExclusiveRobFightEndNotice();
                    operationParams.Add(msg);
                }
                OnSetChangeResult(operationParams);
            }
            #endregion

        }

        /// <summary>
        /// 部分-抢夺-刷新
        /// </summary>
        protected class PartPlunderRefresh : Part
        {
            /// <summary>
            /// Handles the robbable-target refresh and the use of stamina items.
            /// </summary>
            public PartPlunderRefresh(LJData data) : base(data)
            {
            }

            #region QueryImp
            /// <summary>
            /// 查询导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void QueryImp(LJDtQueryParam param)
            {
                var pd = data as LJPDtPlunder;
                //抢夺 刷新
                if (param is QPExclusiveRefresh)
                {
                    // The is check above means this cast cannot throw.
                    var qp = (QPExclusiveRefresh)param;
                    var request = new LJNetReqLJExclusiveRefresh();
                    request.MaterialChipId = qp.MaterialId;
                    pd.netMgr.SendRequest(request);
                }
            }

            #endregion

            #region SetQueryResultImp
            /// <summary>
            /// 设置查询结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var od = data as LJPDtPlunder;
                //抢夺 刷新返回
                if (param is OPExclusiveRefreshRes)
                {
                    var op = param as OPExclusiveRefreshRes;

                    // The server's chip id and target list replace the local values, including
                    // when the list is null.
                    od.MaterialChipId = op.Res.MaterialChipId;
                    od.RobableInfos = op.Res.RobableInfos;

                    OnSetQueryResult();
                }
            }
            #endregion

            #region ChangeImp
            /// <summary>
            /// 改变导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                var pd = data as LJPDtPlunder;
                //使用体力道具
                if (param is OPExclusiveUseStaminaItem)
                {
                    // Only sends the request. The matching SetChangeResultImp writes no state.
                    var op = (OPExclusiveUseStaminaItem)param;
                    var request = new LJNetReqLJExclusiveUseStaminaItem();
                    request.UseNum = op.UseNum;
                    pd.netMgr.SendRequest(request);
                }
            }
            #endregion

            #region SetChangeResultImp
            /// <summary>
            /// 设置改变结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // Whatever parameter arrives, an empty change result is reported.
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                var od = data as LJPDtPlunder;
                OnSetChangeResult(operationParams);
            }
            #endregion

        }

        /// <summary>
        /// 部分-抢夺-基本信息
        /// </summary>
        protected class PartPlunderBase : Part
        {
            /// <summary>
            /// Basic-info flow, with no network traffic.
            /// </summary>
            public PartPlunderBase(LJData data) : base(data)
            {
            }

            #region QueryImp
            /// <summary>
            /// 查询导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void QueryImp(LJDtQueryParam param)
            {
                // Answers the query locally by posting an empty OPExclusiveBaseRes as a
                // set-query-result message to the data target. No network request is sent.
                var pd = data as LJPDtPlunder;
                //先本地模拟 登陆请求
                if (param is QPExclusiveBase)
                {
                    var op = new OPExclusiveBaseRes();
                    LJGame.Instance.SendMessage(this,
                MsgTarget.Data,
                new LJMsgDtOpSetQueryResult(
                    204,
                    new LJDtOperationParam[] { op })
                );


                }
            }
            #endregion

            #region SetQueryResultImp
            /// <summary>
            /// 设置查询结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var od = data as LJPDtPlunder;
                // The result carries no data, so this only signals completion.
                if (param is OPExclusiveBaseRes)
                {
                    OnSetQueryResult();
                }
            }
            #endregion

            #region ChangeImp
            /// <summary>
            /// 改变导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void ChangeImp(LJDtOperationParam param)
            {
                // Basic info has no change operations, so this does nothing.
                var pd = data as LJPDtPlunder;
            }
            #endregion

            #region SetChangeResultImp
            /// <summary>
            /// 设置改变结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                // Reports an empty change result for any parameter.
                List<LJDtOperationParam> operationParams = new List<LJDtOperationParam>();
                var od = data as LJPDtPlunder;
                OnSetChangeResult(operationParams);
            }
            #endregion

        }

        /// <summary>
        /// 部分-抢夺 记录
        /// </summary>
        protected class PartPlunderRecode : Part
        {
            /// <summary>
            /// Robbery-record flow. Its change methods do nothing.
            /// </summary>
            public PartPlunderRecode(LJData data) : base(data)
            {
            }

            #region QueryImp
            /// <summary>
            /// 查询导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void QueryImp(LJDtQueryParam param)
            {
                var pd = data as LJPDtPlunder;
                //获取抢夺记录
                if (param is QPExclusiveGetRobRecode)
                {
                    // The request carries no fields and asks for the full record list.
                    var request = new LJNetReqLJExclusiveGetRobRecode();
                    pd.netMgr.SendRequest(request);
                }
            }

            #endregion

            #region SetQueryResultImp
            /// <summary>
            /// 设置查询结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var od = data as LJPDtPlunder;
                //获取抢夺记录返回
                if (param is OPExclusiveGetRobRecodeRes)
                {
                    var op = param as OPExclusiveGetRobRecodeRes;

                    // The list from the server replaces the stored records outright and is not
                    // merged with them.
                    od.RobRecodes = op.Res.RobRecodes;

                    OnSetQueryResult();
                }
            }
            #endregion

            #region ChangeImp
            /// <summary>
            /// 改变导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void ChangeImp(LJDtOperationParam param)
            {
            }
            #endregion

            #region SetChangeResultImp
            /// <summary>
            /// 设置改变结果导入
            /// </summary>
            /// <param name="param">参数.</param>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {

            }
            #endregion

        }

    }
}
