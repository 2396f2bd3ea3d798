namespace Cymevel.Mercenary2
{
    /// <summary>
    /// The UI's design resolution, to which screens of other shapes are fitted.
    /// </summary>
    public static class UICameraAdjustor
    {
        public const float StanderWidth = 1136f;
        public const float StanderHeith = 640f;
    }
}
