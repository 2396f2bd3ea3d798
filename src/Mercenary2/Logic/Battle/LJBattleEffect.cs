using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// An effect of a skill or buff in battle: it lives for a given time, follows the battle's
    /// pause and time stop, and knows who cast it and on whom.
    /// </summary>
    public class LJBattleEffect
    {
        public LJEffect entity { get; private set; }

        public LogicFighter SkillUser { get; private set; }

        public LJFighter skillTarget { get; private set; }

        private float lifeTime = 0;
        private float liveTime = 0;
        private bool pause = false;
        private bool highLight = false;

        /// <summary>
        /// False when there is no resource name; the effect is then not shown at all.
        /// </summary>
        public bool Load(string resName, EntityLoadedHandler handler, bool async)
        {
            if (string.IsNullOrEmpty(resName))
            {
                return false;
            }
            entity = new LJEffect();
            entity.Load(resName, handler, async);
            return true;
        }

        public bool Load(int resId, EntityLoadedHandler handler, bool async)
        {
            return Load(resId.ToString(), handler, async);
        }

        public void Init(float lifeTime, LogicFighter user, LJFighter target)
        {
            this.lifeTime = lifeTime;
            liveTime = 0;
            SkillUser = user;
            skillTarget = target;
        }

        /// <summary>
        /// Advances the effect by time seconds; true once its life is over.
        /// </summary>
        public bool Update(float time)
        {
            if (entity == null)
            {
                return true;
            }
            if (!pause)
            {
                liveTime += time;
            }
            return liveTime >= lifeTime;
        }

        public void SetPause(bool pause)
        {
            this.pause = pause;
            if (!pause)
            {
                highLight = false;
            }
        }

        /// <summary>
        /// During a time stop the caster's effects are drawn highlighted and keep running.
        /// </summary>
        public void ChangeHighLightShader(bool on)
        {
            highLight = on;
        }

        public void UnloadEffect()
        {
            Unload();
        }

        public void Unload(bool unloadRes = true)
        {
            if (entity != null)
            {
                entity.Unload(unloadRes);
                entity = null;
            }
            SkillUser = null;
            skillTarget = null;
        }
    }
}
