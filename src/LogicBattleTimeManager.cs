/*
 * Declares an empty class whose public constructor sets no state.
 */
using LogicBattleTool;

public class LogicBattleTimeManager
{
    public LogicBattleTimeManager()
    {
    }
}
