namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Tells the story manager that a battle was won.
    /// </summary>
    public class LJMsgBattleSuccess : LJMsgArgs
    {
    }
}
