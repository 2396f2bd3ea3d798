/*
 * Byte resource kinds numbered by order from None = 0 to BMPFonts = 12, so inserting a member
 * shifts every later value.
 */
namespace Cymevel.Mercenary2.Resource.Internal
{
    public enum ResTypeEnum : byte
    {
        None,
        Character,
        CharacterTexture,
        Config,
        Effect,
        Icon,
        Scene,
        Sound,
        UI,
        UITexture,
        Model,
        Fonts,
        BMPFonts
    }
}
