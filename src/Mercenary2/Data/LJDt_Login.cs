/*
 * Keeps the client's login session (main server address, credentials, login reply, validate key,
 * server clock) and sends the connect, login, reconnect, chat and time-check requests through the
 * net manager. The LJPDtLogin constructor builds the parts table, which maps each query or
 * operation parameter type to one of three parts. Query first resets some part states, depending
 * on which parameters are in the list, and then passes the list to the base QueryImp. A normal
 * login runs QPConnectState, then QPLoginResult; the OPLoginResultRes reply stores the session
 * and, on success, queues QPCheckServerTime, whose reply sets the game clock. SetNetManager has to
 * be called first, because every part sends through netMgr.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Data.ProtectedData;

namespace Cymevel.Mercenary2.Data
{
	/// <summary>
	/// Session values have protected setters, so only LJPDtLogin and its parts write them and other
	/// code reads them. ConnectState is the one value with a public setter. The nested QP and OP
	/// classes are the parameter types that select a part.
	/// </summary>
	public class LJDtLogin : LJData
	{
		public LJDtLogin()
		{
		}
		
		// 服务器地址
		public string ServerIp { get; protected set; }
		// 服务器端口
		public int ServerPort { get; protected set; }
		// 服务器编号
		public int ServerId { get; protected set; }
		// 帐号
		public string Account { get; protected set; }
		// 密码
		public string Password { get; protected set; }		
		// 连接状态
		public ConnectStateEnum ConnectState { get; set; }
		
		// 登入结果
		public LoginResultEnum LoginResult { get; protected set; }
		// 玩家ID
		public long UserId { get; protected set; }		
		// 角色编号
		public string CharId { get; protected set; }
		// 校验码
		public string ValidateKey { get; protected set; }
		// 连接类型
		public int ConnectType { get; protected set; }
		
		// 客户端时间
		public long ClientTime { get; protected set; }
		// 服务器时间
		public long ServerTime { get; protected set; }
		// 自动重连的登入请求
		public LJINetRequest Res { get; protected set; }		
		
		//----------------------------------------------------
		// 查询参数
		//----------------------------------------------------
		
		// 查询连接状态
		public class QPConnectState : LJDtQueryParam
		{
			// 服务器地址
			public string ServerIp { get; set; }
			// 服务器端口
			public int ServerPort { get; set; }
			// 服务器编号
			public int ServerId { get; set; }
		}

		// 查询重连登入结果
		public class QPReLoginResult : LJDtQueryParam
		{
		}
		
		// 查询断开连接
		public class QPDisConnect : LJDtQueryParam
		{
		}

		// 查询连接聊天状态
		public class QPConnectChatState: LJDtQueryParam
		{
			// 聊天服务器地址
			public string ServerIp { get; set; }
			// 聊天服务器端口
			public int ServerPort { get; set; }
		}
		
		// 查询断开聊天服务器连接
		public class QPDisChatConnect : LJDtQueryParam
		{
		}
		
		//----------------------------------------------------
		// 操作参数
		//----------------------------------------------------

		// 操作连接状态结果
		public class OPConnectStateRes : LJDtOperationParam
		{
			/// <summary>
			/// Connect reply; PartConnectState copies its ConnectState into LJDtLogin.ConnectState.
			/// </summary>
			public LJNetResConnect Res { get; set; }
		}
		
		// 操作断开
		public class OPDisConnect : LJDtOperationParam
		{
		}		

		//----------------------------------------------------
		// 查询参数
		//----------------------------------------------------
				
		// 查询登入
		public class QPLoginResult : LJDtQueryParam
		{
			// 帐号
			public string Account { get; set; }
			// 密码
			public string Password { get; set; }
		}		

		//----------------------------------------------------
		// 操作参数
		//----------------------------------------------------
		
		// 操作登入结果
		public class OPLoginResultRes : LJDtOperationParam
		{
			/// <summary>
			/// Login reply; its LoginResult, UserId, CharId, ValidateKey and ConnectType are copied
			/// onto the login data, and its chat address is copied only when it is non-empty.
			/// </summary>
			public LJNetResLogin Res { get; set; }
		}

		//----------------------------------------------------
		// 查询参数
		//----------------------------------------------------

		// 查询重连登入
		public class QPReLogin : LJDtQueryParam
		{
			/// <summary>
			/// Request saved into LJDtLogin.Res and sent again by OnLogined once the reconnect
			/// login query completes.
			/// </summary>
			public LJINetRequest Res { get; set; }
		}

		// 查询校验服务器时间
		public class QPCheckServerTime : LJDtQueryParam
		{
			/// <summary>
			/// Filled with DateTime.Now.Ticks when a login succeeds and passed unchanged into
			/// LJNetReqCheckServerTime.
			/// </summary>
			public long ClientTime { get; set; }
		}
		//----------------------------------------------------
		// 操作参数
		//----------------------------------------------------
		public class OPCheckServerTimeRes : LJDtOperationParam
		{
			/// <summary>
			/// Reply carrying ClientTime, ServerTime and UtcOffset, all stored by
			/// PartGetServerTime.
			/// </summary>
			public LJNetResCheckServerTime Res { get; set; }
		}





		// Gosu登陆
		public class QPGusoLogin : LJDtQueryParam
		{
			/// <summary>
			/// Both values go into LJNetReqCaldalioLogin as given; no version or fReConnect value
			/// is set on that request.
			/// </summary>
			public string LoginKey { get; set; }
			public string ChannelId { get; set; }
		}

		// Gosu登陆
		public class OPCaldalioLoginRes : LJDtOperationParam
		{
			/// <summary>
			/// Reply whose Guid and DeviceId overwrite LoginGuid and DeviceId in LJPlayerSetting.
			/// </summary>
			public LJNetResCaldalioLogin Res { get; set; }
		}


		// Bind Account
		public class OPBindAccount : LJDtOperationParam
		{
			/// <summary>
			/// Copied field by field into LJNetReqBind by PartLoginResult.ChangeImp.
			/// </summary>
			public LJAccountTypeEnum AccountType { get; set; }
			public string Account { get; set; }
		}


		/// <summary>
		/// PartLoginResult handles this type; its SetChangeResultImp passes the parameter on
		/// unchanged.
		/// </summary>
		public class OPBindAccountRes : LJDtOperationParam
		{
			public LJNetResBind Res { get; set; }
		}


		// 查询角色登陆
		public class QPCharLogin : LJDtQueryParam
		{
		}


	}//class end
}//namespace end




namespace Cymevel.Mercenary2.Data.ProtectedData
{
	/// <summary>
	/// Writable side of the login data. It adds the bReConnect flag, and its public query and
	/// change methods forward to the base Imp methods, which use the parts table.
	/// </summary>
	public class LJPDtLogin : LJDtLogin, LJIPDtNet, LJIProtectedData
	{
		// _bReConnect = true： 重连后的操作
		private bool bReConnect = false;
		
		/// <summary>
		/// Registering one part instance under several parameter types lets those types share that
		/// part's state. For example, QPConnectState, QPReLogin and the disconnect parameters all
		/// reach the same PartConnectState.
		/// </summary>
		public LJPDtLogin()
		{
			parts[typeof(QPAll)] = new PartBlank(this);				
			
			var partConnectState = new PartConnectState(this);
			parts[typeof(QPConnectState)] = partConnectState;
			parts[typeof(OPConnectStateRes)] = partConnectState;
			parts[typeof(OPDisConnect)] = partConnectState;
			parts[typeof(QPReLogin)] = partConnectState;
			parts[typeof(QPDisConnect)] = partConnectState;
			parts[typeof(QPConnectChatState)] = partConnectState;
			parts[typeof(OPConnectStateRes)] = partConnectState;
            parts[typeof(QPDisChatConnect)] = partConnectState;

			var partLoginResult = new PartLoginResult(this);
			parts[typeof(QPLoginResult)] = partLoginResult;
			parts[typeof(OPLoginResultRes)] = partLoginResult;
			parts[typeof(QPReLoginResult)] = partLoginResult;
			parts[typeof(QPGusoLogin)] = partLoginResult;
			parts[typeof(OPCaldalioLoginRes)] = partLoginResult;
			parts[typeof(OPBindAccount)] = partLoginResult;
			parts[typeof(OPBindAccountRes)] = partLoginResult;
			parts[typeof(QPCharLogin)] = partLoginResult;
			
			var partGetServerTime = new PartGetServerTime(this);
			parts[typeof(QPCheckServerTime)] = partGetServerTime;
			parts[typeof(OPCheckServerTimeRes)] = partGetServerTime;
		}		

		// 外部设置网络模块
		public void SetNetManager(LJNetManager netMgr)
		{
			// Every part reads pDt.netMgr without a null check, so this must run before any query
			// or change.
			this.netMgr = netMgr;
		}

		//---------------------------------------------------

		// 数据查询
		public void Query(List<LJDtQueryParam> queryParams, DataQueryHandler queryHandler)
		{
			// This pre-pass only adjusts part states. The dispatch itself happens afterwards in
			// QueryImp, for the whole list.
			foreach(var param in queryParams)
			{
				if(param is QPDisConnect)
				{
					// 需要强制，断开连接, 强制刷新所有数据
					foreach(var part in parts.Values)
					{
						part.state = Part.StateEnum.None;
					}
					// A QPDisConnect resets every part and ends the pre-pass, so parameters after
					// it in the list get no reset of their own, although QueryImp still receives
					// them.
					break;//foreach
				}
				else if(param is QPReLogin)
				{
					// 重新登入
					Part part;
					// Resets the connection part before the reconnect is dispatched.
					if (parts.TryGetValue(typeof(QPConnectState), out part))
					{
						part.state = Part.StateEnum.None;
					}
				}				
				else if(param is QPConnectState)
				{
					// The connection part is reset only when the manager reports Disconnected or a
					// numeric state of 0. The waiting queries are cleared for every
					// QPConnectState, whatever the state.
					if(netMgr.state == LJNetManager.StateEnum.Disconnected || (byte)netMgr.state == 0)
					{
						Part part;
						if (parts.TryGetValue(typeof(QPConnectState), out part))
						{
							part.state = Part.StateEnum.None;
						}
					}
					if (this.waitingQueries != null)
					{
						this.waitingQueries.Clear();						
					}	
				}	
				else if(param is QPLoginResult)
				{
					Part part;
					if (parts.TryGetValue(typeof(QPLoginResult), out part))
					{
						part.state = Part.StateEnum.None;
					}
				}	
			}
			
			// Receives the full, unmodified list after the pre-pass.
			QueryImp(queryParams, queryHandler);
		}
		
		// 设置查询结果
		public void SetQueryResult(List<LJDtOperationParam> operationParams)
		{
			// Like the other public methods below, this only forwards to the matching base Imp
			// method.
			SetQueryResultImp(operationParams);
		}
		
		// 数据改变
		public void Change(List<LJDtOperationParam> operationParams)
		{			
			ChangeImp(operationParams);			
		}
		
		// 设置改变结果
		public void SetChangeResult(List<LJDtOperationParam> operationParams)
		{					
			SetChangeResultImp(operationParams);
		}
		
		// 添加变更事件处理器
		public void AddChangeHandler(DataChangeHandler handler)
		{
			AddChangeHandlerImp(handler);
		}
		
		// 删除变更事件处理器
		public void DelChangeHandler(DataChangeHandler handler)
		{
			DelChangeHandlerImp(handler);
		}

		#region 部分
		
		//---------------------------------------------------------
		// 部分
		//---------------------------------------------------------
		
		protected class PartConnectState : Part
		{
			public PartConnectState(LJData data) : base(data)
			{
			}
			
			/// <summary>
			/// Branches on the runtime parameter type; a type not listed here does nothing.
			/// </summary>
			protected override void QueryImp(LJDtQueryParam param)
			{
				// 发出连接请求
				if(param is QPConnectState)
				{
					QPConnectState qpConnectState = param as QPConnectState;
					if (qpConnectState == null)
					{
						return;
					}
					
					LJPDtLogin pDt = data as LJPDtLogin;
					
					// InitNet runs only from the Disconnected state, so a live connection is not
					// set up again.
					if(pDt.netMgr.state == LJNetManager.StateEnum.Disconnected)
					{
						pDt.netMgr.InitNet();
					}

					Part _part;
					if (pDt.parts.TryGetValue(typeof(QPConnectState), out _part))
					{
						_part.state = Part.StateEnum.None;
					}

					// The stored address is what a later QPReLogin reconnects to. The server id is
					// also mirrored into LJGame.Instance.ServerID.
					pDt.ServerIp = qpConnectState.ServerIp;
					pDt.ServerPort = qpConnectState.ServerPort;
					pDt.ServerId = qpConnectState.ServerId;
					LJGame.Instance.ServerID = qpConnectState.ServerId;
					pDt.netMgr.SendRequest(new Net.LJNetReqConnect()
					{
						ServerIp = pDt.ServerIp,
						ServerPort = pDt.ServerPort,
						fReConnect = -1
					});
				}
				//重新登入 
				else if(param is QPReLogin)
				{
					
					QPReLogin qpReLogin = param as QPReLogin;
					
					//重连主服务器
					LJPDtLogin dtLogin = data as LJPDtLogin;
					// When the stored main address equals the chat server address, the reconnect
					// is abandoned: Res is not saved and no connect query is sent.
					if( LJGame.Instance.ChatServerIp == dtLogin.ServerIp && LJGame.Instance.ChatServerPort == dtLogin.ServerPort )
					{
						return;
					}

					// Saved so that OnLogined can resend it after the new login.
					dtLogin.Res = qpReLogin.Res;

					// Reconnect chain: a connect query (callback OnConnected), then a
					// QPReLoginResult query (callback OnLogined), then Res is resent. Clearing
					// bReConnect first lets OnConnected start the chain exactly once.
					QPConnectState qpConnectState = new QPConnectState();
					qpConnectState.Refresh = true;
					qpConnectState.ServerIp = dtLogin.ServerIp;
					qpConnectState.ServerPort = dtLogin.ServerPort;
					dtLogin.bReConnect = false;
					LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnConnected, qpConnectState));
				}
				else if(param is QPDisConnect)
				{
					// 断开连接
					LJPDtLogin pDt = data as LJPDtLogin;
					Part part;
					if (pDt.parts.TryGetValue(typeof(QPConnectState), out part))
					{
						part.state = Part.StateEnum.None;
					}

					// Disconnects the main link first, then the chat link.
					pDt.netMgr.SendRequest(new Net.LJNetReqDisConnect() { fReConnect = -1 });

                    //发送聊天断开连接
                    pDt.netMgr.SendChatRequest(new Net.LJNetReqDisConnect() { fReConnect = -1 });
				}

				// 聊天连接请求
				else if(param is QPConnectChatState)
				{
					QPConnectChatState qpConnectState = param as QPConnectChatState;
					if (qpConnectState == null)
					{
						return;
					}
					
					LJPDtLogin dtLogin = (LJPDtLogin)data;

					// The chat address goes to the chat link only. ServerIp and ServerPort keep the
					// main server's address, which a later QPReLogin connects to again.
                    dtLogin.netMgr.SendChatRequest(new Net.LJNetReqConnect()
                    {
						ServerIp = qpConnectState.ServerIp, 
						ServerPort = qpConnectState.ServerPort,
						fReConnect = -1
					});
				}
                // 断开聊天连接
                else if (param is QPDisChatConnect )
                {
                    // Resets the shared connection part but disconnects only the chat link; the
                    // main link stays up.
                    LJPDtLogin pDt = data as LJPDtLogin;
                    Part part;
                    if (pDt.parts.TryGetValue(typeof(QPConnectState), out part))
                    {
                        part.state = Part.StateEnum.None;
                    }
                    pDt.netMgr.SendChatRequest(new Net.LJNetReqDisConnect() { fReConnect = -1 });
				}

			}
			
            /// <summary>
            /// Copies the connect state and then reports the result. When the reply or its Res is
            /// null, it returns without reporting.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                if (param is OPConnectStateRes)
                {
                    OPConnectStateRes opRes = param as OPConnectStateRes;
                    if (opRes == null || opRes.Res == null)
                    {
                        return;
                    }

                    LJPDtLogin pDt = data as LJPDtLogin;
                    pDt.ConnectState = opRes.Res.ConnectState;

                    OnSetQueryResult();
                }
            }

			/// <summary>
			/// Only OPDisConnect acts here. It drops both links but, unlike the QPDisConnect query,
			/// does not reset any part state.
			/// </summary>
			protected override void ChangeImp(LJDtOperationParam param)
			{
				// 断开连接
				if(param is OPDisConnect)
				{
					OPDisConnect opDisConnect = param as OPDisConnect;
					if (opDisConnect == null)
					{
						return;
					}
					
					LJPDtLogin pDt = data as LJPDtLogin;
					LJNetManager netMgr = pDt.netMgr;
					netMgr.SendRequest(new LJNetReqDisConnect() {fReConnect = -1});
                    // 断开游戏聊天服务器连接
                    netMgr.SendChatRequest(new LJNetReqDisConnect() { fReConnect = -1 });
				}
			}

			// 连接成功后，开始登入
			private void OnConnected (LJData d)
			{
				// Once bReConnect is true, further connect callbacks return early, so each
				// QPReLogin sends only one QPReLoginResult. The flag is set after that query is
				// sent.
				LJPDtLogin part = data as LJPDtLogin;
				if (part != null && part.bReConnect)
				{
					return;
				}

				QPReLoginResult qpReLoginResult = new QPReLoginResult();
				qpReLoginResult.Refresh = true;
				LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnLogined, qpReLoginResult));
				part.bReConnect = true;
			}

			
			/// <summary>
			/// Resends the request saved by QPReLogin, then hides the connect UI and sends the UI
			/// disable message with both flags false.
			/// </summary>
			private void OnLogined(LJData d)
			{
				LJPDtLogin pLogin = data as LJPDtLogin;
				pLogin.netMgr.SendRequest(pLogin.Res);

				LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdConnect));
				LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
			}
			
            /// <summary>
            /// Reports an empty list whatever parameter arrived.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                var operationParams = new List<LJDtOperationParam>();
                OnSetChangeResult(operationParams);
            }
		}

		protected class PartLoginResult : Part
		{
			public PartLoginResult(LJData data) : base(data)
			{
			}
			
			/// <summary>
			/// Builds and sends login requests. The replies come back through SetQueryResultImp.
			/// </summary>
			protected override void QueryImp(LJDtQueryParam param)
			{
				if(param is QPLoginResult)
				{
					QPLoginResult qpLoginResult = param as QPLoginResult;
					if (qpLoginResult == null)
					{
						return;
					}
					
					// 记录登入值
					LJPDtLogin pDt = data as LJPDtLogin;
					
					// The credentials are stored before any key is built, so the platform branches
					// read them from pDt.
					pDt.Account = qpLoginResult.Account;
					pDt.Password = qpLoginResult.Password;


					// Each platform branch gets a login key from LJLoginManager using different
					// inputs, stores it in LJGlobal.LastLoginKey and sends LJNetReqLogin with its
					// own fixed ChannelId. If the platform matches no branch, nothing is sent.
					if (LJGlobal.PlatformType == GameLoginPlatform.GLP_VelvoZa)
					{
						string loginKey = LJLoginManager.Instance.GetVelvoZaLoginKey(pDt.Account, pDt.Password);
						LJGlobal.LastLoginKey = loginKey;
                        

						LJNetReqLogin reqLogin = new LJNetReqLogin()
						{
							LoginKey = loginKey,
							ChannelId = "0",
							Version = LJGlobal.Version,
							fReConnect = -1
						};

						pDt.netMgr.SendRequest(reqLogin);
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_JOYO)
					{
						string loginKey = LJLoginManager.Instance.GetCYDETRALoginKey(pDt.Account);
						LJGlobal.LastLoginKey = loginKey;
                        

						LJNetReqLogin reqLogin = new LJNetReqLogin()
						{
							LoginKey = loginKey,
							Version = LJGlobal.Version,
							fReConnect = -1
						};

						pDt.netMgr.SendRequest(reqLogin);
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GOOGLEPLAY)
					{
						string _LoginKey = LJLoginManager.Instance.GetCaldaLioLoginKey();
						LJGlobal.LastLoginKey = _LoginKey;
                        

						LJNetReqLogin reqLogin = new LJNetReqLogin()
						{
							LoginKey = _LoginKey,
							ChannelId = "113702000",
							Version = LJGlobal.Version,
							fReConnect = -1
						};

						pDt.netMgr.SendRequest(reqLogin);
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GAMECENTER)
					{
						string _LoginKey = LJLoginManager.Instance.GetCaldaLioLoginKey();
						LJGlobal.LastLoginKey = _LoginKey;
                        

						LJNetReqLogin reqLogin = new LJNetReqLogin()
						{
							LoginKey = _LoginKey,
							ChannelId = "113701000",
							Version = LJGlobal.Version,
							fReConnect = -1
						};

						pDt.netMgr.SendRequest(reqLogin);
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_MFACE360)
					{
						// This branch takes its key inputs from the LJUIDataLoginMain singleton
						// rather than from the stored Account and Password.
						string account = LJUIDataLoginMain.Instance.mfaceAcount.data.MemberIDN;
						string token = LJUIDataLoginMain.Instance.mfaceAcount.data.Token;
						string _LoginKey = LJLoginManager.Instance.GetmFaceLoginKey(account, token);

						LJGlobal.LastLoginKey = _LoginKey;
                        

						LJNetReqLogin reqLogin = new LJNetReqLogin()
						{
							LoginKey = _LoginKey,
							ChannelId = "113702000",
							Version = LJGlobal.Version,
							fReConnect = -1
						};

						pDt.netMgr.SendRequest(reqLogin);
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_CYMEVEL)
					{
						// Combines the stored account with the session held by
						// LJUIDataLoginAccount.
						string _LoginKey = LJLoginManager.Instance.GetCymevelLoginKey(pDt.Account, LJUIDataLoginAccount.Instance.session);
						LJGlobal.LastLoginKey = _LoginKey;
                        

						LJNetReqLogin reqLogin = new LJNetReqLogin()
						{
							LoginKey = _LoginKey,
							ChannelId = "113702000",
							Version = LJGlobal.Version,
							fReConnect = -1
						};

						pDt.netMgr.SendRequest(reqLogin);
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_HUAWEI)
					{
						string _LoginKey = LJLoginManager.Instance.GetHuaWeiLoginKey(pDt.Account);
						LJGlobal.LastLoginKey = _LoginKey;


						LJNetReqLogin reqLogin = new LJNetReqLogin()
						{
							LoginKey = _LoginKey,
							ChannelId = "113702000",
							Version = LJGlobal.Version,
							fReConnect = -1
						};

						pDt.netMgr.SendRequest(reqLogin);
					}
				}
				else if(param is QPReLoginResult)
				{
					// 记录登入值
					string ChannelId = "0";
					
					LJPDtLogin pDt = data as LJPDtLogin;

					if (LJGlobal.PlatformType == GameLoginPlatform.GLP_VelvoZa)
					{
						ChannelId = "0";
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_JOYO)
					{
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_ANDROID)
					{
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GAMECENTER)
					{
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_GOOGLEPLAY)
					{
						ChannelId = "113702000";
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_MFACE360)
					{
						ChannelId = "113702000";
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_CYMEVEL)
					{
						ChannelId = "113702000";
					}
					else if (LJGlobal.PlatformType == GameLoginPlatform.GLP_HUAWEI)
					{
						ChannelId = "113702000";
					}
					

					 // Uses the UserId and ValidateKey saved from the last login reply. For
					 // example, UserId 1001 with key "abc" gives "2|1001|abc". Before any reply
					 // has arrived, it gives "2|0|", because string.Format writes null as empty.
					 string _LoginKey = string.Format("{0}|{1}|{2}", "2", pDt.UserId, pDt.ValidateKey);
					 LJGlobal.LastLoginKey = _LoginKey;

					LJNetReqLogin reqLogin = new LJNetReqLogin()
					{
						LoginKey =_LoginKey,
						ChannelId = ChannelId,
						Version = LJGlobal.Version,
						fReConnect = -1
					};

					pDt.netMgr.SendRequest(reqLogin);
					
				}
				// Gosu登陆
				else if (param is QPGusoLogin)
				{
					
					QPGusoLogin qpGusoLogin = param as QPGusoLogin;
					if (qpGusoLogin == null)
					{
						return;
					}
					LJPDtLogin pDt = data as LJPDtLogin;
					
					LJNetReqCaldalioLogin reqLogin = new LJNetReqCaldalioLogin()
					{
						ChannelId = qpGusoLogin.ChannelId,
						LoginKey = qpGusoLogin.LoginKey
					};
					
					pDt.netMgr.SendRequest(reqLogin);
				}
				
				// 角色登录
				else if (param is QPCharLogin)
				{
					// Sent on the chat link with LJGame.Instance.ValidateKey, which is set only
					// when a login reply carried a non-empty chat server IP.
					QPCharLogin qpCharLogin = param as QPCharLogin;
					LJPDtLogin pDt = data as LJPDtLogin;
					LJNetReqLogin reqLogin = new LJNetReqLogin()
					{
						LoginKey = LJGame.Instance.ValidateKey,
						ChannelId = "0",
						Version = LJGlobal.Version,
						fReConnect = -1
					};
					pDt.netMgr.SendChatRequest(reqLogin);
				}

			}
            
            /// <summary>
            /// Stores the login reply fields. Only a Logined result chains a server time check.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                if (param is OPLoginResultRes)
                {
                    OPLoginResultRes opRes = param as OPLoginResultRes;
                    if (opRes == null || opRes.Res == null)
                    {
                        return;
                    }

                    LJPDtLogin pDt = data as LJPDtLogin;
                    pDt.LoginResult = opRes.Res.LoginResult;
                    pDt.UserId = opRes.Res.UserId;
                    pDt.CharId = opRes.Res.CharId;
                    pDt.ValidateKey = opRes.Res.ValidateKey;
                    pDt.ConnectType = opRes.Res.ConnectType;

                    // 设置快速切换帐户的维护号
                    LJPlayerSetting.Instance.DeviceId = opRes.Res.FastKey;

					// 设置连接聊天服务器 ip 与 port
					if (!string.IsNullOrEmpty(opRes.Res.ChatServerIp))
					{
						LJGame.Instance.ChatServerIp = opRes.Res.ChatServerIp;
						LJGame.Instance.ChatServerPort = opRes.Res.ChatServerPort;
						LJGame.Instance.ValidateKey = opRes.Res.ValidateKey;
					}

                    if (opRes.Res.LoginResult == LoginResultEnum.Logined)
                    {

						QPCheckServerTime qpCstQuery = new QPCheckServerTime();
						// Ticks are local-time 100-nanosecond units counted from year 1. The
						// server echoes them back as ClientTime.
						qpCstQuery.ClientTime = System.DateTime.Now.Ticks;
						qpCstQuery.Refresh = true;
						
						LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtLogin, OnGetServerTime, qpCstQuery));

                    }
                }
				else if (param is OPCaldalioLoginRes )
				{
					OPCaldalioLoginRes opRes = param as OPCaldalioLoginRes;
					LJPDtLogin pDt = data as LJPDtLogin;

					if (opRes == null || opRes.Res == null)
					{
						return;
					}

					LJPlayerSetting.Instance.LoginGuid = opRes.Res.Guid;
					LJPlayerSetting.Instance.DeviceId = opRes.Res.DeviceId;
				}

				// Reached for every parameter except those that returned early on a null reply,
				// including types this part does not handle.
				OnSetQueryResult();
            }
			
			/// <summary>
			/// The parameter named data hides the part's own data field; this callback reads the
			/// object passed to it.
			/// </summary>
			private void OnGetServerTime(LJData data)
			{
				LJDtLogin dt = data as LJDtLogin;
				if(dt == null)
				{
					return;
				}
				// ServerTime is read with DateTime.FromBinary, so it is taken as the 64-bit form
				// that DateTime.ToBinary produces (ticks plus kind bits), not as plain ticks.
				LJTime.SetServerTime(System.DateTime.FromBinary(dt.ServerTime));
			}
			
			protected override void ChangeImp(LJDtOperationParam param)
			{
				if (param == null)
				{
					return;
				}
				
				LJPDtLogin pDt = data as LJPDtLogin;

				// OPBindAccount is the only change handled; it is turned into a single
				// LJNetReqBind.
				if(param is OPBindAccount)
				{
					OPBindAccount optBindAccount = param as OPBindAccount;

					LJNetReqBind reqBind = new LJNetReqBind();
					reqBind.Account = optBindAccount.Account;
					reqBind.AccountType = optBindAccount.AccountType;

					pDt.netMgr.SendRequest(reqBind);
				}

			}
			
            /// <summary>
            /// Unlike the other two parts, this one passes the incoming parameter on as its change
            /// result.
            /// </summary>
            protected override void SetChangeResultImp(LJDtOperationParam param)
            {
                var operationParams = new List<LJDtOperationParam>();
                operationParams.Add(param);
                OnSetChangeResult(operationParams);
            }
		}

		// "校验时间"的部分
		protected class PartGetServerTime : Part
		{
			public PartGetServerTime(LJData data) : base(data)
			{
			}
			
			/// <summary>
			/// Any parameter other than QPCheckServerTime is ignored.
			/// </summary>
			protected override void QueryImp(LJDtQueryParam param)
			{
				LJPDtLogin pDt = data as LJPDtLogin;
				
				QPCheckServerTime queryParam = param as QPCheckServerTime;
				if( queryParam == null )
				{
					return;
				}
				
				LJNetReqCheckServerTime netReqCheckTime = new LJNetReqCheckServerTime();
				netReqCheckTime.ClientTime = queryParam.ClientTime;
				netReqCheckTime.fReConnect = -1;
				pDt.netMgr.SendRequest(netReqCheckTime);
			}
			
            /// <summary>
            /// Writes the times and the server UTC offset (into LJUIUtils.SERVER_TIME_ZONE) before
            /// calling OnSetQueryResult. A null reply returns without reporting.
            /// </summary>
            protected override void SetQueryResultImp(LJDtOperationParam param)
            {
                var opRes = param as OPCheckServerTimeRes;
                if (opRes == null || opRes.Res == null)
                {
                    return;
                }

                LJPDtLogin pDt = data as LJPDtLogin;

				pDt.ClientTime = opRes.Res.ClientTime;
				pDt.ServerTime = opRes.Res.ServerTime; 
                
				LJUIUtils.SERVER_TIME_ZONE = opRes.Res.UtcOffset;

                OnSetQueryResult();
            }
			
			protected override void ChangeImp(LJDtOperationParam param)
			{
			}
			
			/// <summary>
			/// No changes are handled, so an empty result list is always reported.
			/// </summary>
			protected override void SetChangeResultImp(LJDtOperationParam param)
			{
				var operationParams = new List<LJDtOperationParam>();
				OnSetChangeResult(operationParams);
			}
		}

		#endregion




	}//end class LJPDtLogin
}//namespace end
