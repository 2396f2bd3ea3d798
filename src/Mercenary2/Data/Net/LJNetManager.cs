/*
 * Runs two client socket links, a main one and a chat one, sending requests as UTF-8 JSON tagged
 * with an integer protocol code and turning received frames back into typed response objects.
 * Socket callbacks only append entries to a per-link queue under that queue's lock. Update takes
 * at most one entry from each queue per call and dispatches it through a code-to-type table, so
 * response handlers run on the thread calling Update. A StateEnum per link gates both directions,
 * and sends with a positive fReConnect arm a reply timeout that Update turns into a reconnect
 * prompt. Initialize must run before requests or Update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data.Manager;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI;
using JsonFx.Json;
using Cymevel.Mercenary2.Main.Manager;

namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Holds both links side by side with parallel fields and methods. Members named Chat mirror
    /// the main ones but use their own client, queue, lock, state and timeout fields, while the
    /// reqTypes and resTypes tables are shared by both.
    /// </summary>
    public sealed class LJNetManager
    {
        /// <summary>
        /// Set only after InitNet and InitBusiness both return true; Connect, ConnectChat,
        /// DisConnect and DisChatConnect do nothing while it is false.
        /// </summary>
        private bool inited = false;
        /// <summary>
        /// Public, and written by Connect, DisConnect, SendMessage, ProcessReceivedMsg and the
        /// Connected socket callback; ProcessReceivedMsg and SendMessage read it to decide what may
        /// pass.
        /// </summary>
        public StateEnum state = StateEnum.None;
        /// <summary>
        /// Built in InitNet and reused by Connect, which replaces its EndPoint before each Setup;
        /// DisConnect sets it to null together with client.
        /// </summary>
        private Socket.Core.ClientConfig config = null;
        /// <summary>
        /// Main link; its four events are wired to the MsgThread callbacks in InitNet and unwired
        /// in DisConnect before the link is closed.
        /// </summary>
        private Socket.Core.IClient client = null;

        /// <summary>
        /// Chat link; unlike client it is rebuilt on demand, since ConnectChat calls InitChatNet,
        /// which only builds a new one while this is null.
        /// </summary>
        private Socket.Core.IClient ChatClient = null;
        private Socket.Core.ClientConfig ChatConfig = null;

        /// <summary>
        /// Taken around every change to receivedChatMsgs and the chat timeout fields; static, so
        /// every LJNetManager instance shares this one lock object.
        /// </summary>
        private static readonly object msgChatLocker = new object();
        /// <summary>
        /// False from a chat send that waits for a reply until any chat frame arrives; starts true,
        /// so no wait is pending at first.
        /// </summary>
        private bool RecvChatMsg = true;
        /// <summary>
        /// Allowed gap, in LJTime.RealTime units, after the last waiting chat send; replaced by
        /// that message's fReConnect.
        /// </summary>
        private float reConnectChatTime = 4;

        /// <summary>
        /// Chat queue, filled by the chat socket callbacks and drained by Update; created in
        /// InitChatNet.
        /// </summary>
        private List<ReceivedMsg> receivedChatMsgs = null;

        /// <summary>
        /// Chat counterpart of state, moved by ConnectChat, DisChatConnect, SendChatMessage,
        /// ProcessReceivedChatMsg and the chat Connected callback.
        /// </summary>
        public StateEnum ChatState = StateEnum.None;

        private short heartbeatChatInvertal = -1;
        private float SendChatTime;
        private LJINetRequest ChatReq;

        /// <summary>
        /// LJTime.RealTime of the last main send that armed the reply timeout; Update measures the
        /// silence from this value.
        /// </summary>
        private float SendTime;
        /// <summary>
        /// Last request SendRequest tried to send, kept even when the send failed, and handed to
        /// the relogin UI data by ShowReConnectUI.
        /// </summary>
        private LJINetRequest Req;


        /// <summary>
        /// Taken around every change to receivedMsgs and to RecvMsg, SendTime and reConnectTime;
        /// static, so shared by every instance.
        /// </summary>
        private static readonly object msgLocker = new object();
        /// <summary>
        /// True when no reply is awaited. A waiting send sets it false; any frame received on the
        /// main link, or the timeout firing in Update, sets it back to true, so each timeout
        /// prompts once.
        /// </summary>
        private bool RecvMsg = true;
        /// <summary>
        /// Allowed gap for the pending main reply; starts at 4 and takes the fReConnect of each
        /// waiting send.
        /// </summary>
        private float reConnectTime = 4;

        /// <summary>
        /// Main queue in arrival order: received frames plus entries that the Connected,
        /// DisConnected and HeartbeatReceived callbacks make up with empty bodies. Recreated by
        /// every InitNet call.
        /// </summary>
        private List<ReceivedMsg> receivedMsgs = null;

        private short heartbeatInvertal = -1;
        private float lastSendHeartbeatTime;

        /// <summary>
        /// Any code without a key here is dropped by SendRequest and SendChatRequest before
        /// anything is sent.
        /// </summary>
        Dictionary<LJProtocolCode, ReqType> reqTypes;
        /// <summary>
        /// Maps each incoming protocol code to the response type its JSON body is read into;
        /// entries whose codes are missing here are discarded after the state update in
        /// ProcessReceivedMsg.
        /// </summary>
        Dictionary<LJProtocolCode, ResType> resTypes;
        delegate LJINetResponse CreateNetResponseHandler();

        /// <summary>
        /// Per-link connection phase. Login is reached only through a drained
        /// LJClientLoginResultCmd, and only Login lets non-login codes be sent.
        /// </summary>
        public enum StateEnum : byte
        {
            None = 0,
            Connecting = 1,
            Connected = 2,
            Disconnected = 3,
            Login = 4,
        }

        /// <summary>
        /// One queued entry: the protocol code and the raw body bytes, decoded later on the Update
        /// path.
        /// </summary>
        private class ReceivedMsg
        {
            public LJProtocolCode ProtocolCode { get; set; }
            public byte[] MsgBody { get; set; }
        }

        /// <summary>
        /// Per-code request entry stored in reqTypes; InitRequestType creates every one with
        /// default values.
        /// </summary>
        private class ReqType
        {
            public byte MaxTimes { get; set; }
            public byte CurTimes { get; set; }
            public float Interval { get; set; }
            public float SendTime { get; set; }
        }

        /// <summary>
        /// Holds the type a code's JSON body is deserialized into; that type must be an
        /// LJINetResponse for ProcessMessage to be reached.
        /// </summary>
        private class ResType
        {
            public Type MsgType { get; set; }
        }
        /// <summary>
        /// Fills both code tables and always returns true. It builds new dictionaries, so running
        /// it again discards the previous tables.
        /// </summary>
        private bool InitBusiness()
        {
            InitRequestType();
            InitResponseType();
            return true;
        }

        /// <summary>
        /// Runs InitNet before InitBusiness and latches inited only when both succeed; once
        /// latched, later calls return true without rebuilding anything.
        /// </summary>
        public bool Initialize()
        {
            if (inited)
            {
                return true;
            }

            if (!InitNet())
            {
                return false;
            }
            if (!InitBusiness())
            {
                return false;
            }

            inited = true;
            return true;
        }

        /// <summary>
        /// Builds the main client with its config, subscribes the four callbacks, resets the main
        /// queue and then sets up the chat link. Calling it again replaces client and its queue,
        /// while InitChatNet keeps an already built chat client.
        /// </summary>
        public bool InitNet()
        {
            client = new Socket.Core.SocketClient(new Socket.Core.ServerCommand());
            // Connect replaces this endpoint before Setup, so the link goes to the address carried
            // by the LJConnect request.
            config = new Socket.Core.ClientConfig(new IPEndPoint(IPAddress.Parse("127.0.0.1"), 10000), 1024);
            config.RetryInterval = 0;
            config.RetryCount = 0;
            config.MaxConnection = 1;
            config.Blocking = false;
            config.ReceiveTimeout = 20000000;
            config.SendTimeout = 20000000;
            config.MaxMessageLength = 1024000;

            // Apart from the Connected callback setting state, these callbacks only queue entries;
            // decoding and handling wait for Update.
            client.Received += MsgThreadReceivedFunc;
            client.Connected += MsgThreadConnectedFunc;
            client.DisConnected += MsgThreadDisConnectedFunc;
            client.HeartbeatReceived += MsgThreadHeartbeatReceivedFunc;

            // A fresh list drops any entries still queued from an earlier client.
            receivedMsgs = new List<ReceivedMsg>();
            heartbeatInvertal = -1;

            // The chat link is set up together with the main one, so Initialize prepares both.
            InitChatNet();
            return true;
        }

        /// <summary>
        /// Same setup as InitNet for the chat link, skipped while a chat client exists; ConnectChat
        /// relies on this to rebuild a client that DisChatConnect set to null.
        /// </summary>
        private bool InitChatNet()
        {
            if(ChatClient != null)
            {
                return true;
            }
            ChatClient = new Socket.Core.SocketClient(new Socket.Core.ServerCommand());
            ChatConfig = new Socket.Core.ClientConfig(new IPEndPoint(IPAddress.Parse("127.0.0.1"), 10000), 1024);
            ChatConfig.RetryInterval = 0;
            ChatConfig.RetryCount = 0;
            ChatConfig.MaxConnection = 1;
            ChatConfig.Blocking = false;
            ChatConfig.ReceiveTimeout = 20000000;
            ChatConfig.SendTimeout = 20000000;
            ChatConfig.MaxMessageLength = 1024000;

            ChatClient.Received += MsgThreadReceivedChatFunc;
            ChatClient.Connected += MsgThreadConnectedChatFunc;
            ChatClient.DisConnected += MsgThreadDisConnectedChatFunc;
            ChatClient.HeartbeatReceived += MsgThreadHeartbeatReceivedChatFunc;

            // Only reached when a new chat client is built, so a rebuild also starts with an empty
            // chat queue.
            receivedChatMsgs = new List<ReceivedMsg>();
            heartbeatChatInvertal = -1;
            return true;
        }

        /// <summary>
        /// Chat counterpart of ProcessReceivedMsg with the same gate, decoding and error wrapping,
        /// but it reads and moves ChatState. A registered chat response also calls the shared
        /// HideReConnectUI.
        /// </summary>
        private void ProcessReceivedChatMsg(ReceivedMsg msg)
        {
            try
            {
                // Entries drained while ChatState is None, Connecting or Disconnected are dropped;
                // the chat Connected callback sets Connected before queueing LJConnectResult, so
                // that entry passes.
                if (ChatState != StateEnum.Connected && ChatState != StateEnum.Login)
                {
                    // not connect
                    return;
                }
                // As on the main link, only LJClientLoginResultCmd moves ChatState to Login, and
                // it does so before the body is read.
                if (msg.ProtocolCode == LJProtocolCode.LJClientLoginResultCmd)
                {
                    ChatState = StateEnum.Login;
                }
                else if (msg.ProtocolCode == LJProtocolCode.LJDisconnectResult)
                {
                    // After this entry is drained, later chat entries fail the gate above until a
                    // new connect sets Connected.
                    ChatState = StateEnum.Disconnected;
                }
                ResType resType;
                if (!resTypes.TryGetValue(msg.ProtocolCode, out resType))
                {
                    return;
                }

                HideReConnectUI();

                // process msg
                string msgBodyJsonStr = System.Text.Encoding.UTF8.GetString(msg.MsgBody);
                // Same empty-body rule as on the main link: the callbacks' empty arrays become an
                // empty JSON object.
                if (string.IsNullOrEmpty(msgBodyJsonStr))
                {
                    msgBodyJsonStr = "{}";
                }
                JsonReader reader = new JsonReader(msgBodyJsonStr);
                LJINetResponse netMsg = reader.Deserialize(resType.MsgType) as LJINetResponse;
                netMsg.ProcessMessage();
            }
            catch (Exception e)
            {
                // The entry was already removed from the chat queue, so a failed entry is not
                // retried; the rethrown exception leaves Update.
                if (null == msg)
                {
                    throw new Exception("Error   msg is null", e);
                }
                throw new Exception("Error  " + msg.ProtocolCode, e);
            }
        }
        /// <summary>
        /// Chat counterpart of SendRequest: LJConnect opens the chat link at the request's ServerIp
        /// and ServerPort, LJDisconnect closes it, and any other registered code goes through
        /// SendChatMessage. A failed chat send shows no reconnect prompt.
        /// </summary>
        public void SendChatRequest(LJINetRequest req)
        {

            ReqType reqType;
            // reqTypes is built in Initialize, so this lookup needs Initialize to have run;
            // unregistered codes return here.
            if (!reqTypes.TryGetValue(req.ProtocolCode, out reqType))
            {
                return;
            }

            if (req.ProtocolCode == LJProtocolCode.LJConnect)
            {
                // If ToMessage does not yield an LJClientConnectProtocol, the cast gives null and
                // nothing is done.
                LJClientConnectProtocol msg = req.ToMessage() as LJClientConnectProtocol;
                if (msg != null)
                {
                    ConnectChat(msg.ServerIp, msg.ServerPort);
                }
            }
            else if (req.ProtocolCode == LJProtocolCode.LJDisconnect)
            {
                DisChatConnect();
            }
            else
            {
                // Kept before sending, so it holds the request even when the send fails.
                ChatReq = req;

                bool ret = SendChatMessage(req.ProtocolCode, req.ToMessage());
                if (!ret && ChatState == StateEnum.Disconnected)
                {
                }
            }
        }

        /// <summary>
        /// Points the main client at ip:port and starts connecting. IPAddress.Parse throws on text
        /// that is not an IP address, so host names are not accepted.
        /// </summary>
        private void Connect(string ip, int port)
        {
            if (!inited)
            {
                return;
            }

            // Setup receives the same config object each time, with only EndPoint changed.
            config.EndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            client.Setup(config);
            // Set before StartConnect: the Connected handler, which may run on the socket side
            // before StartConnect returns, moves the state on to Connected.
            state = StateEnum.Connecting;
            client.StartConnect();
            // Records the attempt time in the relogin UI data, on the same clock as the reply
            // timeout.
            LJUIDataRelogin.Instance.lastReConnectTime = LJTime.RealTime;
        }

        /// <summary>
        /// Like Connect, but it first calls InitChatNet, so a chat link closed by DisChatConnect is
        /// rebuilt with fresh callbacks and an empty queue before reconnecting.
        /// </summary>
        private void ConnectChat(string ip, int port)
        {
            if (!inited)
            {
                return;
            }
            InitChatNet();

            ChatConfig.EndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            ChatClient.Setup(ChatConfig);
            // Set before StartConnect for the same reason as in Connect.
            ChatState = StateEnum.Connecting;
            ChatClient.StartConnect();
        }

        /// <summary>
        /// Sets state itself before queueing, so the LJConnectResult entry passes the gate in
        /// ProcessReceivedMsg even though the state was Connecting.
        /// </summary>
        private void MsgThreadConnectedFunc(object sender, Socket.Core.SessionArgs e)
        {
            state = StateEnum.Connected;
            // The empty body is later read as an empty JSON object, so LJNetResConnect is built
            // from no fields.
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = LJProtocolCode.LJConnectResult, MsgBody = new byte[0] };
            lock (msgLocker)
            {
                receivedMsgs.Add(msg);
            }
        }

        /// <summary>
        /// Closes the main link and drops the client and config references. Handlers are removed
        /// before client.DisConnect, so this close queues no LJDisconnectResult entry, and state is
        /// set directly instead.
        /// </summary>
        private void DisConnect()
        {
            if (!inited)
            {
                return;
            }
            if (null == client)
            {
                return;
            }
            client.Received -= MsgThreadReceivedFunc;
            client.Connected -= MsgThreadConnectedFunc;
            client.DisConnected -= MsgThreadDisConnectedFunc;
            client.HeartbeatReceived -= MsgThreadHeartbeatReceivedFunc;

            client.DisConnect();
            // Entries still in the queue are dropped when drained, since Disconnected fails the
            // gate in ProcessReceivedMsg.
            state = StateEnum.Disconnected;
            client = null;
            config = null;
        }

        /// <summary>
        /// Chat counterpart of DisConnect; ChatClient and ChatConfig become null, which lets the
        /// next ConnectChat build them again through InitChatNet.
        /// </summary>
        private void DisChatConnect()
        {
            if (!inited)
            {
                return;
            }
            if (null == ChatClient)
            {
                return;
            }
            ChatClient.Received -= MsgThreadReceivedChatFunc;
            ChatClient.Connected -= MsgThreadConnectedChatFunc;
            ChatClient.DisConnected -= MsgThreadDisConnectedChatFunc;
            ChatClient.HeartbeatReceived -= MsgThreadHeartbeatReceivedChatFunc;

            ChatClient.DisConnect();
            ChatState = StateEnum.Disconnected;
            ChatClient = null;
            ChatConfig = null;
        }

        /// <summary>
        /// The state is left as it is here: ProcessReceivedMsg turns it Disconnected when it
        /// drains the LJDisconnectResult entry, so the entry of a dropped link passes its state
        /// check. The entry of a connect that failed is discarded there.
        /// </summary>
        private void MsgThreadDisConnectedFunc(object sender, Socket.Core.SessionArgs e)
        {
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = LJProtocolCode.LJDisconnectResult, MsgBody = new byte[0] };
            lock (msgLocker)
            {
                receivedMsgs.Add(msg);
            }
        }

        /// <summary>
        /// Drains at most one main entry and then at most one chat entry per call, so a backlog of
        /// n entries takes n calls. Each entry is taken out under its lock and handled outside it,
        /// so callbacks can keep queueing while a response is processed.
        /// </summary>
        public void Update()
        {
            ReceivedMsg msg = null;
            bool received = false;
            lock (msgLocker)
            {
                if (receivedMsgs.Count > 0)
                {
                    received = true;
                    msg = receivedMsgs[0];
                    // Taking index 0 keeps first-in, first-out order.
                    receivedMsgs.RemoveAt(0);
                }
            }
            if (received)
            {
                // A null entry ends the call early, so the chat queue is not read on that call.
                if (null == msg)
                {
                    return;
                }
                ProcessReceivedMsg(msg);
            }
            else if (!RecvMsg && LJTime.RealTime - SendTime > reConnectTime)
            {
                // Reached only on calls where the main queue was empty. Example: a send at
                // RealTime 100 with fReConnect 3 sets SendTime 100 and reConnectTime 3; at 103.5
                // with no frame received, 3.5 > 3 fires. RecvMsg goes back to true first, so the
                // prompt is asked for once per timeout.
                lock (msgLocker)
                {
                    RecvMsg = true;
                }
                // This 5.0 ends up in fTimeScale of the relogin UI data; a failed send in
                // SendRequest passes 1.0 instead.
                ShowReConnectUI(5.0f);
            }

            // Cleared before the chat queue is read, so the main entry is not handled a second
            // time.
            msg = null;
            received = false;
            lock (msgChatLocker)
            {
                if (receivedChatMsgs.Count > 0)
                {
                    received = true;
                    msg = receivedChatMsgs[0];
                    receivedChatMsgs.RemoveAt(0);
                }
            }
            if (received)
            {
                if (null == msg)
                {
                    return;
                }
                // Chat entries follow the same one-per-call rule; an exception from the main entry
                // above leaves Update before this point.
                ProcessReceivedChatMsg(msg);
            }
            else if (!RecvChatMsg && LJTime.RealTime - SendChatTime > reConnectChatTime)
            {
                // Note: 聊天短线重连 和 游戏短线重连  目前一起
            }
        }

        /// <summary>
        /// Returns false when the message was not handed to the socket. Before login, only
        /// LJClientLoginCmd and LJCaldalioClientLoginCmd pass; every other code returns false
        /// without changing the state.
        /// </summary>
        private bool SendMessage(LJProtocolCode protocolCode, LJClientSendProtocolBase msg)
        {
            if (state != StateEnum.Login && protocolCode != LJProtocolCode.LJClientLoginCmd && protocolCode != LJProtocolCode.LJCaldalioClientLoginCmd)
            {
                return false;
            }
            // The whole message object is written as JSON; the protocol code travels separately as
            // the frame's integer code, not inside the body.
            StringBuilder jsonBuilder = new StringBuilder();
            JsonWriter writer = new JsonWriter(jsonBuilder);
            writer.Write(msg);

            string dataString = jsonBuilder.ToString();
            // An empty serialization is not sent and leaves the timeout fields untouched.
            if (string.IsNullOrEmpty(dataString))
            {
                return false;
            }
            // Marks the link Disconnected so SendRequest shows the reconnect prompt; this check
            // comes after the login gate, so a non-login code before login never gets here.
            if (null == client || null == client.ServerSession)
            {
                state = StateEnum.Disconnected;
                return false;
            }
            // Only messages with a positive fReConnect start the reply timeout. Each such send
            // restarts it with that message's own limit, and the last send wins. The wait starts
            // before the send, since the reply may arrive (and end the wait) before Send returns;
            // a failed send puts the previous wait back.
            bool waitReply = msg.fReConnect > 0.0f;
            // Snapshot of the current wait, put back if the send fails; lastRecvMsg is read again
            // under the lock before being changed.
            bool lastRecvMsg = RecvMsg;
            float lastSendTime = SendTime;
            float lastReConnectTime = reConnectTime;
            if (waitReply)
            {
                lock (msgLocker)
                {
                    lastRecvMsg = RecvMsg;
                    SendTime = LJTime.RealTime;
                    reConnectTime = msg.fReConnect;
                    RecvMsg = false;
                }
            }

            // The protocol code is cast to int for the frame, and the body is the UTF-8 bytes of
            // the JSON text.
            bool ret = client.ServerSession.Send(new Socket.Core.ServerMessage((int)protocolCode, System.Text.Encoding.UTF8.GetBytes(dataString)));

            // Example: a wait pending since RealTime 100 with limit 3; a new send at 101 with
            // fReConnect 10 fails, so SendTime goes back to 100, reConnectTime to 3 and RecvMsg to
            // false, as before the send.
            if (!ret && waitReply)
            {
                lock (msgLocker)
                {
                    SendTime = lastSendTime;
                    reConnectTime = lastReConnectTime;
                    RecvMsg = lastRecvMsg;
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs from the client's Received event. The frame's method code becomes the protocol
        /// code; an integer with no enum name still queues but finds no entry in resTypes later.
        /// </summary>
        private void MsgThreadReceivedFunc(object sender, Socket.Core.ReceivedArgs receivedArgs)
        {
            // MemoryStream.ToArray copies the whole stream into a new array, so the queued body
            // does not depend on the stream after the callback returns.
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = (LJProtocolCode)(receivedArgs.ReceiveInfo.MethodCode), MsgBody = (receivedArgs.ReceiveInfo.ReceiveStream as MemoryStream).ToArray() };
            lock (msgLocker)
            {
                // Any received frame ends the pending reply wait, not only the reply to the
                // request that armed it; heartbeat entries do not, since their callback leaves
                // RecvMsg alone.
                RecvMsg = true;
                receivedMsgs.Add(msg);
            }
        }
        /// <summary>
        /// Chat counterpart of MsgThreadReceivedFunc, ending the chat wait instead of the main one.
        /// </summary>
        private void MsgThreadReceivedChatFunc(object sender, Socket.Core.ReceivedArgs receivedArgs)
        {
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = (LJProtocolCode)(receivedArgs.ReceiveInfo.MethodCode), MsgBody = (receivedArgs.ReceiveInfo.ReceiveStream as MemoryStream).ToArray() };
            lock (msgChatLocker)
            {
                RecvChatMsg = true;
                receivedChatMsgs.Add(msg);
            }
        }

        /// <summary>
        /// Like MsgThreadConnectedFunc, sets ChatState before queueing so its LJConnectResult entry
        /// passes the chat gate.
        /// </summary>
        private void MsgThreadConnectedChatFunc(object sender, Socket.Core.SessionArgs e)
        {
            ChatState = StateEnum.Connected;
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = LJProtocolCode.LJConnectResult, MsgBody = new byte[0] };
            lock (msgChatLocker)
            {
                receivedChatMsgs.Add(msg);
            }
        }

        /// <summary>
        /// Leaves ChatState as it is; ProcessReceivedChatMsg sets Disconnected when it drains this
        /// entry, and drops the entry if the link never got past Connecting.
        /// </summary>
        private void MsgThreadDisConnectedChatFunc(object sender, Socket.Core.SessionArgs e)
        {
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = LJProtocolCode.LJDisconnectResult, MsgBody = new byte[0] };
            lock (msgChatLocker)
            {
                receivedChatMsgs.Add(msg);
            }
        }

        /// <summary>
        /// Queues an empty LJHeartPackeage entry and leaves RecvChatMsg unchanged, so a heartbeat
        /// does not end a chat reply wait.
        /// </summary>
        private void MsgThreadHeartbeatReceivedChatFunc(object sender, Socket.Core.HeartbeatReceivedArgs e)
        {
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = LJProtocolCode.LJHeartPackeage, MsgBody = new byte[0] };
            lock (msgChatLocker)
            {
                receivedChatMsgs.Add(msg);
            }
        }

        /// <summary>
        /// Same steps as SendMessage on the chat link: the login gate reads ChatState, a missing
        /// chat client or session marks ChatState Disconnected, and the chat wait fields are armed
        /// before the send and restored if it fails.
        /// </summary>
        private bool SendChatMessage(LJProtocolCode protocolCode, LJClientSendProtocolBase msg)
        {
            if (ChatState != StateEnum.Login && protocolCode != LJProtocolCode.LJClientLoginCmd && protocolCode != LJProtocolCode.LJCaldalioClientLoginCmd)
            {
                return false;
            }
            StringBuilder jsonBuilder = new StringBuilder();
            JsonWriter writer = new JsonWriter(jsonBuilder);
            writer.Write(msg);

            string dataString = jsonBuilder.ToString();
            if (string.IsNullOrEmpty(dataString))
            {
                return false;
            }
            if (null == ChatClient || null == ChatClient.ServerSession)
            {
                ChatState = StateEnum.Disconnected;
                return false;
            }
            // The wait starts before the send, as in SendMessage.
            bool waitReply = msg.fReConnect > 0.0f;
            bool lastRecvMsg = RecvChatMsg;
            float lastSendTime = SendChatTime;
            float lastReConnectTime = reConnectChatTime;
            if (waitReply)
            {
                lock (msgChatLocker)
                {
                    lastRecvMsg = RecvChatMsg;
                    SendChatTime = LJTime.RealTime;
                    reConnectChatTime = msg.fReConnect;
                    RecvChatMsg = false;
                }
            }

            // Chat frames use the same form as main frames: integer protocol code and UTF-8 JSON
            // body.
            bool ret = ChatClient.ServerSession.Send(new Socket.Core.ServerMessage((int)protocolCode, System.Text.Encoding.UTF8.GetBytes(dataString)));

            if (!ret && waitReply)
            {
                lock (msgChatLocker)
                {
                    SendChatTime = lastSendTime;
                    reConnectChatTime = lastReConnectTime;
                    RecvChatMsg = lastRecvMsg;
                }
            }
            return ret;
        }
        private void SendHeartbeatMsg()
        {
            if (heartbeatInvertal > 0)
            {
                return;
            }
            if (LJTime.RealTime - lastSendHeartbeatTime < heartbeatInvertal)
            {
                return;
            }
            lastSendHeartbeatTime = LJTime.RealTime;
        }

        /// <summary>
        /// Queues an empty LJHeartPackeage entry. When drained it is decoded as LJNetResHeartBeat
        /// and, as a registered code, hides the reconnect prompt, though it does not clear RecvMsg.
        /// </summary>
        private void MsgThreadHeartbeatReceivedFunc(object sender, Socket.Core.HeartbeatReceivedArgs e)
        {
            ReceivedMsg msg = new ReceivedMsg() { ProtocolCode = LJProtocolCode.LJHeartPackeage, MsgBody = new byte[0] };
            lock (msgLocker)
            {
                receivedMsgs.Add(msg);
            }
        }
        /// <summary>
        /// Registers every code a caller may send; the indexer replaces existing entries, so a code
        /// listed twice still has one entry. LJConnect and LJDisconnect must stay registered
        /// because both send paths look them up before treating them as connect and disconnect.
        /// </summary>
        private void InitRequestType()
        {
            reqTypes = new Dictionary<LJProtocolCode, ReqType>();
            // These two never reach the socket: the send paths turn them into Connect or
            // ConnectChat and DisConnect or DisChatConnect.
            reqTypes[LJProtocolCode.LJConnect] = new ReqType();
            reqTypes[LJProtocolCode.LJDisconnect] = new ReqType();
            // One of the two login codes SendMessage lets through before the state reaches Login;
            // LJCaldalioClientLoginCmd below is the other.
            reqTypes[LJProtocolCode.LJClientLoginCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJMailListCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJMapInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJPVEFightePrepareCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJPVEFighteEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharBagInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJWarehouseSellGoodsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroImproveStarCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroImproveQualityCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroImproveStarPieceCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharRenameCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharChangeIconCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroPutOnEquipmentCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJWarehouseMergeEquipCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJShopInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroEquipEnhanceCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJShopBuyGoodsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroSkillUpCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJActivityInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJActivityFightEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharSigninCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJActivityFightPrepareCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJWarehouseUseItemCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJArenaCharInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJArenaChangeLineupCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJArenaChangeDefenderCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJArenaChallengeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJArenaResetCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJArenaBuyTicketCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJArenaTopInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJArenaRecordInfosCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharBoxInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharBoxDrawCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJMailReadCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJGetMasterTasksCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJGetMasterTaskAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJGetDailyTasksCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJGetDailyTaskAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJMailReciveCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJExpeditionInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExpeditionFightPrepareCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExpeditionFightEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExpeditionResetCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExpeditionReliveCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExpeditionDrawRewardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharExchangeMoneyCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJHeroFragMergeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSweepCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharBuySkillPointCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharGuideFinishCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharStoryFinishCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJGenerateOrderCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJRechargeVaildCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJRechargeFaildLogCmd] = new ReqType();

            //资源矿
            reqTypes[LJProtocolCode.LJExclusiveGetRobRecodeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveGetMaterialDetailsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveUseStaminaItemCmd] = new ReqType();

            //封神台
            reqTypes[LJProtocolCode.LJSublimeArenaGetWarRecodeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaChangeLineupCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaGetTopsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaGetInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaGetChallengersCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaGetAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaChallengeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaResetCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJSublimeArenaBuyTicketCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharLabyrinthGetInfoCmd] = new ReqType();    // 迷宫
            reqTypes[LJProtocolCode.LJCharLabyrinthBuyStepCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthRemoveCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthWarEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthEnterCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthResetCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthExitCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthGetPassAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthGetFriendFightInfoCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJServerTimeQueryCmd] = new ReqType();
            // Chat codes sit in the same table as game codes; the table does not choose the link,
            // the caller's choice of SendRequest or SendChatRequest does.
            reqTypes[LJProtocolCode.LJCharChatInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJChatSubscribeChannelCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJChatSendMessageCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJHeroAutoPutOnEquCmd] = new ReqType();


            reqTypes[LJProtocolCode.LJCharBoxAcquireGoodsCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJShopSpecialInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJShopSpecialBuyGoodsCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJChatAddBlacklistCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJChatRemoveBlacklistCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJShareBattleCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJGetBattleReportCmd] = new ReqType();

            // 财神庙
            reqTypes[LJProtocolCode.LJExchangeGetInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExchangeAddEnergyCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExchangeGoldCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExchangeGetAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJPVEGetMapStarAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExchangeGoldStartCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJPVEResetMissionCmd] = new ReqType();


            reqTypes[LJProtocolCode.LJAllianceCreateCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceSearchCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceGetInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceGetDataCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceManifestoReworkCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceSettingCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceDisbandCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceJoinCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceRequestOperateCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceExitCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceKickCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceHandOverCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorshipCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceGetWorshipAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllicanceGetRequestListCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAlliancePresbyterOptCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharPickCityBoxCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharDrawGiftCmd] = new ReqType();



            #region   LJProtocolCode.LJHeroImproveStarPieceCmd LJProtocolCode.LJFriendGetCharInfosCmd
            // Registered a second time here; the indexer overwrites the earlier entry, so the
            // table keeps one key for this code.
            reqTypes[LJProtocolCode.LJHeroImproveStarPieceCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJFriendGetCharInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendPresentXdlCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendAllPresentXdlCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendDeleteCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendChangeNameCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendGetStrangersCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendRequestCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendSearchCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendGetAwardInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendGetAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendGetAwardMoreCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendGetRequestInfosCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendRequestOperateCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJFriendAllRequestOptCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharShareCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharGameGradeCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharRewardVideoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharLabyrinthFlashCmd] = new ReqType();

            // Second login code allowed before Login, but only a drained LJClientLoginResultCmd,
            // not LJCaldalioClientLoginResultCmd, moves the state to Login.
            reqTypes[LJProtocolCode.LJCaldalioClientLoginCmd] = new ReqType();


            reqTypes[LJProtocolCode.LJCharLabyrinthSweepCmd] = new ReqType();


            reqTypes[LJProtocolCode.LJPayVaildCmd] = new ReqType();

            #endregion

            reqTypes[LJProtocolCode.LJAllianceWarInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarCurFighterInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarDamageRankingCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarDamageListCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarGoodsInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarGoodsApplyListCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarApplyGoodsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarAssignGoodsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarAssignRecordCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarResetCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceFightEnterCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceFightPrepareCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceFightEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWarOpenCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceFightInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharChangeLanguageCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJGeneratePlatformSwitchCodeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJPlatformSwitchCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJPlatformSwitchQueryCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharUpdateFileCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharBindCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveUpStarCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveImproveCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveComposeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveRefreshCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveRobCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveRobFightEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJExclusiveOpenDefendCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJOperatingActivityReceiveCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJActivitySweepCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJCharFreeAutoFightCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharUpdateAwardCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceLevelUpCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldFightInfoCmd] = new ReqType();

            //资源矿
            reqTypes[LJProtocolCode.LJCharResourceInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceGrabCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceGrabEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceBuyGrabNumCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceIncreaseOutPutCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceOpenDefendCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceDelayExploreCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceAddDefendItemCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceAbandonCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceHarvestCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceRobCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceRobEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceWarRecodeCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceGetWarInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJCharResourceGrabCheckCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJHeroContactActiveCmd] = new ReqType();    //激活位置羁绊
            reqTypes[LJProtocolCode.LJHeroGetCommentInfoCmd] = new ReqType();    //各战报的所有信息
            reqTypes[LJProtocolCode.LJHeroCommentCommentCmd] = new ReqType();    //骂战
            reqTypes[LJProtocolCode.LJHeroCommentAssistCmd] = new ReqType();    //点赞

            reqTypes[LJProtocolCode.LJAllianceWorldInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldEnrollInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldRequestCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldDeclareCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldChangeStateCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldChangeLineupCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldDonateItemCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldPlayerStateInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldPrepareCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldFightEndCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldRecordsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldFightRecordsCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldFightReplayCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldShopCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldShopBuyCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldDonationInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldDonateCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldClearCDCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceTechnologyInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceWorldShopInfoCmd] = new ReqType();
            reqTypes[LJProtocolCode.LJAllianceTechnologyAddExpCmd] = new ReqType();

            reqTypes[LJProtocolCode.LJAllianceWorldCurRecordCmd] = new ReqType();
        }

        /// <summary>
        /// Maps each incoming code to the type its JSON body is deserialized into. A code missing
        /// here is dropped after any state change in ProcessReceivedMsg, so no handler runs and the
        /// reconnect prompt stays.
        /// </summary>
        private void InitResponseType()
        {
            resTypes = new Dictionary<LJProtocolCode, ResType>();
            // LJConnectResult, LJDisconnectResult and LJHeartPackeage are the codes the socket
            // callbacks queue with empty bodies; they must stay registered or those events are
            // never handled.
            resTypes[LJProtocolCode.LJConnectResult] = new ResType() { MsgType = typeof(LJNetResConnect) };
            resTypes[LJProtocolCode.LJDisconnectResult] = new ResType() { MsgType = typeof(LJNetResDisConnect) };
            resTypes[LJProtocolCode.LJNotifyClientDisconnect] = new ResType() { MsgType = typeof(LJNetResNotifyDisConnect) };
            resTypes[LJProtocolCode.LJHeartPackeage] = new ResType() { MsgType = typeof(LJNetResHeartBeat) };
            // Decoded like any other response, after ProcessReceivedMsg has already moved the
            // state to Login.
            resTypes[LJProtocolCode.LJClientLoginResultCmd] = new ResType() { MsgType = typeof(LJNetResLogin) };
            resTypes[LJProtocolCode.LJCharInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResCharInfo) };
            resTypes[LJProtocolCode.LJHeroInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroInfo) };
            resTypes[LJProtocolCode.LJMailListResultCmd] = new ResType() { MsgType = typeof(LJNetResMailList) };
            resTypes[LJProtocolCode.LJMapInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResPVEMapList) };
            resTypes[LJProtocolCode.LJPVEFightePrepareResultCmd] = new ResType() { MsgType = typeof(LJNetResPVEFightPrepare) };
            resTypes[LJProtocolCode.LJPVEFighteEndResultCmd] = new ResType() { MsgType = typeof(LJNetResPVEFightEnd) };
            resTypes[LJProtocolCode.LJCharBagInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResBagInfo) };
            resTypes[LJProtocolCode.LJCharChangeResultCmd] = new ResType() { MsgType = typeof(LJNetResCharInfoChange) };
            resTypes[LJProtocolCode.LJHeroImproveStarResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroImproveStar) };
            resTypes[LJProtocolCode.LJHeroImproveQualityResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroImproveQuality) };
            resTypes[LJProtocolCode.LJHeroImproveStarPieceResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroImproveStarPiece) };
            resTypes[LJProtocolCode.LJCharRenameResultCmd] = new ResType() { MsgType = typeof(LJNetResCharRename) };
            resTypes[LJProtocolCode.LJCharChangeIconResultCmd] = new ResType() { MsgType = typeof(LJNetResCharChangePhoto) };
            resTypes[LJProtocolCode.LJHeroPutOnEquipmentResultCmd] = new ResType() { MsgType = typeof(LJNetResPutOnEquip) };
            resTypes[LJProtocolCode.LJShopInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResShopStore) };
            resTypes[LJProtocolCode.LJHeroEquipEnhanceResultCmd] = new ResType() { MsgType = typeof(LJNetResStregthEquip) };
            // This code and LJKickByManagerCmd have no request code in InitRequestType; they are
            // handled whenever they arrive.
            resTypes[LJProtocolCode.LJProcessErrorCmd] = new ResType() { MsgType = typeof(LJNetResErrorInfo) };
            resTypes[LJProtocolCode.LJKickByManagerCmd] = new ResType() { MsgType = typeof(LJNetResKickByManager) };
            resTypes[LJProtocolCode.LJShopBuyGoodsResultCmd] = new ResType() { MsgType = typeof(LJNetResShopBuy) };
            resTypes[LJProtocolCode.LJHeroSkillUpResultCmd] = new ResType() { MsgType = typeof(LJNetResSkillLevelUp) };

            resTypes[LJProtocolCode.LJActivityInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResEveryDayFight) };
            resTypes[LJProtocolCode.LJActivityFightEndResultCmd] = new ResType() { MsgType = typeof(LJNetResActivityFightEnd) };
            resTypes[LJProtocolCode.LJActivityFightPrepareResultCmd] = new ResType() { MsgType = typeof(LJNetResActivityFight) };
            resTypes[LJProtocolCode.LJCharSigninResultCmd] = new ResType() { MsgType = typeof(LJNetResSign) };

            resTypes[LJProtocolCode.LJCharRewardVideoResultCmd] = new ResType() { MsgType = typeof(LJNetResViewUnityAds) };


            resTypes[LJProtocolCode.LJArenaCharInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaBase) };
            resTypes[LJProtocolCode.LJSublimeArenaGetInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedNessBase) };
            resTypes[LJProtocolCode.LJArenaChangeLineupResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaLineup) };
            resTypes[LJProtocolCode.LJArenaChangeDefenderResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaChangeEnemy) };
            resTypes[LJProtocolCode.LJArenaChallengeResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaFight) };
            resTypes[LJProtocolCode.LJArenaResetResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaResetCd) };
            resTypes[LJProtocolCode.LJArenaBuyTicketResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaBuyTicket) };
            resTypes[LJProtocolCode.LJArenaTopInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaRanking) };

            resTypes[LJProtocolCode.LJSublimeArenaGetChallengersResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedChallengersResult) };
            resTypes[LJProtocolCode.LJSublimeArenaGetTopsResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedNessRanking) };
            resTypes[LJProtocolCode.LJSublimeArenaGetAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedNessAward) };

            resTypes[LJProtocolCode.LJArenaRecordInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResArenaRecord) };

            resTypes[LJProtocolCode.LJSublimeArenaGetWarRecodeResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedNessRecord) };
            resTypes[LJProtocolCode.LJSublimeArenaChallengeResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedNessFight) };
            resTypes[LJProtocolCode.LJSublimeArenaResetResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedResetCD) };
            resTypes[LJProtocolCode.LJSublimeArenaBuyTicketResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedBuyTick) };


            resTypes[LJProtocolCode.LJCharBoxInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResBox) };
            resTypes[LJProtocolCode.LJCharBoxDrawResultCmd] = new ResType() { MsgType = typeof(LJNetResBoxDraw) };


            resTypes[LJProtocolCode.LJGetMasterTasksResultCmd] = new ResType() { MsgType = typeof(LJNetResTaskMainInfo) };
            resTypes[LJProtocolCode.LJGetMasterTaskAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResTaskMainReward) };
            resTypes[LJProtocolCode.LJGetDailyTasksResultCmd] = new ResType() { MsgType = typeof(LJNetResTaskDailyInfo) };
            resTypes[LJProtocolCode.LJGetDailyTaskAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResTaskDailyReward) };

            resTypes[LJProtocolCode.LJExpeditionInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResExpeditionInfo) };
            resTypes[LJProtocolCode.LJExpeditionFightPrepareResultCmd] = new ResType() { MsgType = typeof(LJNetResExpeditionPrepare) };
            resTypes[LJProtocolCode.LJExpeditionFightEndResultCmd] = new ResType() { MsgType = typeof(LJNetResExpeditionEnd) };
            resTypes[LJProtocolCode.LJExpeditionResetResultCmd] = new ResType() { MsgType = typeof(LJNetResExpeditionReset) };
            resTypes[LJProtocolCode.LJExpeditionReliveResultCmd] = new ResType() { MsgType = typeof(LJNetResExpeditionRelive) };
            resTypes[LJProtocolCode.LJExpeditionDrawRewardResultCmd] = new ResType() { MsgType = typeof(LJNetResExpeditionDrawReward) };
            resTypes[LJProtocolCode.LJCharExchangeMoneyResultCmd] = new ResType() { MsgType = typeof(LJNetResExchangeMoney) };

            resTypes[LJProtocolCode.LJHeroFragMergeResultCmd] = new ResType() { MsgType = typeof(LJNetResCallHero) };
            resTypes[LJProtocolCode.LJSweepResultCmd] = new ResType() { MsgType = typeof(LJNetResWipeOut) };
            resTypes[LJProtocolCode.LJCharBuySkillPointResultCmd] = new ResType() { MsgType = typeof(LJNetResBuySkillPoint) };
            resTypes[LJProtocolCode.LJServerTimeQueryResultCmd] = new ResType() { MsgType = typeof(LJNetResCheckServerTime) };

            resTypes[LJProtocolCode.LJCharChatInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResChatInfo) };
            resTypes[LJProtocolCode.LJChatSubscribeChannelResultCmd] = new ResType() { MsgType = typeof(LJNetResChatSubscribeChannel) };
            resTypes[LJProtocolCode.LJChatSendMessageNotifyCmd] = new ResType() { MsgType = typeof(LJNetResChatSendMessageNotify) };

            resTypes[LJProtocolCode.LJHeroAutoPutOnEquResultCmd] = new ResType() { MsgType = typeof(LJNetResEquipShortCut) };

            resTypes[LJProtocolCode.LJCharBoxAcquireGoodsResultCmd] = new ResType() { MsgType = typeof(LJNetResBoxPickupSuccess) };

            resTypes[LJProtocolCode.LJShopSpecialInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResMallInfo) };
            resTypes[LJProtocolCode.LJShopSpecialBuyGoodsResultCmd] = new ResType() { MsgType = typeof(LJNetResMallBuy) };

            resTypes[LJProtocolCode.LJChatAddBlacklistResultCmd] = new ResType() { MsgType = typeof(LJNetResChatAddBlacklist) };
            resTypes[LJProtocolCode.LJChatRemoveBlacklistResultCmd] = new ResType() { MsgType = typeof(LJNetResChatRemoveBlacklist) };

            resTypes[LJProtocolCode.LJShareBattleResultCmd] = new ResType() { MsgType = typeof(LJNetResReportShare) };
            resTypes[LJProtocolCode.LJGetBattleReportResultCmd] = new ResType() { MsgType = typeof(LJNetResReportGet) };


            resTypes[LJProtocolCode.LJSublimeArenaChangeLineupResultCmd] = new ResType() { MsgType = typeof(LJNetResPeakedNessTeamChange) };


            resTypes[LJProtocolCode.LJExchangeGetInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResGetPanInfo) };
            resTypes[LJProtocolCode.LJExchangeAddEnergyResultCmd] = new ResType() { MsgType = typeof(LJNetResPanRecharge) };
            resTypes[LJProtocolCode.LJExchangeGoldResultCmd] = new ResType() { MsgType = typeof(LJNetResPanPlay) };
            resTypes[LJProtocolCode.LJExchangeGetAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResPanGet) };
            resTypes[LJProtocolCode.LJPVEGetMapStarAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResStarGiftGet) };
            resTypes[LJProtocolCode.LJExchangeGoldStartResultCmd] = new ResType() { MsgType = typeof(LJNetResOpenPan) };
            resTypes[LJProtocolCode.LJPVEResetMissionResultCmd] = new ResType() { MsgType = typeof(LJNetResResetMission) };


            resTypes[LJProtocolCode.LJAllianceCreateResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceCreate) };
            resTypes[LJProtocolCode.LJAllianceSearchResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceSearch) };
            resTypes[LJProtocolCode.LJAllianceGetInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceGetInfos) };
            resTypes[LJProtocolCode.LJAllianceGetDataResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceGetData) };
            resTypes[LJProtocolCode.LJAllianceManifestoReworkResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceSetNotice) };
            resTypes[LJProtocolCode.LJAllianceSettingResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceSetting) };
            resTypes[LJProtocolCode.LJAllianceDisbandResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceDisband) };
            resTypes[LJProtocolCode.LJAllianceJoinResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceJoin) };
            resTypes[LJProtocolCode.LJAllianceRequestOperateResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceProcessJoin) };
            resTypes[LJProtocolCode.LJAllianceExitResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceQuit) };
            resTypes[LJProtocolCode.LJAllianceKickResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceKick) };
            resTypes[LJProtocolCode.LJAllianceHandOverResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceHandOver) };
            resTypes[LJProtocolCode.LJAllianceWorshipResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceWorship) };
            resTypes[LJProtocolCode.LJAllianceGetWorshipAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceWorshipReward) };
            resTypes[LJProtocolCode.LJAllicanceGetRequestListResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceGetRequestList) };
            resTypes[LJProtocolCode.LJAlliancePresbyterOptResultCmd] = new ResType() { MsgType = typeof(LJNetResAlliancePresbyter) };
            resTypes[LJProtocolCode.LJWarehouseUseItemResultCmd] = new ResType() { MsgType = typeof(LJNetResUseBagItem) };
            resTypes[LJProtocolCode.LJCharStoryFinishResultCmd] = new ResType() { MsgType = typeof(LJNetResStoryFinish) };
            resTypes[LJProtocolCode.LJCharGuideFinishResultCmd] = new ResType() { MsgType = typeof(LJNetResGuideFinish) };
            resTypes[LJProtocolCode.LJCharPickCityBoxResultCmd] = new ResType() { MsgType = typeof(LJNetResCityBox) };
            // Second registration of this code with the same type; the indexer keeps one entry.
            resTypes[LJProtocolCode.LJHeroImproveStarPieceResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroImproveStarPiece) };

            resTypes[LJProtocolCode.LJMaintenanceTimeResultCmd] = new ResType() { MsgType = typeof(LJNetMaintenanceTimeResult) };

            // 资源矿
            resTypes[LJProtocolCode.LJExclusiveGetMaterialDetailsResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveGetMaterialDetailsResult) };
            resTypes[LJProtocolCode.LJExclusiveUseStaminaItemResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveUseStaminaItemResult) };
            resTypes[LJProtocolCode.LJAllianceLevelUpResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceLevelUP) };

            // Two codes share LJNetResRechargeVaildResult: this one and LJRechargeVaildResultCmd
            // below decode to the same type.
            resTypes[LJProtocolCode.LJRechargeOrderFailedCmd] = new ResType() { MsgType = typeof(LJNetResRechargeVaildResult) };
            resTypes[LJProtocolCode.LJGenerateOrderResultCmd] = new ResType() { MsgType = typeof(LJNetResGenerateOrderResult) };
            resTypes[LJProtocolCode.LJVipMessageResultCmd] = new ResType() { MsgType = typeof(LJNetVipMessageResult) };

            resTypes[LJProtocolCode.LJRechargeVaildResultCmd] = new ResType() { MsgType = typeof(LJNetResRechargeVaildResult) };
            resTypes[LJProtocolCode.LJRechargeFaildLogResultCmd] = new ResType() { MsgType = typeof(LJNetResRechargeFailLogResult) };

            resTypes[LJProtocolCode.LJCharLabyrinthGetInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeInfo) };
            resTypes[LJProtocolCode.LJCharLabyrinthBuyStepResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeBuyStep) };
            resTypes[LJProtocolCode.LJCharLabyrinthRemoveResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeMove) };
            resTypes[LJProtocolCode.LJCharLabyrinthWarEndResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeEndResult) };
            resTypes[LJProtocolCode.LJCharLabyrinthEnterResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeEnterResult) };
            resTypes[LJProtocolCode.LJCharLabyrinthResetResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeReset) };
            resTypes[LJProtocolCode.LJCharLabyrinthExitResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeExitResult) };
            resTypes[LJProtocolCode.LJCharLabyrinthGetPassAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeGetPassAward) };

            resTypes[LJProtocolCode.LJCharDrawGiftResultCmd] = new ResType() { MsgType = typeof(LJNetResDrawGift) };
            resTypes[LJProtocolCode.LJCharLabyrinthGetFriendFightInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeAssist) };

            resTypes[LJProtocolCode.LJCharLabyrinthFlashResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeFlashResult) };

            resTypes[LJProtocolCode.LJCharLabyrinthSweepResultCmd] = new ResType() { MsgType = typeof(LJNetResMazeSweepResult) };


            #region  LJProtocolCode.LJHeroImproveStarPieceResultCmd  LJProtocolCode.LJFriendGetCharInfosResultCmd
            #region Friend

            resTypes[LJProtocolCode.LJFriendGetCharInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResFSQueryFriends) };
            resTypes[LJProtocolCode.LJFriendPresentXdlResultCmd] = new ResType() { MsgType = typeof(LJNetResFSGivePresent) };
            resTypes[LJProtocolCode.LJFriendAllPresentXdlResultCmd] = new ResType() { MsgType = typeof(LJNetResFSGivePresentAll) };
            resTypes[LJProtocolCode.LJFriendDeleteResultCmd] = new ResType() { MsgType = typeof(LJNetResFSDeleteFriend) };
            resTypes[LJProtocolCode.LJFriendChangeNameResultCmd] = new ResType() { MsgType = typeof(LJNetResFSChangeFriendName) };
            resTypes[LJProtocolCode.LJFriendGetStrangersResultCmd] = new ResType() { MsgType = typeof(LJNetResFSQueryRecommends) };
            resTypes[LJProtocolCode.LJFriendRequestResultCmd] = new ResType() { MsgType = typeof(LJNetResFSAskFriend) };
            resTypes[LJProtocolCode.LJFriendSearchResultCmd] = new ResType() { MsgType = typeof(LJNetResFSSearchFriend) };
            resTypes[LJProtocolCode.LJFriendGetAwardInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResFSQueryRewards) };
            resTypes[LJProtocolCode.LJFriendGetAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResFSGetOneReward) };
            resTypes[LJProtocolCode.LJFriendGetAwardMoreResultCmd] = new ResType() { MsgType = typeof(LJNetResFSGetAllReward) };
            resTypes[LJProtocolCode.LJFriendGetRequestInfosResultCmd] = new ResType() { MsgType = typeof(LJNetResFSQueryRequests) };
            resTypes[LJProtocolCode.LJFriendRequestOperateResultCmd] = new ResType() { MsgType = typeof(LJNetResFSOperateOneRequests) };
            resTypes[LJProtocolCode.LJFriendAllRequestOptResultCmd] = new ResType() { MsgType = typeof(LJNetResFSOperateAllRequests) };

            #endregion
            // Result of the second login command; it is decoded and handled but does not change
            // the state.
            resTypes[LJProtocolCode.LJCaldalioClientLoginResultCmd] = new ResType() { MsgType = typeof(LJNetResCaldalioLogin) };

            #endregion


            resTypes[LJProtocolCode.LJAllianceWarInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuitu) };
            resTypes[LJProtocolCode.LJAllianceWarCurFighterInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituCurFightPlayer) };
            resTypes[LJProtocolCode.LJAllianceWarDamageRankingResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituDamage) };
            resTypes[LJProtocolCode.LJAllianceWarGoodsInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituGoodInfo) };
            resTypes[LJProtocolCode.LJAllianceWarGoodsApplyListResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituApplyGoodQueue) };
            resTypes[LJProtocolCode.LJAllianceWarApplyGoodsResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituApplyGood) };
            resTypes[LJProtocolCode.LJAllianceWarAssignGoodsResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituAssignGood) };
            resTypes[LJProtocolCode.LJAllianceWarAssignRecordResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituAssignRecord) };
            resTypes[LJProtocolCode.LJAllianceWarResetResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituReset) };
            resTypes[LJProtocolCode.LJAllianceFightEnterResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituEnter) };
            resTypes[LJProtocolCode.LJAllianceFightPrepareResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituFightBegin) };
            resTypes[LJProtocolCode.LJAllianceFightEndResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceTuituFightEnd) };
            resTypes[LJProtocolCode.LJAllianceWarOpenResultCmd] = new ResType() { MsgType = typeof(LJNetResOpenAllianceTuitu) };
            resTypes[LJProtocolCode.LJAllianceWarDamageListResultCmd] = new ResType() { MsgType = typeof(LJAllianceWarDamage) };
            resTypes[LJProtocolCode.LJAllianceFightInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceFightRecord) };

            resTypes[LJProtocolCode.LJGeneratePlatformSwitchCodeResultCmd] = new ResType() { MsgType = typeof(LJNetResSwitchPlatformGetCode) };
            resTypes[LJProtocolCode.LJPlatformSwitchResultCmd] = new ResType() { MsgType = typeof(LJNetResSwitchPlatform) };
            resTypes[LJProtocolCode.LJPlatformSwitchQueryResultCmd] = new ResType() { MsgType = typeof(LJNetResSwitchPlatformQuery) };


            resTypes[LJProtocolCode.LJCharUpdateFileResultCmd] = new ResType() { MsgType = typeof(LJNetResResDownloadStatResult) };

            resTypes[LJProtocolCode.LJCharBindResultCmd] = new ResType() { MsgType = typeof(LJNetResBind) };
            resTypes[LJProtocolCode.LJExclusiveUpStarResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveUpStarResult) };
            resTypes[LJProtocolCode.LJExclusiveImproveResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveImproveResult) };
            resTypes[LJProtocolCode.LJExclusiveComposeResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveComposeResult) };
            resTypes[LJProtocolCode.LJExclusiveRefreshResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveRefreshResult) };
            resTypes[LJProtocolCode.LJExclusiveRobResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveRobResult) };
            resTypes[LJProtocolCode.LJExclusiveRobFightEndResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveRobFightEndResult) };
            resTypes[LJProtocolCode.LJExclusiveOpenDefendResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveOpenDefendResult) };
            resTypes[LJProtocolCode.LJExclusiveGetRobRecodeResultCmd] = new ResType() { MsgType = typeof(LJNetResExclusiveGetRobRecodeResult) };

            resTypes[LJProtocolCode.LJOperatingActivityReceiveResultCmd] = new ResType() { MsgType = typeof(LJNetResActivityRewardResult) };
            resTypes[LJProtocolCode.LJActivitySweepResultCmd] = new ResType() { MsgType = typeof(LJNetResActivityWipeResult) };

            resTypes[LJProtocolCode.LJCharFreeAutoFightResultCmd] = new ResType() { MsgType = typeof(LJNetResFreeVipTime) };
            resTypes[LJProtocolCode.LJCharUpdateAwardResultCmd] = new ResType() { MsgType = typeof(LJNetResBoxGift) };

            resTypes[LJProtocolCode.LJCharResourceInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceInfoResult) };
            resTypes[LJProtocolCode.LJCharResourceGrabResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceGrabResult) };
            resTypes[LJProtocolCode.LJCharResourceGrabEndResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceGrabEndResult) };
            resTypes[LJProtocolCode.LJCharResourceBuyGrabNumResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceBuyGrabNumResult) };
            resTypes[LJProtocolCode.LJCharResourceIncreaseOutPutResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceIncreaseOutPutResult) };
            resTypes[LJProtocolCode.LJCharResourceOpenDefendResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceOpenDefendResult) };
            resTypes[LJProtocolCode.LJCharResourceDelayExploreResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceDelayExploreResult) };
            resTypes[LJProtocolCode.LJCharResourceAddDefendItemResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceAddDefendItemResult) };
            resTypes[LJProtocolCode.LJCharResourceAbandonResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceAbandonResult) };
            resTypes[LJProtocolCode.LJCharResourceHarvestResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceHarvestResult) };
            resTypes[LJProtocolCode.LJCharResourceRobResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceRobResult) };
            resTypes[LJProtocolCode.LJCharResourceRobEndResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceRobEndResult) };
            resTypes[LJProtocolCode.LJCharResourceWarRecodeResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceWarRecodeResult) };
            resTypes[LJProtocolCode.LJCharResourceGetWarInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceGetWarInfoResult) };
            resTypes[LJProtocolCode.LJCharResourceGrabCheckResultCmd] = new ResType() { MsgType = typeof(LJNetResCharResourceGrabCheckResult) };

            resTypes[LJProtocolCode.LJHeroContactActiveResultCmd] = new ResType() { MsgType = typeof(LJNetResAtiveHeroResult) };
            resTypes[LJProtocolCode.LJHeroCommentResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroComment) };
            resTypes[LJProtocolCode.LJHeroCommentCommentResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroCommentComment) };
            resTypes[LJProtocolCode.LJHeroCommentAssistResultCmd] = new ResType() { MsgType = typeof(LJNetResHeroCommentAssist) };


            resTypes[LJProtocolCode.LJAllianceWorldInfoResultCmd] = new ResType() { MsgType = typeof(LJNetAllianceBattleInfoResult) };
            resTypes[LJProtocolCode.LJAllianceWorldEnrollInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleEnrollInfoResult) };
            resTypes[LJProtocolCode.LJAllianceWorldRequestResultCmd] = new ResType() { MsgType = typeof(LJNetAllianceBattleJoinResult) };
            resTypes[LJProtocolCode.LJAllianceWorldDeclareResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleDeclareResult) };
            resTypes[LJProtocolCode.LJAllianceWorldChangeStateResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleChangeStateResult) };
            resTypes[LJProtocolCode.LJAllianceWorldChangeLineupResultCmd] = new ResType() { MsgType = typeof(LJNetResAlliancebattleChangeLineupResult) };
            resTypes[LJProtocolCode.LJAllianceWorldDonateItemResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleDonateItemResult) };
            resTypes[LJProtocolCode.LJAllianceWorldPlayerStateInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattlePlayerStateInfoResult) };
            resTypes[LJProtocolCode.LJAllianceWorldPrepareResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleFightPrepareResult) };
            resTypes[LJProtocolCode.LJAllianceWorldFightEndResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleFightEndResult) };
            resTypes[LJProtocolCode.LJAllianceWorldRecordsResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleAllianceRecordResult) };
            resTypes[LJProtocolCode.LJAllianceWorldFightRecordsResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattlePlayerRecordResult) };
            resTypes[LJProtocolCode.LJAllianceWorldFightReplayResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleFightReplayResult) };
            resTypes[LJProtocolCode.LJAllianceWorldShopResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleShopResult) };
            resTypes[LJProtocolCode.LJAllianceWorldShopBuyResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleShopBuyResult) };
            resTypes[LJProtocolCode.LJAllianceWorldDonationInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleDonationInfoResult) };
            resTypes[LJProtocolCode.LJAllianceWorldDonateResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleDonateResult) };
            resTypes[LJProtocolCode.LJAllianceWorldClearCDResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleClearDonatCDeResult) };
            resTypes[LJProtocolCode.LJAllianceTechnologyInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleTechnologyInfoResult) };
            resTypes[LJProtocolCode.LJAllianceTechnologyAddExpResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattleTechnologyAddExpResult) };
            resTypes[LJProtocolCode.LJAllianceWorldShopInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceBattlePeopleShopInfo) };

            resTypes[LJProtocolCode.LJAllianceWorldFightInfoResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceFightResult) };

            resTypes[LJProtocolCode.LJAllianceWorldCurRecordResultCmd] = new ResType() { MsgType = typeof(LJNetResAllianceCurRecordResult) };
        }

        /// <summary>
        /// Asks the UI to show the reconnect prompt. It does nothing while no main object exists or
        /// while its run state is exactly LJMSLogin; a subclass of LJMSLogin does not match the
        /// GetType comparison.
        /// </summary>
        private void ShowReConnectUI(float delayTime)
        {
            LJMain main = LJGame.Instance.GetMain();
            if (null == main || main.GetRunState().GetType() == typeof(LJMSLogin))
            {
                // 游戏没开始 不做提示框
                return;
            }
            // Runs only while bshow reads false, so repeated timeouts or failed sends do not send
            // a second show.
            if (!LJUIDataRelogin.Instance.bshow)
            {
                // An LJMsgUIDisable(true, false) goes out before the prompt; HideReConnectUI sends
                // LJMsgUIDisable(false, false) after hiding it.
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
                LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
                arg.IsModel = false;
                arg.IsCloseAuto = false;
                // Req is the last request passed through SendRequest, possibly the one whose send
                // just failed; chat requests are never handed over here.
                LJUIDataRelogin.Instance.Req = Req;
                // delayTime is stored as fTimeScale: 5.0 from the reply timeout in Update, 1.0
                // from a failed send in SendRequest.
                LJUIDataRelogin.Instance.fTimeScale = delayTime;


                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow((int)(LJUIGlobal.IdConnect), arg));
            }
        }

        /// <summary>
        /// Called for every registered response drained on either link, heartbeats included, so any
        /// decoded entry closes the prompt; does nothing while bshow reads false.
        /// </summary>
        private void HideReConnectUI()
        {
            if (LJUIDataRelogin.Instance.bshow)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide((int)(LJUIGlobal.IdConnect)));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
            }
        }
        /// <summary>
        /// Entry point for main-link requests. LJConnect and LJDisconnect return right after their
        /// link action; everything else is serialized and sent, and a failed send while the state
        /// is Disconnected shows the reconnect prompt.
        /// </summary>
        public void SendRequest(LJINetRequest req)
        {

            ReqType reqType;
            if (!reqTypes.TryGetValue(req.ProtocolCode, out reqType))
            {
                return;
            }

            // The connect request carries its target in ServerIp and ServerPort; Connect does
            // nothing before Initialize has succeeded.
            if (req.ProtocolCode == LJProtocolCode.LJConnect)
            {
                LJClientConnectProtocol msg = req.ToMessage() as LJClientConnectProtocol;
                if (msg != null)
                {
                    Connect(msg.ServerIp, msg.ServerPort);
                }
                return;
            }
            else if (req.ProtocolCode == LJProtocolCode.LJDisconnect)
            {
                DisConnect();
                return;
            }
            else
            {
                // Stored first, so ShowReConnectUI below can pass on the request that just failed.
                Req = req;
                bool ret = SendMessage(req.ProtocolCode, req.ToMessage());
                // Traces: after DisConnect the state is Disconnected and a game code fails the
                // login gate, so the prompt shows; while Connected but not logged in, the same
                // code fails with state Connected and no prompt; a login code with no session sets
                // Disconnected inside SendMessage and the prompt shows.
                if (!ret && state == StateEnum.Disconnected)
                {
                    // reconnect
                    ShowReConnectUI(1.0f);
                }
            }
        }

        /// <summary>
        /// Handles one drained entry in order: state gate, state changes for login and disconnect,
        /// type lookup, prompt hide, JSON decode and ProcessMessage. Any failure is rethrown to
        /// Update with the protocol code in its message.
        /// </summary>
        private void ProcessReceivedMsg(ReceivedMsg msg)
        {
            try
            {
                // Entries drained while the state is None, Connecting or Disconnected are dropped
                // without decoding, including those left in the queue after DisConnect.
                if (state != StateEnum.Connected && state != StateEnum.Login)
                {
                    // not connect
                    return;
                }
                // Any LJClientLoginResultCmd sets Login before its body is read, whatever the body
                // reports, and from then on SendMessage lets every code through.
                if (msg.ProtocolCode == LJProtocolCode.LJClientLoginResultCmd)
                {
                    state = StateEnum.Login;
                }
                else if (msg.ProtocolCode == LJProtocolCode.LJDisconnectResult)
                {
                    // The LJDisconnectResult entry itself still goes on to be decoded below; later
                    // entries fail the gate until Connected is set again.
                    state = StateEnum.Disconnected;
                }
                ResType resType;
                // Unregistered codes, including any integer the socket delivered that has no enum
                // name, stop here after the state checks and do not hide the prompt.
                if (!resTypes.TryGetValue(msg.ProtocolCode, out resType))
                {
                    return;
                }

                HideReConnectUI();

                // process msg
                string msgBodyJsonStr = System.Text.Encoding.UTF8.GetString(msg.MsgBody);
                // Bodies from the socket callbacks are empty arrays, which decode to an empty
                // string; replacing that with "{}" gives the reader an empty object instead of no
                // input.
                if (string.IsNullOrEmpty(msgBodyJsonStr))
                {
                    msgBodyJsonStr = "{}";
                }
                JsonReader reader = new JsonReader(msgBodyJsonStr);
                // If the decoded object is not an LJINetResponse, the as-cast gives null and the
                // next call throws, which the catch below wraps like any other failure.
                LJINetResponse netMsg = reader.Deserialize(resType.MsgType) as LJINetResponse;
                netMsg.ProcessMessage();
            }
            catch(Exception e)
            {
                // A null entry is reported without a code; otherwise the protocol code goes into
                // the message and the original exception is kept as the inner exception.
                if (null == msg)
                {
                    throw new Exception("Error   msg is null", e);
                }
                throw new Exception("Error  " + msg.ProtocolCode, e);
            }
        }
    }
}
