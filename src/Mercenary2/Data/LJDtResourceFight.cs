/*
 * Holds state for the resource-point war feature, and defines as nested classes the parameter
 * objects exchanged for each of its operations. Most operations come as a triple: a request, a Res
 * class that wraps one result protocol object, and a Notice class with the few fields a handler
 * reads, such as a point id, end times or a resource count. The listing, grab and rob requests
 * derive from LJDtQueryParam, and every other nested class derives from LJDtOperationParam. The
 * outer instance keeps the current page, the resource lists, the abandon and point counts, and the
 * fight preparation message.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
	//战争掠夺数据
	public class LJDtResourceFight : LJData
	{
		/// <summary>
		/// The constructor sets nothing, so ResourceInfos, ResourceMsgs and FightePrepareResult
		/// stay null until they are assigned, and the int counts start at 0.
		/// </summary>
		public LJDtResourceFight()
		{}
		//资源信息请求参数
		public class QPCharResourceInfo : LJDtQueryParam
		{
			/// <summary>
			/// Page is a plain int with no range check, and it reads 0 when never set.
			/// </summary>
			public QPCharResourceInfo()
			{}
			//希望查找的资源区ID
			public int Page { get; set;}
		}
		//资源信息请求返回
		public class OPCharResourceInfoRes : LJDtOperationParam
		{
			/// <summary>
			/// Res stays null until a result protocol is assigned, so anyone reading it must check
			/// for null first.
			/// </summary>
			public OPCharResourceInfoRes()
			{}
			//返回信息
			public LJCharResourceInfoResultProtocol Res {get; set;}
		}
		//占领资源区请求
		public class OPCharResourceGrab : LJDtQueryParam
		{
			/// <summary>
			/// LineupHeroIds has no initializer, so it is null rather than an empty list until one
			/// is assigned. Nothing here checks order, duplicates or count.
			/// </summary>
			public OPCharResourceGrab()
			{}
			//资源点ID
			public int PointId { get; set;}
			//上阵英雄集合
			public List<int> LineupHeroIds { get; set;}
		}
		//占领资源区返回
		public class OPCharResourceGrabRes : LJDtOperationParam
		{
			/// <summary>
			/// Pairs with OPCharResourceGrab. The request carries the point and the lineup, and
			/// this class carries only the result protocol.
			/// </summary>
			public OPCharResourceGrabRes()
			{}
			//返回信息
			public LJCharResourceGrabResultProtocol Res {get; set;}
		}
		//占领资源区通知
		public class OPCharResourceGrabNotice : LJDtOperationParam
		{
			/// <summary>
			/// Holds only PointId. The rest of the grab outcome stays inside the Res protocol.
			/// </summary>
			public OPCharResourceGrabNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
		}
		//占领资源区是否成功
		public class OPCharResourceGrabEnd : LJDtOperationParam
		{
			/// <summary>
			/// Sent after a grab fight. It joins the point fought over with the fight's end
			/// message, the same shape that OPCharResourceRobEnd uses.
			/// </summary>
			public OPCharResourceGrabEnd()
			{}
			//资源点ID
			public int PointId { get; set;}
			//战斗结束返回消息
			public LJFighteEndBase FighteEndBase { get; set;}
		}
		//占领资源区是否成功返回
		public class OPCharResourceGrabEndRes : LJDtOperationParam
		{
			public OPCharResourceGrabEndRes()
			{}
			//返回信息
			public LJCharResourceGrabEndResultProtocol Res {get; set;}
		}
		//占领资源区是否成功通知
		public class OPCharResourceGrabEndNotice : LJDtOperationParam
		{
			public OPCharResourceGrabEndNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
		}
		//购买今日占领次数
		public class OPCharResourceBuyGrabNum : LJDtOperationParam
		{
			/// <summary>
			/// Has no properties of its own, unlike most requests here, which name a PointId.
			/// </summary>
			public OPCharResourceBuyGrabNum()
			{}
		}
		//购买今日占领次数是否成功返回
		public class OPCharResourceBuyGrabNumRes : LJDtOperationParam
		{
			public OPCharResourceBuyGrabNumRes()
			{}
			//返回信息
			public LJCharResourceBuyGrabNumResultProtocol Res {get; set;}
		}
		//购买今日占领次数通知
		public class OPCharResourceBuyGrabNumNotice : LJDtOperationParam
		{
			/// <summary>
			/// An empty notice that holds nothing beyond what LJDtOperationParam provides.
			/// </summary>
			public OPCharResourceBuyGrabNumNotice()
			{}
		}
		//增加采集速度
		public class OPCharResourceIncreaseOutPut : LJDtOperationParam
		{
			public OPCharResourceIncreaseOutPut()
			{}
			//资源点ID
			public int PointId { get; set;}
		}
		//增加采集速度返回
		public class OPCharResourceIncreaseOutPutRes : LJDtOperationParam
		{
			public OPCharResourceIncreaseOutPutRes()
			{}
			//返回信息
			public LJCharResourceIncreaseOutPutResultProtocol Res {get; set;}
		}
		//增加采集速度通知
		public class OPCharResourceIncreaseOutPutNotice : LJDtOperationParam
		{
			/// <summary>
			/// AddSpeed is a plain int increment. Nothing here bounds it or gives its unit.
			/// </summary>
			public OPCharResourceIncreaseOutPutNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//增加的采集速度
			public int AddSpeed { get; set;}
		}
		//开启防守
		public class OPCharResourceOpenDefend : LJDtOperationParam
		{
			public OPCharResourceOpenDefend()
			{}
			//资源点ID
			public int PointId { get; set;}
		}
		//开启防守返回
		public class OPCharResourceOpenDefendRes : LJDtOperationParam
		{
			public OPCharResourceOpenDefendRes()
			{}
			//返回信息
			public LJCharResourceOpenDefendResultProtocol Res {get; set;}
		}
		//开启防守通知
		public class OPCharResourceOpenDefendNotice : LJDtOperationParam
		{
			/// <summary>
			/// Both end times are DateTime values with no default set, so an unset one reads as
			/// DateTime.MinValue.
			/// </summary>
			public OPCharResourceOpenDefendNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//防守结束时间
			public System.DateTime DefendEndTime { get; set; }
			//采集结束时间
			public System.DateTime ExplorEndTime { get; set; }
		}
		//延长采集时间
		public class OPCharResourceDelayExplore : LJDtOperationParam
		{
			/// <summary>
			/// Type picks the kind of extension from LJDelayExplorType, and the matching notice
			/// repeats it back.
			/// </summary>
			public OPCharResourceDelayExplore()
			{}
			//资源点ID
			public int PointId { get; set;}
			//延长时间类型
			public LJDelayExplorType Type { get; set;}
		}
		//延长采集时间返回
		public class OPCharResourceDelayExploreRes : LJDtOperationParam
		{
			public OPCharResourceDelayExploreRes()
			{}
			//返回信息
			public LJCharResourceDelayExploreResultProtocol Res {get; set;}
		}
		//延长采集时间通知
		public class OPCharResourceDelayExploreNotice : LJDtOperationParam
		{
			/// <summary>
			/// Repeats Type from the request and adds both end times. The two time properties are
			/// declared in the opposite order to OPCharResourceOpenDefendNotice, which makes no
			/// difference when they are read by name.
			/// </summary>
			public OPCharResourceDelayExploreNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//延长时间类型
			public LJDelayExplorType Type { get; set;}
			//采集结束时间
			public System.DateTime ExplorEndTime { get; set; }
			//防守结束时间
			public System.DateTime DefendEndTime { get; set; }
		}
		//增加防守部队物品
		public class OPCharResourceAddDefendItem : LJDtOperationParam
		{
			/// <summary>
			/// Pos and WarItemId are plain ints with no slot or range check here.
			/// </summary>
			public OPCharResourceAddDefendItem()
			{}

			//资源点ID
			public int PointId { get; set; }
			//放入的位置
			public int Pos { get; set; }
			//物品id
			public int WarItemId { get; set; }
		}
		//增加防守部队物品返回
		public class OPCharResourceAddDefendItemRes : LJDtOperationParam
		{
			public OPCharResourceAddDefendItemRes()
			{}
			//返回信息
			public LJCharResourceAddDefendItemResultProtocol Res {get; set;}
		}
		//增加防守部队物品通知
		public class OPCharResourceAddDefendItemNotice : LJDtOperationParam
		{
			/// <summary>
			/// Has the same three fields as the request. Here Pos is described as the position the
			/// item was swapped into.
			/// </summary>
			public OPCharResourceAddDefendItemNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//替换到的位置
			public int Pos { get; set; }
			//物品id
			public int WarItemId { get; set; }
		}
		//资源区放弃
		public class OPCharResourceAbandon : LJDtOperationParam
		{
			public OPCharResourceAbandon()
			{}
			//资源点ID
			public int PointId { get; set;}
		}
		//资源区放弃返回
		public class OPCharResourceAbandonRes : LJDtOperationParam
		{
			public OPCharResourceAbandonRes()
			{}
			//返回信息
			public LJCharResourceAbandonResultProtocol Res {get; set;}
		}
		//资源区放弃通知
		public class OPCharResourceAbandonNotice : LJDtOperationParam
		{
			/// <summary>
			/// CurrentNum is the resource amount held after abandoning. OPCharResourceHarvestNotice
			/// uses the same PointId and CurrentNum pair.
			/// </summary>
			public OPCharResourceAbandonNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//当前持有资源
			public int CurrentNum { get; set;}
		}
		//资源区采集
		public class OPCharResourceHarvest : LJDtOperationParam
		{
			public OPCharResourceHarvest()
			{}
			//资源点ID
			public int PointId { get; set;}
		}
		//资源区采集返回
		public class OPCharResourceHarvestRes : LJDtOperationParam
		{
			public OPCharResourceHarvestRes()
			{}
			//返回信息
			public LJCharResourceHarvestResultProtocol Res {get; set;}
		}
		//资源区采集通知
		public class OPCharResourceHarvestNotice : LJDtOperationParam
		{
			public OPCharResourceHarvestNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//当前持有资源
			public int CurrentNum { get; set;}
		}
		//资源点掠夺请求
		public class OPCharResourceRob : LJDtQueryParam
		{
			/// <summary>
			/// Matches OPCharResourceGrab but adds IsCryptonym, which is false when unset.
			/// </summary>
			public OPCharResourceRob()
			{}
			//资源点id
			public int PointId { get; set;}
			//上阵英雄集合
			public List<int> LineupHeroIds { get; set;}
			//是否匿名
			public bool IsCryptonym { get; set;}
		}
		//资源点掠夺返回
		public class OPCharResourceRobRes : LJDtOperationParam
		{
			public OPCharResourceRobRes()
			{}
			//返回信息
			public LJCharResourceRobResultProtocol Res {get; set;}
		}
		//资源点掠夺结束请求
		public class OPCharResourceRobEnd : LJDtOperationParam
		{
			/// <summary>
			/// Has the same two fields as OPCharResourceGrabEnd, but for a rob fight.
			/// </summary>
			public OPCharResourceRobEnd()
			{}
			//资源点ID
			public int PointId { get; set;}
			//战斗结束返回消息
			public LJFighteEndBase FighteEndBase { get; set;}
		}
		//资源点掠夺结束返回
		public class OPCharResourceRobEndRes : LJDtOperationParam
		{
			public OPCharResourceRobEndRes()
			{}
			//返回信息
			public LJCharResourceRobEndResultProtocol Res {get; set;}
		}
		//资源点掠夺结束通知
		public class OPCharResourceRobEndNotice : LJDtOperationParam
		{
			/// <summary>
			/// Unlike the grab end notice, this one also carries the fight end result protocol and
			/// RobNum, the amount robbed.
			/// </summary>
			public OPCharResourceRobEndNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//战斗返回
			public LJFightEndResultBaseProtocol FightEndResult { get; set;}
			//掠夺数量
			public int RobNum { get; set;}
		}
		//战争记录请求
		public class OPCharResourceWarRecode : LJDtOperationParam
		{
			/// <summary>
			/// Has no properties, so the record list is requested as a whole rather than by page or
			/// point.
			/// </summary>
			public OPCharResourceWarRecode()
			{}
		}
		//战争记录请求返回
		public class OPCharResourceWarRecodeRes : LJDtOperationParam
		{
			public OPCharResourceWarRecodeRes()
			{}
			//返回信息
			public LJCharResourceWarRecodeResultProtocol Res {get; set;}
		}
		//战争记录请求通知
		public class OPCharResourceWarRecodeNotice : LJDtOperationParam
		{
			/// <summary>
			/// RecodeInfos is a dictionary keyed by string, and it is null until assigned.
			/// </summary>
			public OPCharResourceWarRecodeNotice()
			{}
			//战斗记录
			public Dictionary<string, LJResourceRecodeInfo> RecodeInfos { get; set;}
		}
		//获取战绩比分请求
		public class OPCharResourceGetWarInfo : LJDtOperationParam
		{
			/// <summary>
			/// RecodeId is a string, unlike the int PointId that most requests here use.
			/// </summary>
			public OPCharResourceGetWarInfo()
			{}
			//战争记录ID
			public string RecodeId { get; set;}
		}
		//获取战绩比分请求返回
		public class OPCharResourceGetWarInfoRes : LJDtOperationParam
		{
			public OPCharResourceGetWarInfoRes()
			{}
			//返回信息
			public LJCharResourceGetWarInfoResultProtocol Res {get; set;}
		}
		//获取战绩比分请求通知
		public class OPCharResourceGetWarInfoNotice : LJDtOperationParam
		{
			/// <summary>
			/// Challenger and Defender are strings. OperateMsg reuses LJFighteEndBase, the same
			/// type the grab end and rob end requests carry.
			/// </summary>
			public OPCharResourceGetWarInfoNotice()
			{}
			//挑战者
			public string Challenger { get; set;}
			//被挑战王者
			public string Defender { get; set;}
			//战斗结束返回消息
			public LJFighteEndBase OperateMsg { get; set;}
			//玩家战斗随机移动速度
			public int RandomSpeed { get; set;}
		}
		//抢占检测请求
		public class OPCharResourceGrabCheck : LJDtOperationParam
		{
			/// <summary>
			/// Takes only PointId. The result comes back through the Res protocol and the notice
			/// below.
			/// </summary>
			public OPCharResourceGrabCheck()
			{}
			//资源点id
			public int PointId { get; set;}
		}
		//抢占检测请求返回
		public class OPCharResourceGrabCheckRes : LJDtOperationParam
		{
			public OPCharResourceGrabCheckRes()
			{}
			//返回信息
			public LJCharResourceGrabCheckResultProtocol Res {get; set;}
		}
		//抢占检测请求通知
		public class OPCharResourceGrabCheckNotice : LJDtOperationParam
		{
			/// <summary>
			/// When these are not set, IsOccupy defaults to false and OccupyEndTime to
			/// DateTime.MinValue.
			/// </summary>
			public OPCharResourceGrabCheckNotice()
			{}
			//资源点ID
			public int PointId { get; set;}
			//是否被占领
			public bool IsOccupy { get; set;}
			//抢占保护时间
			public System.DateTime OccupyEndTime { get; set; }
		}

		//资源区页数
		public int Page { get; set;}
		//资源区集合
		public List<LJResourceInfo> ResourceInfos { get; set;}
		//资源信息集合
		public Dictionary<string, LJResourceInfo> ResourceMsgs { get; set;}
		//已放弃的数量
		public int AlreadyAbandonNum { get; set;}
		//拥有的资源数量
		public int PointCount { get; set;}
		//对玩家推送的战斗消息
		public LJFightePrepareResultBaseProtocol FightePrepareResult { get; set;}
	}
}
