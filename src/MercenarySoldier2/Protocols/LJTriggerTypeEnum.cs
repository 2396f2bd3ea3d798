/*
 * Gives trigger kinds fixed integer codes 1 through 8, so reordering members keeps every stored
 * value.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public enum LJTriggerTypeEnum
    {
        XDL = 1,
        Arena = 2,
        SkillPoint = 3,
        Mail = 4,
        Reset = 5,
        LoginLog = 6,
        CityBox = 7,
        /// <summary>
        /// 用于清除体力触发的邮件
        /// </summary>
        Stamina = 8,
    }
}
