namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// World battle fight end reply with stars, honour and both sides' serialized info.
    /// </summary>
    public class LJAllianceWorldFighteEndResultProtocol : LJFightEndResultBaseProtocol
    {
        /// <summary>
        /// 获得星级
        /// </summary>
        public int WinStar { get; set; }

        /// <summary>
        /// 个人荣誉
        /// </summary>
        public int Honour { get; set; }

        /// <summary>
        /// 对方信息
        /// </summary>
        public string ChallengerStr { get; set; }


        /// <summary>
        /// 我的防守信息
        /// </summary>
        public string AccepterStr { get; set; }
    }
}
