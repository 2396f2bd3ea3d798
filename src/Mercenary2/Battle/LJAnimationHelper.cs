namespace Cymevel.Mercenary2.Battle
{
    /// <summary>
    /// Animation constants of the skill action tables.
    /// </summary>
    public class LJAnimationHelper
    {
        /// <summary>
        /// Play mode of a clip, as LJFighter.PlayAnimation takes it.
        /// </summary>
        public enum WrapMode : byte
        {
            Once = 1,
            Loop = 2,
        }
    }
}
