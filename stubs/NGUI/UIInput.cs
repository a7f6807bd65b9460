// Stand-in for the UI toolkit: a text field: holds what was typed, shows it on its label and runs onSubmit.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>Checks one typed character: returns it, another character in its place, or '\0' to drop it.</summary>
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    /// <summary>The input whose delegates are running.</summary>
    public static UIInput current;

    /// <summary>The input that has the focus.</summary>
    public static UIInput selection;

    public UILabel label;

    /// <summary>Most characters kept; 0 for no limit.</summary>
    public int characterLimit = 0;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public OnValidate onValidate;

    [System.NonSerialized] protected string mValue;

    /// <summary>
    /// The text. What is set goes through onValidate character by character and is cut to characterLimit,
    /// as typed text does; the label then shows it and onChange runs when it changed.
    /// </summary>
    public string value
    {
        get { return mValue ?? ""; }
        set
        {
            string text = Validate(value ?? "");
            if (mValue == text) return;
            mValue = text;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) UICamera.selectedObject = gameObject;
            else if (selection == this) UICamera.selectedObject = null;
        }
    }

    string Validate(string text)
    {
        if (onValidate == null && characterLimit <= 0) return text;
        var sb = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            char ch = onValidate != null ? onValidate(sb.ToString(), sb.Length, c) : c;
            if (ch != '\0') sb.Append(ch);
        }
        return sb.ToString();
    }

    void UpdateLabel()
    {
        if (label != null) label.text = value;
    }

    void ExecuteOnChange()
    {
        if (current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = null;
        }
    }

    /// <summary>Runs the onSubmit delegates, with current set to this input.</summary>
    public void Submit()
    {
        if (current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(onSubmit);
        }
        finally
        {
            current = null;
        }
    }

    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
    }
}
