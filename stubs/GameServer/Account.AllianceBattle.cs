using System;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// The account's alliance's battle (AllianceBattle): its state, the sign-ups (the other
    /// members' count and whether the account asked), the declared number of fighters and the
    /// time the match is made.
    /// </summary>
    public partial class Account
    {
        partial void AllianceBattle(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            JsonObject battle = Stored("AllianceBattle");
            string charId = (string)Stored("LJCharInfoResultProtocol")["CharId"];
            JsonArray joined = battle["Joined"] as JsonArray ?? (JsonArray)(battle["Joined"] = new JsonArray());
            switch (request)
            {
                case LJProtocolCode.LJAllianceWorldRequestCmd:
                    if (!joined.Any(j => (string)j == charId))
                    {
                        joined.Add(charId);
                    }
                    result["RequestNum"] = (int)battle["SignUps"] + joined.Count;
                    break;
                case LJProtocolCode.LJAllianceWorldDeclareCmd:
                    // 10, 20, 30 or 40 fighters, no more than have signed up.
                    int num = req["FighterNum"] != null ? (int)req["FighterNum"] : 0;
                    if ((int)battle["State"] != (int)LJAllianceWorldStateTypeEnum.Enroll || num < 10 || num > 40 || num % 10 != 0
                        || num > (int)battle["SignUps"] + joined.Count)
                    {
                        Refuse(LJDataConstCode.ERR_INVALID_ALLIANCE_CHANGE);
                        break;
                    }
                    battle["State"] = (int)LJAllianceWorldStateTypeEnum.Match;
                    battle["FighterNum"] = num;
                    battle["MatchTime"] = DateTime.Now.AddSeconds((int)battle["MatchSeconds"]);
                    BattleInfo(battle, charId, result);
                    break;
                case LJProtocolCode.LJAllianceExitCmd:
                case LJProtocolCode.LJAllianceDisbandCmd:
                    // Leaving the alliance drops the account's sign-up.
                    joined.Remove(joined.FirstOrDefault(j => (string)j == charId));
                    break;
                case LJProtocolCode.LJAllianceWorldDonationInfoCmd:
                    Donation(battle, result);
                    break;
                case LJProtocolCode.LJAllianceWorldDonateCmd:
                    // One donation a cool-down; the gold the alliance table asks is paid.
                    JsonObject donation = (JsonObject)battle["Donation"];
                    int gold;
                    int.TryParse(AllianceMaster("DonateGold"), out gold);
                    if ((bool)donation["IsLimit"] && (DateTime)donation["CoolDownTime"] > DateTime.Now || !Pay((int)LJMoneyTypeEnum.Gold, gold))
                    {
                        Refuse(LJDataConstCode.ERR_MONEY_NOT_ENOUGH);
                        break;
                    }
                    donation["IsLimit"] = true;
                    donation["CoolDownTime"] = DateTime.Now.AddSeconds((int)battle["DonateSeconds"]);
                    Donation(battle, result);
                    break;
                case LJProtocolCode.LJAllianceWorldClearCDCmd:
                    battle["Donation"]["IsLimit"] = false;
                    battle["Donation"]["CoolDownTime"] = DateTime.Now;
                    result["IsLimit"] = false;
                    result["CoolDownTime"] = battle["Donation"]["CoolDownTime"].DeepClone();
                    break;
                case LJProtocolCode.LJAllianceWorldInfoCmd:
                    BattleInfo(battle, charId, result);
                    break;
            }
        }

        /// <summary>
        /// The account's donations (LJAllianceWorldDonationInfoResultProtocol) with its alliance's honour.
        /// </summary>
        private void Donation(JsonObject battle, JsonObject result)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, JsonNode> field in (JsonObject)battle["Donation"])
            {
                result[field.Key] = field.Value.DeepClone();
            }
            JsonObject mine = AllianceOf(Stored("LJCharInfoResultProtocol")["AllianceId"] != null ? (int)Stored("LJCharInfoResultProtocol")["AllianceId"] : 0);
            result["Honour"] = mine != null ? (int)mine["Honour"] : 0;
        }

        /// <summary>
        /// The battle as LJAllianceWorldInfoResultProtocol.
        /// </summary>
        private void BattleInfo(JsonObject battle, string charId, JsonObject result)
        {
            JsonArray joined = (JsonArray)battle["Joined"];
            int signUps = (int)battle["SignUps"] + joined.Count;
            result["State"] = (int)battle["State"];
            result["Enroll"] = new JsonObject { ["IsRequest"] = joined.Any(j => (string)j == charId), ["RequestNum"] = signUps, ["EnrollNum"] = signUps };
            result["Match"] = new JsonObject
            {
                ["FightNum"] = battle["FighterNum"] != null ? (int)battle["FighterNum"] : 0,
                ["MatchTime"] = battle["MatchTime"] != null ? battle["MatchTime"].DeepClone() : DateTime.Now, ["MatchTimes"] = 0,
            };
        }
    }
}
