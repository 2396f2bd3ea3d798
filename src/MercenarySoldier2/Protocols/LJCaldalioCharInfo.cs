namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Caldalio account data of a character.
    /// </summary>
    public class LJCaldalioCharInfo
    {
        /// <summary>
        /// Bound account; empty while the character is not bound to an account.
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// Login guid of the character.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Character level.
        /// </summary>
        public ushort Level { get; set; }
    }
}
