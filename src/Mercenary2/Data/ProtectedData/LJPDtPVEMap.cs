/*
 * Builds a PVE map record from the server's LJMapInfo in one synchronous pass, turning each
 * mission info into an LJPDtMission before the handler runs.
 */
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtPVEMap : LJDtPVEMap
    {
        public bool Prepared { get; protected set; }

        /// <summary>
        /// Fills the map from the server's map info and calls the handler at once; the missions
        /// need no config.
        /// </summary>
        public void Prepare(LJMapInfo info, DataPreparedHandler handler)
        {
            // Prepared reads false while fields are copied and turns true only once the mission
            // list is complete.
            Prepared = false;
            Id = info.MapId;
            IsPass = info.IsPass;
            LastFightTime = info.LastFightTime;
            LastWinFightTime = info.LastWinFightTime;
            DayFightCount = info.DayFightCount;
            DayWinFightCount = info.DayWinFightCount;
            // A new list on each call drops earlier missions; a null MissionInfos leaves the list
            // empty, not null.
            Missions = new List<LJDtMission>();
            if (info.MissionInfos != null)
            {
                foreach (LJMissionInfo missionInfo in info.MissionInfos)
                {
                    LJPDtMission mission = new LJPDtMission();
                    mission.Prepare(missionInfo);
                    Missions.Add(mission);
                }
            }
            Prepared = true;
            // A null handler is allowed; the map is still filled.
            if (handler != null)
            {
                handler();
            }
        }
    }
}
