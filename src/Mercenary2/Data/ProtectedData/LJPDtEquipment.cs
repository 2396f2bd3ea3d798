/*
 * Fills one hero equipment slot, either from a worn item the server reported or from a config id
 * for an empty slot, then asks the data layer for the whole equipment config. When that answer
 * arrives, the slot's Tab is looked up by Id, Prepared turns true and the stored callback runs.
 * Prepared becomes true even if the answer is not an LJDtEquipCfg, in which case Tab is left as it
 * was.
 */
using Cymevel.Mercenary2.Message;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtEquipment : LJDtEquipment
    {
        public bool Prepared { get; protected set; }
        /// <summary>
        /// Only the latest Prepare's callback is kept; a second Prepare before the config answer
        /// arrives replaces it.
        /// </summary>
        protected DataPreparedHandler handler;

        /// <summary>
        /// A worn equipment sent by the server.
        /// </summary>
        public void Prepare(LJHeroEquipInfo info, DataPreparedHandler handler)
        {
            // Set before delegating so the other overload does not mark this slot NoEquip.
            Equiped = true;
            EquipState = EquipStateEnum.Equiped;
            CurMagicExp = info.EnhanceExp;
            Prepare((ushort)info.Config, (EquipPosEnum)info.Position, handler);
        }

        /// <summary>
        /// An empty slot, showing the equipment the hero's config puts there.
        /// </summary>
        public void Prepare(ushort configId, EquipPosEnum pos, DataPreparedHandler handler)
        {
            this.handler = handler;
            if (!Equiped)
            {
                EquipState = EquipStateEnum.NoEquip;
            }
            Id = configId;
            Position = pos;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnEquipCfgQueried, new LJData.QPAll()));
        }

        protected void OnEquipCfgQueried(LJData data)
        {
            LJDtEquipCfg cfg = data as LJDtEquipCfg;
            if (cfg != null)
            {
                Tab = cfg.GetTab(Id) as LJDtEquipTab;
            }
            Prepared = true;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
