using System;
using Cymevel.Mercenary2.Data;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// One row of the pay list: a VipPay table row with the player's pay record for it.
    /// </summary>
    public class VipPayItem
    {
        public int id;
        public int rmbCount;
        public int yrmbCount;
        public int nGfitID;
        public int type;
        public string spendInfo;
        public int isRecommed;
        public string caption;
        public int nOrMult;
        public string payText;
        public string OriginalpayText;
        public int iVipMouth;
        public int PayNum;
        public string firstInfo;
        public int Icon;
        public int Count;
        public int GeneralAdd;
        public int BuyExp;
        public int FirstAdd;
        public string goodId;
        public LJDtVipPayTab discountTab;
        public int dollar;
        public DateTime FirstPayTime;
    }
}
