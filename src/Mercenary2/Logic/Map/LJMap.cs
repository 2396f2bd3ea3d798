/*
 * Wraps each entry of a scene's object-to-id table in a mission entity and hands the whole list
 * out on request.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Entity.Map;

namespace Cymevel.Mercenary2.Logic.Map
{
    /// <summary>
    /// The map scene LJMapManager built: one mission entity a mission node.
    /// </summary>
    public class LJMap
    {
        private readonly List<LJEntityMission> missions = new List<LJEntityMission>();

        public LJMap(Dictionary<UnityEngine.GameObject, int> missionNodes)
        {
            foreach (KeyValuePair<UnityEngine.GameObject, int> node in missionNodes)
            {
                missions.Add(new LJEntityMission(node.Value, node.Key));
            }
        }

        public List<LJEntityMission> GetCurMissionEntity()
        {
            // The list itself is returned, so a caller that changes it changes this map's
            // missions.
            return missions;
        }
    }
}
