/*
 * Holds the UI-side state of the box-draw feature: prices and deadlines for each box type, the
 * goods from the latest draw, and flags that the draw-result panel reads. Each of the three
 * LJUIData subclasses exposes a lazily created shared instance through Instance. The box-get logic
 * fills BoxItemUIData entries from draw notices. It sets short-lived flags on LJUIDataBoxUI and
 * LJUIDataBoxHide before passing those objects to the panel through SetData.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Data
{
    public class MoneyInfo
    {
        public LJMoneyTypeEnum MoneyType { get; set; }
        public int Number { get; set; }
    }

    public class BoxUIData
    {
        public LJDtBox.LJBoxTypeEnum Type { get; set; }
        public DateTime DeadLineTime { get; set; }
        /// <summary>
        /// In IsMoneyEnough, a single silver draw counts as affordable when Times is above zero and
        /// DeadLineTime has already passed at server time.
        /// </summary>
        public byte Times { get; set; }
        /// <summary>
        /// OnceMoney is the price of a single draw and TenMoney the price of any other draw count.
        /// IsMoneyEnough compares only their Number against the player's Diamond or Gold.
        /// </summary>
        public MoneyInfo OnceMoney { get; set; }
        public MoneyInfo TenMoney { get; set; }
        public List<LJDtBox.LJGoodsInfo> DropBoxes { get; set; }

    }

    public class BoxItemUIData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IconId { get; set; }
        public LJDropDownEnum DropType { get; set; }

        public LJItemTypeEnum ItemType { get; set; }
        public byte Quality { get; set; }
        public int Num { get; set; }
        public bool IsAlreadyOpen { get; set; }
    }


    public class LJUIDataBox : LJUIData
    {
        static private LJUIDataBox handler = null;
        /// <summary>
        /// A disposed instance is dropped and replaced by a fresh one, so any state set on it
        /// before disposal is lost.
        /// </summary>
        static public LJUIDataBox Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                if (handler == null)
                {
                    handler = new LJUIDataBox();
                }
                return handler;
            }
        }

        public Dictionary<LJDtBox.LJBoxTypeEnum, BoxUIData> Boxes { get; set; }
        public LJDtBox.LJBoxTypeEnum CurDrawBox { get; set; }
        /// <summary>
        /// The logic treats 1 as a single draw and any other value as a ten-draw, except that
        /// soul-box draws are always sent as 1.
        /// </summary>
        public byte CurDrawCount = 1;

        public List<BoxItemUIData> BoxeItems { get; set; }

        public const byte MaxBoxDrawCount = 10;
        public const byte MaxSoulBoxDrawCount = 6;

        public uint SilverTenCost { get; set; }
        public uint SilverOneCost { get; set; }
        public uint GoldTenCost { get; set; }
        public uint GoldOneCost { get; set; }
        public uint SoulSixCost { get; set; }
        public byte GoldOpenAllVipLevel { get; set; }
        public List<int> LastGetGoodIndex { get; set; }
        public float animTime = 0f;

        public bool IsReloadInfo { get; set; }

        /// <summary>
        /// When true, a single draw of the silver box (SBoxFree) or gold box (GBoxFree) is treated
        /// as affordable without any price or voucher check.
        /// </summary>
        public bool SBoxFree = false;
        public bool GBoxFree = false;

        /// <summary>
        /// IsMoneyEnough and IsItemEnough dereference pdt for Diamond, Gold and bag items, so it
        /// has to be set before the again button is handled.
        /// </summary>
        public LJDtPlayerMe pdt = null;

        /// <summary>
        /// Sent as a short in the pick-up operation; the pick-all path sends -1 instead.
        /// </summary>
        public int PickUpIndex { get; set; }

        /// <summary>
        /// Bag item id of the activity box, cast to ushort when the again button uses another one.
        /// </summary>
        public int ActivityBoxID = 0;

    }

    public class LJUIDataBoxUI : LJUIData
    {
        static private LJUIDataBoxUI handler = null;
        static public LJUIDataBoxUI Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                if (handler == null)
                {
                    handler = new LJUIDataBoxUI();
                }
                return handler;
            }
        }

        /// <summary>
        /// Set when a single pick-up is requested or a single draw arrives, so that UpdateInfo
        /// replays the pick-up success when the panel is next shown.
        /// </summary>
        public bool IsPickOne { get; set; }
        public bool IsPickUpSuccess { get; set; }
        public bool IsPickedAll { get; set; }

        /// <summary>
        /// Bag item ids of the silver and gold vouchers that IsItemEnough counts before it falls
        /// back to a currency check.
        /// </summary>
        public int SilverVolumeID { get; set; }
        public int GoldVolumeID { get; set; }
    }

    public class LJUIDataBoxHide : LJUIData
    {
        static private LJUIDataBoxHide handler = null;
        static public LJUIDataBoxHide Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }

                if (handler == null)
                {
                    handler = new LJUIDataBoxHide();
                }
                return handler;
            }
        }

        public bool IsHide { get; set; }
    }
}
