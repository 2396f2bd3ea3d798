// Stand-in for the NGUI plug-in (tweens): UITweener, TweenPosition, TweenAlpha.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween runs while enabled: each Update advances it by the frame time. A tween with no duration
/// ends as soon as it is played. When a one-way tween ends it disables itself and runs
/// <see cref="onFinished"/>, then the message listeners.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    float mDelayLeft;
    bool mStarted;
    readonly List<KeyValuePair<object, UIWidgetContainer.MessageListener>> mListeners =
        new List<KeyValuePair<object, UIWidgetContainer.MessageListener>>();

    static float Clamp01(float v)
    {
        return v < 0f ? 0f : (v > 1f ? 1f : v);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(onFinished, del);
    }

    /// <summary>Listener called with <paramref name="sender"/> when the tween ends; adding again adds it again.</summary>
    public void AddMessageListener(object sender, UIWidgetContainer.MessageListener listener)
    {
        if (listener != null)
        {
            mListeners.Add(new KeyValuePair<object, UIWidgetContainer.MessageListener>(sender, listener));
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        enabled = true;
        Step(0f);
    }

    /// <summary>Goes back to the start of the current direction, showing the start value.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        // Always scaled game time; NGUI's tweens can run on real time instead when told to ignore
        // the time scale.
        Step(Time.deltaTime);
    }

    void Step(float delta)
    {
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }
        float amount = duration > 0f ? 1f / duration : 1000f;
        mFactor += amount * delta * mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= (float)System.Math.Floor(mFactor);
            }
            else if (mFactor < 0f)
            {
                mFactor += 1f + (float)System.Math.Floor(-mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)System.Math.Floor(mFactor);
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (duration <= 0f || mFactor >= 1f && mDirection > 0f || mFactor <= 0f && mDirection < 0f))
        {
            mFactor = duration <= 0f ? (mDirection > 0f ? 1f : 0f) : Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void Finish()
    {
        UITweener previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
            foreach (KeyValuePair<object, UIWidgetContainer.MessageListener> pair in mListeners.ToArray())
            {
                pair.Value(pair.Key);
            }
        }
        finally
        {
            current = previous;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Clamp01(factor);
        // These eases are quadratic (EaseIn at 0.5 gives 0.25), while NGUI's use sine curves
        // (about 0.29 there), so values part way through a tween differ.
        switch (method)
        {
            case Method.EaseIn:
                val = val * val;
                break;
            case Method.EaseOut:
                val = 1f - (1f - val) * (1f - val);
                break;
            case Method.EaseInOut:
                val = val < 0.5f ? 2f * val * val : 1f - 2f * (1f - val) * (1f - val);
                break;
        }
        OnUpdate(val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected static Vector3 Lerp(Vector3 from, Vector3 to, float f)
    {
        return new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }

    protected static float Lerp(float from, float to, float f)
    {
        return from + (to - from) * f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Lerp(from, to, factor);
    }
}


/// <summary>Fades the UIRect (widget or panel) on the object, or the first one under it.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIRect mRect;

    UIRect rect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null)
                {
                    mRect = GetComponentInChildren<UIRect>();
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : 1f; }
        set
        {
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Lerp(from, to, factor);
    }
}

