// Stand-in for the iTween plug-in: a call sets the end value once its delay and time have passed (at once when both are zero), then sends the "oncomplete" message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string mType;
    Hashtable mArgs;
    float mWait;
    bool mDone;

    /// <summary>Builds the argument table from name/value pairs; names are matched without case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd argument count drops the last name here, where iTween logs an error and returns
        // null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        }
        return table;
    }

    /// <summary>Fades the object's renderers and NGUI widgets and panels (and those under it) to "alpha".</summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, "fade", args);
    }

    static void Launch(GameObject target, string type, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        Hashtable clean = new Hashtable();
        if (args != null)
        {
            foreach (DictionaryEntry entry in args)
            {
                clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.mType = type;
        tween.mArgs = clean;
        tween.mWait = GetFloat(clean, "delay", 0f) + GetFloat(clean, "time", 1f);
        if (tween.mWait <= 0f)
        {
            tween.Complete();
        }
    }

    static float GetFloat(Hashtable args, string key, float fallback)
    {
        object value = args[key];
        return value == null ? fallback : System.Convert.ToSingle(value);
    }

    public void Update()
    {
        if (mDone)
        {
            return;
        }
        mWait -= Time.deltaTime;
        if (mWait <= 0f)
        {
            Complete();
        }
    }

    /// <summary>
    /// iTween changes the value step by step over the time, but this stub changes nothing until
    /// delay plus time has run out and then sets the end alpha in one step.
    /// </summary>
    void Complete()
    {
        mDone = true;
        if (mType == "fade")
        {
            float alpha = GetFloat(mArgs, "alpha", 0f);
            bool children = mArgs["includechildren"] == null || (bool)mArgs["includechildren"];
            foreach (Renderer r in children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>())
            {
                Color c = r.material.color;
                r.material.color = new Color(c.r, c.g, c.b, alpha);
            }
            foreach (UIRect rect in children ? GetComponentsInChildren<UIRect>() : GetComponents<UIRect>())
            {
                rect.alpha = alpha;
            }
        }
        string method = mArgs["oncomplete"] as string;
        if (!string.IsNullOrEmpty(method))
        {
            GameObject receiver = mArgs["oncompletetarget"] as GameObject;
            if (receiver == null)
            {
                receiver = gameObject;
            }
            object param = mArgs["oncompleteparams"];
            if (param != null)
            {
                receiver.SendMessage(method, param);
            }
            else
            {
                receiver.SendMessage(method);
            }
        }
        Destroy(this);
    }
}
