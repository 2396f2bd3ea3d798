/*
 * A bag item filled from a server item record and then completed from config data. Prepare copies
 * the record, stores the callback and queries the whole equipment or item config table, depending
 * on the type. OnItemQueried looks the item up by ItemId, copies its icon and quality, then sets
 * Prepared and calls the stored callback.
 */
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtBagItem : LJDtBagItem
    {
        protected DataPreparedHandler handler = null;

        public LJPDtBagItem()
        {
        }

        public bool Prepared { get; protected set; }

        public void Prepare(LJBagItemDetailResult info, DataPreparedHandler handler)
        {
            // Stored before the query is sent, so the config callback can reach it.
            this.handler = handler;

            Pos = info.Pos;
            ItemId = info.ItemId;
            JoinTime = info.JoinTime;
            Number = info.Number;
            ResType = info.ResType;
            // Only Equip uses the equipment table; every other type is looked up in the item
            // table.
            if(ResType == LJItemTypeEnum.Equip)
                LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnItemQueried, new LJData.QPAll()));
            else
                LJGame.Instance.SendMessage(this, Message.MsgTarget.Data, new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnItemQueried, new LJData.QPAll()));
        }
        public void Change(LJBagItemDetailResult info)
        {
            if (Pos != info.Pos || ItemId != info.ItemId)
                return;
        }

        protected void OnItemQueried(LJData data)
        {
            // Branches on the ResType that Prepare set. A missing table or row leaves icon and
            // quality unchanged, but the item is still marked Prepared.
            if (ResType == LJItemTypeEnum.Equip)
            {
                LJDtEquipCfg equipCfg = data as LJDtEquipCfg;
                if (equipCfg != null)
                {
                    LJDtEquipTab equipTab = equipCfg.GetTab(ItemId) as LJDtEquipTab;
                    if (equipTab != null)
                    {
                        iconResId = equipTab.IconResId;
                        Quality = equipTab.Quality;
                    }
                }
            }
            else
            {
                LJDtPItemCfg pItemCfg = data as LJDtPItemCfg;
                if (pItemCfg != null)
                {
                    LJDtPItemTab pItemTab = pItemCfg.GetTab(ItemId) as LJDtPItemTab;
                    if (pItemTab != null)
                    {
                        iconResId = pItemTab.IconResId;
                        Quality = pItemTab.Quality;
                    }
                }
            }


            // Prepared is set before the callback, so the callback sees a finished item.
            Prepared = true;
            if (handler != null)
                handler();
        }
    }
}
