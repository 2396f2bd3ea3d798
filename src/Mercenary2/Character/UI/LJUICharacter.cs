using UnityEngine;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Entity.Character;

namespace Cymevel.Mercenary2.Character.UI
{
    /// <summary>
    /// A hero model shown in a UI panel (hero screen, model view, new-hero popup): the model entity
    /// and the poses it plays when tapped.
    /// </summary>
    public class LJUICharacter
    {
        /// <summary>
        /// Seconds a pose plays before another may start (the clips are not loaded, so their
        /// length is not known).
        /// </summary>
        private const float PoseLength = 1.0f;

        public LJEntityCharacter entity;

        private string pose;

        public GameObject GameObj { get { return entity != null ? entity.GameObj : null; } }

        public void Load(int modelId, EntityLoadedHandler handler)
        {
            if (entity == null)
            {
                entity = new LJEntityCharacter();
            }
            entity.Load(modelId, handler);
        }

        public void Unload()
        {
            if (entity != null)
            {
                entity.Unload();
                entity = null;
            }
        }

        public bool IsAnyAnimPlaying()
        {
            return pose != null && entity.IsPlaying(pose) && entity.GetAnimTime() < PoseLength;
        }

        public void PlayAnimVicotry() { PlayPose("victory"); }

        public void PlayAnimFight1() { PlayPose("fight1"); }

        public void PlayAnimFight2() { PlayPose("fight2"); }

        public void PlayAnimFight3() { PlayPose("fight3"); }

        public void PlayAnimFight4() { PlayPose("fight4"); }

        private void PlayPose(string name)
        {
            pose = name;
            entity.PlayAnim(name, 1, 1.0f, FighterAnimationLayer.Victory);
        }
    }

    /// <summary>
    /// How a model's clip starts (the mode byte of LJEntityCharacter.PlayAnim).
    /// </summary>
    public enum CrossFadeMode : byte
    {
        None = 0,
    }

    /// <summary>
    /// How a model's clip repeats (the mode byte of LJEntityCharacter.PlayAnim).
    /// </summary>
    public enum AnimationPlayMode : byte
    {
        LOOP = 1,
    }
}
