// Stand-in for the UI toolkit: a clickable object that runs its onClick delegates and shows its state's sprite on its own sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    /// <summary>The button whose onClick delegates are running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    [System.NonSerialized] string mNormalSprite;
    [System.NonSerialized] bool mNormalSet = false;
    [System.NonSerialized] protected State mState = State.Normal;

    UISprite targetSprite
    {
        get { return NGUITools.Own<UISprite>(gameObject); }
    }

    /// <summary>Whether the button reacts: it is enabled and its collider, when it has one, is too.</summary>
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = NGUITools.Own<Collider>(gameObject);
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = NGUITools.Own<Collider>(gameObject);
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled);
        }
    }

    /// <summary>The sprite shown in the normal state; the target's sprite when first asked for.</summary>
    public string normalSprite
    {
        get
        {
            if (!mNormalSet)
            {
                UISprite sp = targetSprite;
                mNormalSprite = sp != null ? sp.spriteName : null;
                mNormalSet = true;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            mNormalSet = true;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    public void SetState(State state)
    {
        if (mState == state) return;
        string normal = normalSprite;
        mState = state;
        switch (state)
        {
            case State.Normal: SetSprite(normal); break;
            case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? normal : hoverSprite); break;
            case State.Pressed: SetSprite(string.IsNullOrEmpty(pressedSprite) ? normal : pressedSprite); break;
            case State.Disabled: SetSprite(string.IsNullOrEmpty(disabledSprite) ? normal : disabledSprite); break;
        }
    }

    void SetSprite(string name)
    {
        UISprite sp = targetSprite;
        if (sp != null && !string.IsNullOrEmpty(name) && sp.spriteName != name) sp.spriteName = name;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        if (isPressed) SetState(State.Pressed);
        else SetState(UICamera.hoveredObject == gameObject ? State.Hover : State.Normal);
    }

    /// <summary>Runs the onClick delegates, with current set to this button, unless a button's delegates are running already.</summary>
    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
