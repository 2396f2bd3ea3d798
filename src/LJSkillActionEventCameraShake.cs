/*
 * Shakes the main camera when the event starts. The intensity, duration and interval come from the
 * event arguments, and the work is done by an LJShake component on the camera's transform. That
 * component is created on first use and reused by later shake events. The update and end hooks
 * only defer to the base class.
 */
using UnityEngine;
using Cymevel.Mercenary2.Effect;


public class LJSkillActionEventCameraShake : LJSkillActionEventBase
{
    /// <summary>
    /// These defaults apply when the "intensity", "duration" or "interval" arguments are missing.
    /// Each value is parsed from the argument's Arg2.
    /// </summary>
    private float intensity = 0.5f;
    private float duration = 0.5f;
    private float interval = 0.05f;
    public LJSkillActionEventCameraShake(Cymevel.Mercenary2.Data.LJSkillActionEventTab tab, LJSkillAction parentaction) : base(tab, parentaction)
    {

    }
    public override void OnStartEvent()
    {
        base.OnStartEvent();
        if (eventTab.EventArguments.ContainsKey("intensity"))
        {
            intensity = float.Parse(eventTab.EventArguments["intensity"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("duration"))
        {
            duration = float.Parse(eventTab.EventArguments["duration"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (eventTab.EventArguments.ContainsKey("interval"))
        {
            interval = float.Parse(eventTab.EventArguments["interval"].Arg2, System.Globalization.CultureInfo.InvariantCulture);
        }
        // With no main camera the method returns after parsing. The parsed values stay in the
        // fields, but no shake is started.
        if (null == Camera.main || null == Camera.main.transform)
        {
            return;
        }
        Transform s = Camera.main.transform;
        if (s != null)
        {
            LJShake shake = s.GetComponent<LJShake>();
            // The component is added only once per camera object, so every shake event after the
            // first reuses the same LJShake.
            if (shake == null)
            {
                shake = s.gameObject.AddComponent<LJShake>();
            }
            // Only the presence of the "hor" or "vir" keys matters, and their values are never
            // read. If both keys are present, "hor" wins. If neither is present, the mode stays
            // NORMAL.
            LJShake.LJShakeMode mode = LJShake.LJShakeMode.NORMAL;
            if (eventTab.EventArguments.ContainsKey("hor"))
            {
                mode = (LJShake.LJShakeMode.HOR);
            }
            else if (eventTab.EventArguments.ContainsKey("vir"))
            {
                mode = (LJShake.LJShakeMode.VIR);
            }
            shake.Shake(intensity, duration, interval, mode);
        }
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
