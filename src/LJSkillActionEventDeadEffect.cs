/*
 * Replaces a dead target with a death effect. OnStartEvent goes ahead only when the indexed target
 * exists and its logic data reports IsDead, and it then loads the effect and registers it with the
 * battle. OnEffectLoad puts the effect at the target's position and copies the main texture of the
 * target's skinned mesh onto every MeshRenderer of the effect. It then hides the target's
 * GameObject and plays the effect.
 */
using UnityEngine;
using Cymevel.Mercenary2.Tool;
using Cymevel.Mercenary2.Effect;
using Cymevel.Mercenary2.Logic.Battle;


public class LJSkillActionEventDeadEffect : LJSkillActionEventBase
{
    private LJBattleEffect effect;
    private float lifeTime = 5.0f;
    public LJSkillActionEventDeadEffect(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        // base.OnStartEvent runs only after both checks pass. For a missing or living target, the
        // base start logic is skipped as well.
        if (null == parentAction.Targets || eventTab.TargetIndex >= parentAction.Targets.Count || parentAction.Targets[eventTab.TargetIndex] == null)
        {
            return;
        }

        if (!parentAction.Targets[eventTab.TargetIndex].LogicFighterDate.IsDead)
        {
            return;
        }

        base.OnStartEvent();

        effect = new LJBattleEffect();
        effect.Load(eventTab.ResName, OnEffectLoad, true);
        LJSingleBattle.Instance.AddEffect(effect);
    }

    private void OnEffectLoad()
    {
        if (effect == null)
        {
            return;
        }
        // If either the loaded effect object or the target's entity is missing when loading
        // finishes, the effect is unloaded and nothing is shown.
        if (effect.entity == null || parentAction.Targets[eventTab.TargetIndex].entity == null)
        {
            effect.Unload();
            return;
        }
        effect.Init(lifeTime, parentAction.Attacker.LogicFighterDate, parentAction.Targets[eventTab.TargetIndex]);
        effect.entity.GameObj.transform.position = parentAction.Targets[eventTab.TargetIndex].entity.GetPosition();

        MeshRenderer[] mrs = effect.entity.GameObj.GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer mr = parentAction.Targets[eventTab.TargetIndex].entity.GameObj.GetComponentInChildren<SkinnedMeshRenderer>();
        // The effect stays inactive while its textures are swapped and is shown only afterwards.
        // Reading Renderer.material gives each renderer its own material instance, so the shared
        // effect material is left unchanged.
        effect.entity.SetActive(false);
        if (mr != null)
        {
            for (int i = 0; i < mrs.Length; ++i)
            {
                if (mrs[i] != null)
                {
                    mrs[i].material.mainTexture = mr.sharedMaterial.mainTexture;
                }
            }
        }

        // The target's GameObject is deactivated so that only the effect is visible. Nothing in
        // this class turns it back on.
        parentAction.Targets[eventTab.TargetIndex].entity.GameObj.SetActive(false);

        effect.entity.SetActive(true);
        effect.entity.Play();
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
