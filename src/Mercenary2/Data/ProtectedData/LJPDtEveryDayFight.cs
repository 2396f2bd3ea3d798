/*
 * Copies a daily dungeon's state from an activity record, marks the object prepared, then runs the
 * callback if one was given.
 */
using System;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtEveryDayFight : LJDtEveryDayFight
    {
        public LJPDtEveryDayFight()
        {
        }

        public bool Prepared { get; protected set; }

        protected DataPreparedHandler handler;
        public void Prepare(LJActivityInfo info, DataPreparedHandler handler)
        {
            IsOpenTime = info.IsOpenTime;
            ResetTime = info.ResetTime;
            CoolDownTime = info.CoolDownTime;
            Type = (LJDtEveryDayFight.FightType)info.Type;
            UsedTimes = info.UsedTimes;
            PassList = info.PassList;

           // Prepared is set before the callback runs, so the callback already sees it as true.
           Prepared = true;
           
           if (handler != null)
           {
               handler.Invoke();
           }
      }
    }
}
