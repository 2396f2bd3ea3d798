using Cymevel.Mercenary2.Entity.Character;
using UnityEngine;

namespace Cymevel.Mercenary2.Entity.Map
{
    /// <summary>
    /// A mission on the map: its id and the picture standing for it in the map scene.
    /// </summary>
    public class LJEntityMission
    {
        public int MissionId { get; private set; }

        public LJEntityCharacter _entityPic = new LJEntityCharacter();

        public LJEntityMission(int missionId, GameObject node)
        {
            MissionId = missionId;
            _entityPic.SetGameObject(node);
        }
    }
}
