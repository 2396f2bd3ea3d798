/*
 * Loads the sound named by ResName, registers it with the battle and plays it from the load
 * callback. The update and end hooks only defer to the base class.
 */
using UnityEngine;
using Cymevel.Mercenary2.Tool;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Logic.Battle;


public class LJSkillActionEventPlayAudio : LJSkillActionEventBase
{
    private LJSound sound;
    public LJSkillActionEventPlayAudio(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        // The sound object is created before the null checks, so the field is set even when
        // nothing is loaded.
        sound = new LJSound();
        if (eventTab == null)
        {
            return;
        }
        if (eventTab.ResName == null)
        {
            return;
        }
        sound.Load(eventTab.ResName, OnSoundLoad);
        // The sound is registered with the battle as soon as Load is called, before it plays.
        LJSingleBattle.Instance.AddSound(sound);
    }

    private void OnSoundLoad()
    {
        sound.Play();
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
