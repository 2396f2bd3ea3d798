/*
 * Records the server time at construction and adds no behaviour of its own, so its update is the
 * base method's.
 */
using System;

namespace Cymevel.Mercenary2
{
    public class LJUICDResetClientTime : LJUICDTime
    {
        private DateTime newTime = LJTime.ServerTime;
        private DateTime oldResetTime = LJTime.ServerTime;

        public LJUICDResetClientTime()
        { 
        }
    }
}
