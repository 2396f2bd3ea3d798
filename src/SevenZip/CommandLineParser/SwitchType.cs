/*
 * Command-line switch forms; members after Simple take the implicit values 1 to 4.
 */
namespace SevenZip.CommandLineParser
{
    public enum SwitchType
    {
        Simple = 0,
        PostMinus,
        LimitedPostString,
        UnLimitedPostString,
        PostChar
    }
}
