/// <summary>
/// Holds an item's id, battle skill id, use-immediately flag and item type.
/// </summary>
public class LogicItem
{
	public int Id;
	public ushort BattleSkillId;
	public bool UseImmediately;
    public ushort BattleItemType;

    public LogicItem()
    {
    }
}
