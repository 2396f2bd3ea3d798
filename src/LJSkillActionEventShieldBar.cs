/// <summary>
/// Skill action event that starts only when its target exists and is already dead. The target is
/// the parent action's Targets entry at TargetIndex; a missing list, an index past the end, a null
/// entry or a living target skips the base start. Update and end defer to the base event.
/// </summary>
public class LJSkillActionEventShieldBar : LJSkillActionEventBase
{
    public LJSkillActionEventShieldBar(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction)
        : base(tab, parentaction)
    {

    }

    public override void OnStartEvent()
    {
        if (parentAction.Targets == null || eventTab.TargetIndex >= parentAction.Targets.Count ||
            parentAction.Targets[eventTab.TargetIndex] == null)
        {
			return;
        }

        if (!parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.IsDead)
        {
            return;
        }

		base.OnStartEvent();
    }

    private void OnEffectLoad()
    {
    }

    public override void OnUpdateEvent()
    {
		base.OnUpdateEvent();
    }

	public override void OnEndEvent()
	{
		base.OnEndEvent();
	}
}
