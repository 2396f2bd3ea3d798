namespace Cymevel.Mercenary2.Sound
{
    /// <summary>
    /// Resource ids (CResource) of sounds screens load by name.
    /// </summary>
    public enum SoundID
    {
        /// <summary>
        /// The chest opening of the lottery screen.
        /// </summary>
        Baoxiang = 4001,
    }
}
