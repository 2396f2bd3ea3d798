using UnityEngine;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Entity.Character;

namespace Cymevel.Mercenary2.Character.Mercenary
{
    /// <summary>
    /// A character of the battle scene: the model entity and its movement to the collect point
    /// between waves.
    /// </summary>
    public class LJMercenary
    {
        /// <summary>
        /// Units per second a character runs when collecting.
        /// </summary>
        private const float CollectSpeed = 4.0f;

        public LJEntityCharacter entity;

        private bool runEffect = false;

        public void Load(int modelId, EntityLoadedHandler handler, bool async = true)
        {
            if (entity == null)
            {
                entity = new LJEntityCharacter();
            }
            entity.Load(modelId, handler, async);
        }

        public void Unload()
        {
            if (entity != null)
            {
                entity.Unload();
                entity = null;
            }
        }

        /// <summary>
        /// Moves one step towards node; true once the character stands there.
        /// </summary>
        public bool UpdateCollect(Transform node)
        {
            if (entity == null || entity.GameObj == null || node == null) return true;
            Vector3 pos = entity.GetPosition();
            Vector3 dir = node.position - pos;
            float step = CollectSpeed * Time.deltaTime;
            if (dir.magnitude <= step)
            {
                entity.SetPosition(node.position.x, node.position.y, node.position.z);
                return true;
            }
            dir = dir.normalized;
            entity.SetForward(dir.x, dir.y, dir.z);
            pos += dir * step;
            entity.SetPosition(pos.x, pos.y, pos.z);
            return false;
        }

        /// <summary>
        /// The run dust shows while the character plays its run animation.
        /// </summary>
        public void UpdateRunEffect()
        {
            runEffect = entity != null && entity.IsPlaying("run");
        }

        public void DisableRunEffect()
        {
            runEffect = false;
        }
    }
}
