namespace Cymevel.MercenarySoldier2.Protocols {
	/// <summary>
	/// Data needed to replay a guild fight on the client.
	/// </summary>
	public class LJAllianceFightInfoResultProtocol : LJClientReicveProtocolBase
    {
        /// <summary>
        /// 战斗随机种子
        /// </summary>
        public int RandomSpeed { get; set; }

        /// <summary>
        /// 进攻方ID
        /// </summary>
        public string Challenger { get; set; }

        /// <summary>
        /// 防守方ID
        /// </summary>
        public string Accepter { get; set; }

        /// <summary>
        /// 战斗操作
        /// </summary>
        public string FightEnd { get; set; }
    }
}
