/*
 * Fills a skill from a hero skill protocol record, then looks up its config tab through a data
 * query message, signalling readiness through Prepared and a callback.
 */
using Cymevel.Mercenary2.Message;
namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtSkill : LJDtSkill
    {
        public bool Prepared { get; protected set; }
        protected DataPreparedHandler handler;

        /// <summary>
        /// Id and Level are set before the config query because the callback reads Id. The ushort
        /// casts drop the higher bits of larger values.
        /// </summary>
        public void Prepare(Cymevel.MercenarySoldier2.Protocols.LJHeroSkillInfo info, DataPreparedHandler handler)
        {
            this.handler = handler;
            Id = (ushort) info.ConfigId;
            Level = (ushort) info.Level;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgSkill, OnSkillCfgQueried, new LJData.QPAll())
                );
        }

        /// <summary>
        /// Prepared turns true and the handler runs even when the result isn't an LJDtSkillCfg; in
        /// that case Tab is left unchanged.
        /// </summary>
        protected void OnSkillCfgQueried(LJData data)
        {
            var cfg = data as LJDtSkillCfg;
            if (cfg != null)
            {
                Tab = cfg.GetTab(Id) as LJDtSkillTab;
            }
            Prepared = true;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
