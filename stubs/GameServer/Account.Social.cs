using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// Mail, chat, daily and main tasks, daily sign-in. Rewards (Mail DropList, the tasks' drop
    /// bags, Sign rows: "type|id|number" with LJDropDownEnum types) go to the character's money,
    /// and a change push (LJCharChangeResultCmd) tells the client; a refused request pushes an
    /// error (LJProcessErrorCmd) instead of its answer. Chat messages are kept with their channel
    /// and go back, as the chat port's push, to the character subscribed to that channel.
    /// </summary>
    public partial class Account
    {
        partial void Social(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonArray mails = StoredArray("LJMailListResultProtocol", "List");
            JsonObject chat = Stored("Chat");
            JsonArray messages = chat["Messages"] as JsonArray ?? (JsonArray)(chat["Messages"] = new JsonArray());
            JsonArray blackList = StoredArray("LJCharChatInfoResultProtocol", "BlackList");
            string id = req["MailId"] != null ? (string)req["MailId"] : req["CharId"] != null ? (string)req["CharId"] : string.Empty;
            JsonObject mail = mails.OfType<JsonObject>().FirstOrDefault(m => (string)m["Id"] == id);
            switch (request)
            {
                case LJProtocolCode.LJMailReadCmd:
                    if (mail != null)
                    {
                        mail["IsRead"] = true;
                    }
                    break;
                case LJProtocolCode.LJMailReciveCmd:
                    if (mail == null)
                    {
                        Refuse(LJDataConstCode.ERR_MAIL_NOT_FOUND);
                        break;
                    }
                    mails.Remove(mail);
                    JsonObject taken = Give(Cell("Mail", (int)mail["ConfigId"], "DropList"));
                    taken["DeleteMails"] = new JsonArray(id);
                    Push(LJProtocolCode.LJCharChangeResultCmd, taken);
                    break;
                case LJProtocolCode.LJGetDailyTaskAwardCmd:
                    Claim(req, result, "LJGetDailyTasksResultProtocol", "TaskDaily", "DailyTaskChanges");
                    break;
                case LJProtocolCode.LJGetMasterTaskAwardCmd:
                    Claim(req, result, "LJGetMasterTasksResultProtocol", "TaskMain", "MasterTaskChanges");
                    break;
                case LJProtocolCode.LJCharUpdateAwardCmd:
                    // The main tasks' rewards and this month's sign-in awards, from the tables.
                    result["MasterTaskAward"] = new JsonObject(Rows("TaskMain").Select(r => new KeyValuePair<string, JsonNode>(r["Id"], DropBag(r["AwardId"]))));
                    result["SignAwards"] = new JsonArray(Rows("Sign").Select(r => (JsonNode)new JsonObject
                    {
                        ["Month"] = DateTime.Now.AddHours(-5).Month,
                        ["Times"] = int.Parse(r["SignTime"]),
                        ["Double"] = int.Parse(r["DoubleLevel"]),
                        ["Award"] = new JsonArray(new JsonObject { ["TypeEnum"] = int.Parse(r["AwardType"]), ["ConfigId"] = int.Parse(r["AwardID"]), ["Num"] = int.Parse(r["AwardNum"]) }),
                    }).ToArray());
                    break;
                case LJProtocolCode.LJCharSigninCmd:
                    Sign(req, result, info);
                    break;
                case LJProtocolCode.LJChatSubscribeChannelCmd:
                    int channel = EnumValue<LJChatChannelTypeEnum>(req["Channel"]);
                    long since = req["HistoryTime"] != null ? (long)req["HistoryTime"] : 0;
                    chat["Channel"] = channel;
                    result["Channel"] = channel;
                    result["HistoryMessage"] = new JsonArray(messages.Where(m => (int)m["Channel"] == channel && (long)m["SendTime"] > since).Select(m => m.DeepClone()).ToArray());
                    break;
                case LJProtocolCode.LJChatSendMessageCmd:
                    // No channel is sent: a private message names its target, any other goes to
                    // the channel the sender is subscribed to.
                    bool privacy = !string.IsNullOrEmpty((string)req["PrivacyCharId"]);
                    int subscribed = chat["Channel"] != null ? (int)chat["Channel"] : 0;
                    JsonObject message = new JsonObject
                    {
                        ["Channel"] = privacy ? (int)LJChatChannelTypeEnum.Privacy : subscribed,
                        ["Sender"] = new JsonObject
                        {
                            ["CharId"] = info["CharId"]?.DeepClone(), ["CharName"] = info["Name"]?.DeepClone(), ["LogoId"] = int.Parse((string)info["HeadIcon"] ?? "0"),
                            ["VipRank"] = info["VipLevel"]?.DeepClone(), ["Level"] = info["Level"]?.DeepClone(), ["AllianceId"] = 0,
                        },
                        ["TargetInfo"] = req["PrivacyCharId"]?.DeepClone(),
                        ["Param"] = req["Param"]?.DeepClone(),
                        ["Content"] = req["Content"]?.DeepClone(),
                        ["TargetContent"] = string.Empty,
                        ["SendTime"] = DateTime.Now.Ticks,
                    };
                    messages.Add(message);
                    if (privacy || (int)message["Channel"] == subscribed)
                    {
                        Push(LJProtocolCode.LJChatSendMessageNotifyCmd, (JsonObject)message.DeepClone());
                    }
                    break;
                case LJProtocolCode.LJChatAddBlacklistCmd:
                    JsonNode sender = messages.Select(m => m["Sender"]).LastOrDefault(s => (string)s["CharId"] == id);
                    if (sender != null && !blackList.Any(b => (string)b["CharId"] == id))
                    {
                        blackList.Add(sender.DeepClone());
                    }
                    break;
                case LJProtocolCode.LJChatRemoveBlacklistCmd:
                    foreach (JsonNode b in blackList.Where(b => (string)b["CharId"] == id).ToList())
                    {
                        blackList.Remove(b);
                    }
                    break;
            }
        }

        /// <summary>
        /// A finished, unclaimed task is claimed once: its drop bag goes to the character, and the
        /// change push carries the money and the task.
        /// </summary>
        private void Claim(JsonObject req, JsonObject result, string listName, string table, string changes)
        {
            int taskId = req["TaskId"] != null ? (int)req["TaskId"] : 0;
            JsonArray tasks = StoredArray(listName, "TaskInfos");
            JsonObject task = tasks.OfType<JsonObject>().FirstOrDefault(t => (int)t["TaskId"] == taskId);
            if (task == null || !(bool)task["IsComplete"] || (bool)task["IsAward"])
            {
                Refuse(LJDataConstCode.ERR_TASK_NOT_COMPLETE);
                return;
            }
            task["IsAward"] = true;
            string drops = DropBag(Cell(table, taskId, "AwardId"));
            result["TaskId"] = taskId;
            result["GoodsInfos"] = new JsonArray(Drops(drops).Select(d => (JsonNode)new JsonObject { ["TypeEnum"] = d[0], ["ConfigId"] = d[1], ["Num"] = d[2] }).ToArray());
            result["TaskList"] = tasks.DeepClone();
            JsonObject change = Give(drops);
            change[changes] = new JsonObject { [taskId.ToString()] = task.DeepClone() };
            Push(LJProtocolCode.LJCharChangeResultCmd, change);
        }

        /// <summary>
        /// One sign-in a day (the day turns at 05:00), counted in the month: the next Sign row's
        /// award. The day just signed can be signed again once for its double, from its VIP level.
        /// </summary>
        private void Sign(JsonObject req, JsonObject result, JsonObject info)
        {
            Func<DateTime, DateTime> day = t => t.AddHours(-5).Date;
            DateTime last = info["LastSigninTime"] != null ? (DateTime)info["LastSigninTime"] : new DateTime(2000, 1, 1);
            int times = info["SigninTimes"] != null && day(last).Month == day(DateTime.Now).Month ? (int)info["SigninTimes"] : 0;
            int signDouble = info["SigninDouble"] != null ? (int)info["SigninDouble"] : 0;
            Dictionary<string, string> row = Rows("Sign").FirstOrDefault(r => r["SignTime"] == (day(last) == day(DateTime.Now) ? times : times + 1).ToString());
            if (row == null || (day(last) == day(DateTime.Now) && ((int)req["SignTimes"] != times || signDouble == times
                || int.Parse(row["DoubleLevel"]) == 0 || (int)info["VipLevel"] < int.Parse(row["DoubleLevel"]))))
            {
                Refuse(LJDataConstCode.ERR_SIGNED_TODAY);
                return;
            }
            if (day(last) == day(DateTime.Now))
            {
                signDouble = times;
            }
            else
            {
                times++;
            }
            DateTime now = DateTime.Now;
            info["SigninTimes"] = times;
            info["SigninDouble"] = signDouble;
            info["LastSigninTime"] = now;
            result["SigninTimes"] = times;
            result["SigninDouble"] = signDouble;
            result["LastSigninTime"] = now;
            Push(LJProtocolCode.LJCharChangeResultCmd, Give(row["AwardType"] + "|" + row["AwardID"] + "|" + row["AwardNum"]));
        }

        /// <summary>
        /// Gives the goods of a drop list to the character: gold and diamonds (as LJMoneyTypeEnum
        /// Gold and DiamondTotal in the change push's Moneys); other goods are not kept here.
        /// </summary>
        private JsonObject Give(string drops)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonObject moneys = new JsonObject();
            foreach (int[] d in Drops(drops))
            {
                string field = d[0] == (int)LJDropDownEnum.Gold ? "Gold" : d[0] == (int)LJDropDownEnum.Diamond ? "Diamond" : null;
                if (field != null)
                {
                    info[field] = (int)info[field] + d[2];
                    moneys[((int)(field == "Gold" ? LJMoneyTypeEnum.Gold : LJMoneyTypeEnum.DiamondTotal)).ToString()] = (int)info[field];
                }
            }
            return new JsonObject { ["Moneys"] = moneys };
        }

        private static IEnumerable<int[]> Drops(string drops)
        {
            return (drops ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(d => d.Split('|'))
                .Where(f => f.Length >= 3).Select(f => new[] { int.Parse(f[0]), int.Parse(f[1]), int.Parse(f[2]) });
        }

        private string DropBag(string bagId)
        {
            int bag;
            return int.TryParse(bagId, out bag) ? Cell("DropBag", bag, "Drops") : string.Empty;
        }

        private string Cell(string table, int id, string column)
        {
            Dictionary<string, string> row = Row(table, id);
            return row != null && row.ContainsKey(column) ? row[column] : string.Empty;
        }

        private IEnumerable<Dictionary<string, string>> Rows(string table)
        {
            Row(table, 0);
            return tables[table].Values;
        }

        private JsonArray StoredArray(string resultName, string field)
        {
            JsonObject stored = Stored(resultName);
            return stored[field] as JsonArray ?? (JsonArray)(stored[field] = new JsonArray());
        }

        private static void Refuse(LJDataConstCode error)
        {
            Push(LJProtocolCode.LJProcessErrorCmd, new JsonObject { ["ErrorCode"] = (int)error, ["AppendMsg"] = string.Empty });
        }
    }
}
