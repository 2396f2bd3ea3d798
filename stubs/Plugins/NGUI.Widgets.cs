// Stand-in for the NGUI plug-in (interactive widgets): UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIInput, UIProgressBar.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the interactive widgets. Listeners added with <see cref="AddMessageListener"/> are
/// called on a click, each with the sender object it was added with.
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
    public delegate void MessageListener(object sender);

    readonly List<KeyValuePair<object, MessageListener>> mListeners = new List<KeyValuePair<object, MessageListener>>();

    /// <summary>Adds a listener; adding again adds it again.</summary>
    public void AddMessageListener(object sender, MessageListener listener)
    {
        if (listener != null)
        {
            mListeners.Add(new KeyValuePair<object, MessageListener>(sender, listener));
        }
    }

    /// <summary>Removes every listener added with this sender.</summary>
    public void RemoveMessageListener(object sender)
    {
        mListeners.RemoveAll(pair => pair.Key == sender);
    }

    protected void NotifyMessageListeners()
    {
        foreach (KeyValuePair<object, MessageListener> pair in mListeners.ToArray())
        {
            pair.Value(pair.Key);
        }
    }

    /// <summary>Called by the host (SendMessage "OnClick") when the object is tapped.</summary>
    public virtual void OnClick()
    {
        if (enabled)
        {
            NotifyMessageListeners();
        }
    }
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }

    public virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal, false);
        }
    }
}

/// <summary>A button: a click runs <see cref="onClick"/> and then the message listeners.</summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormalSprite;
    bool mIsEnabled = true;

    public override bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            mIsEnabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    /// <summary>Sprite of the normal state, shown on the tween target's UISprite.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            GameObject target = tweenTarget != null ? tweenTarget : gameObject;
            UISprite sprite = target.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    public override void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
            NotifyMessageListeners();
        }
        finally
        {
            current = null;
        }
    }
}

/// <summary>A check box; toggles in the same non-zero group act as radio buttons.</summary>
public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    static readonly List<UIToggle> list = new List<UIToggle>();

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                mStarted = true;
                mIsActive = startsActive;
            }
            // The active member of a group cannot be switched off unless the group allows none.
            if (group == 0 || value || optionCanBeNone || !mIsActive)
            {
                Set(value);
            }
        }
    }

    public void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    public void OnDisable()
    {
        list.Remove(this);
    }

    public override void OnClick()
    {
        if (enabled)
        {
            value = !value;
            NotifyMessageListeners();
        }
    }

    void Set(bool state)
    {
        OnEnable();
        if (mIsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other != null && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        mIsActive = state;
        if (activeSprite != null)
        {
            activeSprite.alpha = state ? 1f : 0f;
        }
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }
}

/// <summary>Text input; the label shows the value, or the default text while the value is empty.</summary>
public class UIInput : UIWidgetContainer
{
    public static UIInput current;

    public UILabel label;
    public string defaultText = string.Empty;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? string.Empty;
            if (characterLimit > 0 && text.Length > characterLimit)
            {
                text = text.Substring(0, characterLimit);
            }
            if (label != null)
            {
                label.text = string.IsNullOrEmpty(text) ? defaultText : text;
            }
            if (mValue == text)
            {
                return;
            }
            mValue = text;
            UIInput previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

/// <summary>A bar whose value runs from 0 to 1.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (mValue == val)
            {
                return;
            }
            mValue = val;
            UISprite sprite = foregroundWidget as UISprite;
            if (sprite != null)
            {
                sprite.fillAmount = val;
            }
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    /// <summary>The bar's fade: the alpha of its foreground widget.</summary>
    public float alpha
    {
        get { return foregroundWidget != null ? foregroundWidget.alpha : 1f; }
        set
        {
            if (foregroundWidget != null)
            {
                foregroundWidget.alpha = value;
            }
        }
    }
}
