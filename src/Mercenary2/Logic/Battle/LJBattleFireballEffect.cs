/*
 * Moves an effect model in a straight line from a start position to a target object, timed by the
 * game clock. Init records the timing and endpoints and starts the flight; Update, called each
 * frame, moves the model and reports when the flight is over; Unload stops it and frees the model.
 */
using UnityEngine;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// A projectile: after stayTime it flies from its start position to the target bone in flyTime
    /// seconds, then ends.
    /// </summary>
    public class LJBattleFireballEffect
    {
        public LJEffect entity { get; private set; }

        private float flyTime;
        private float stayTime;
        private float startTime;
        private Vector3 startPos;
        private GameObject target;
        private bool flying = false;

        public void Load(string resName, EntityLoadedHandler handler, bool async)
        {
            entity = new LJEffect();
            entity.Load(resName, handler, async);
        }

        public void Init(float flyTime, float stayTime, LJFighter attacker, Vector3 pos, GameObject target, LJFighter receiver,
            bool paracurve, float asp, float round, string hit, string hitChest, string hitSound, float shakeX, float shakeY, float shakeZ)
        {
            this.flyTime = flyTime;
            this.stayTime = stayTime;
            this.startPos = pos;
            this.target = target;
            startTime = Time.time;
            flying = true;
        }

        /// <summary>
        /// Moves the projectile; true once it has reached the target.
        /// </summary>
        public bool Update()
        {
            if (!flying || entity == null)
            {
                return true;
            }
            // Seconds spent flying: with stayTime 0.5 and flyTime 1, one second after Init gives t
            // 0.5, so k is 0.5 and the model sits halfway.
            float t = Time.time - startTime - stayTime;
            if (t < 0)
            {
                return false;
            }
            // Without a target the end is the start, so the model stays put until the flight time
            // runs out.
            Vector3 end = target != null ? target.transform.position : startPos;
            // A flyTime of zero or less jumps straight to the end and avoids dividing by zero.
            float k = flyTime > 0 ? Mathf.Clamp01(t / flyTime) : 1;
            Vector3 p = Vector3.Lerp(startPos, end, k);
            entity.SetPosition(p.x, p.y, p.z);
            if (k >= 1)
            {
                flying = false;
                return true;
            }
            return false;
        }

        public void Unload()
        {
            flying = false;
            if (entity != null)
            {
                entity.Unload();
                entity = null;
            }
        }
    }
}
