using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// The city's own requests: the avatar (a hero's icon, kept as the character's head icon) and
    /// gift codes (Results.GiftCodes: code → "type|id|number,..." drops; a code gives its reward
    /// once, an unknown one is refused with ERR_INVALID_CODE).
    /// </summary>
    public partial class Account
    {
        partial void City(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            switch (request)
            {
                case LJProtocolCode.LJCharChangeIconCmd:
                    int icon = int.Parse(Cell("Hero", (int)req["HeroId"], "IconResId"));
                    info["HeadIcon"] = icon.ToString();
                    result["NewIconId"] = icon;
                    break;
                case LJProtocolCode.LJCharDrawGiftCmd:
                    JsonObject codes = Stored("GiftCodes");
                    string code = (string)req["GiftCode"] ?? string.Empty;
                    if (codes[code] == null)
                    {
                        Refuse(LJDataConstCode.ERR_INVALID_CODE);
                        break;
                    }
                    string drops = (string)codes[code];
                    codes.Remove(code);
                    result["GoodsInfo"] = new JsonArray(Drops(drops).Select(d => (JsonNode)new JsonObject { ["TypeEnum"] = d[0], ["ConfigId"] = d[1], ["Num"] = d[2] }).ToArray());
                    Push(LJProtocolCode.LJCharChangeResultCmd, GiveGoods(drops, new JsonObject()));
                    break;
            }
        }
    }
}
