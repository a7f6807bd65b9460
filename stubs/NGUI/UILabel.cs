// Stand-in for the UI toolkit: a widget showing text, laid out in lines that fit its width.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Lays the text out in lines that fit the widget and caches the result: the setters mark it
/// changed, and processedText or printedSize redo the layout only after a change or a resize. The
/// two resize overflow modes lay it out at once and set the widget's size from the printed size.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeHeight,
        ResizeFreely,
    }

    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] int mSpacingX = 0;
    [SerializeField] int mSpacingY = 0;
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] bool mEncoding = true;

    [System.NonSerialized] bool mShouldBeProcessed = true;
    [System.NonSerialized] string mProcessedText;
    [System.NonSerialized] Vector2 mPrintedSize = Vector2.zero;
    [System.NonSerialized] int mLastWidth;
    [System.NonSerialized] int mLastHeight;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText != value)
            {
                mText = value;
                MarkAsChanged();
                ProcessIfResizing();
            }
        }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set
        {
            if (mFont != value)
            {
                mFont = value;
                MarkAsChanged();
            }
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            value = Mathf.Clamp(value, 0, 256);
            if (mFontSize != value)
            {
                mFontSize = value;
                MarkAsChanged();
                ProcessIfResizing();
            }
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (mOverflow != value)
            {
                mOverflow = value;
                MarkAsChanged();
                ProcessIfResizing();
            }
        }
    }

    /// <summary>The text as shown: broken into lines and cut or shrunk to fit as the overflow method says.</summary>
    public string processedText
    {
        get
        {
            ProcessText();
            return mProcessedText;
        }
    }

    /// <summary>The size the shown text takes.</summary>
    public Vector2 printedSize
    {
        get
        {
            ProcessText();
            return mPrintedSize;
        }
    }

    public override void MarkAsChanged()
    {
        mShouldBeProcessed = true;
        base.MarkAsChanged();
    }

    void ProcessIfResizing()
    {
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
    }

    void ProcessText()
    {
        if (!mShouldBeProcessed && mLastWidth == mWidth && mLastHeight == mHeight) return;
        mShouldBeProcessed = false;

        bool wrap = mOverflow != Overflow.ResizeFreely;
        float maxWidth = wrap ? mWidth : float.MaxValue;
        int size = mFontSize;
        List<string> lines = Wrap(mText, maxWidth, size);

        if (mOverflow == Overflow.ShrinkContent)
        {
            while (size > 1 && !Fits(lines, size))
            {
                --size;
                lines = Wrap(mText, maxWidth, size);
            }
        }
        else if (mOverflow == Overflow.ClampContent)
        {
            int fit = Mathf.Max(1, Mathf.FloorToInt((mHeight + mSpacingY) / (float)(size + mSpacingY)));
            if (lines.Count > fit) lines.RemoveRange(fit, lines.Count - fit);
        }
        if (mMaxLineCount > 0 && lines.Count > mMaxLineCount) lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);

        float w = 0f;
        foreach (string line in lines) w = Mathf.Max(w, LineWidth(line, size));
        float h = lines.Count * (size + mSpacingY) - mSpacingY;
        if (lines.Count == 0) h = 0f;

        mProcessedText = string.Join("\n", lines.ToArray());
        mPrintedSize = new Vector2(w, h);

        if (mOverflow == Overflow.ResizeFreely)
        {
            SetDimensions(Mathf.Max(2, Mathf.CeilToInt(w)), Mathf.Max(2, Mathf.CeilToInt(h)));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            SetDimensions(mWidth, Mathf.Max(2, Mathf.CeilToInt(h)));
        }
        mLastWidth = mWidth;
        mLastHeight = mHeight;
    }

    bool Fits(List<string> lines, int size)
    {
        if (mMaxLineCount > 0 && lines.Count > mMaxLineCount) return false;
        float h = lines.Count * (size + mSpacingY) - mSpacingY;
        return h <= mHeight;
    }

    /// <summary>Width of one glyph: half the font size for the narrow (ASCII and half-width) characters, the full size for others.</summary>
    float GlyphWidth(char c, int size)
    {
        // Glyph widths here are fixed fractions of the font size, and the assigned bitmap font is
        // never read. The toolkit's label measures each character from its font's glyph data, so
        // the line breaks and printed sizes here differ from the real ones.
        bool narrow = c < 0x2000 || (c >= 0xff61 && c <= 0xff9f);
        return (narrow ? size * 0.5f : size) + mSpacingX;
    }

    /// <summary>Length of the style mark starting at index, or 0 when none starts there.</summary>
    int SymbolLength(string s, int index)
    {
        if (!mEncoding || s[index] != '[') return 0;
        int close = s.IndexOf(']', index);
        if (close < 0) return 0;
        string inner = s.Substring(index + 1, close - index - 1);
        switch (inner)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
            case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
                return close - index + 1;
        }
        if (inner.StartsWith("url=")) return close - index + 1;
        if (inner.Length == 6 || inner.Length == 8)
        {
            foreach (char c in inner)
            {
                if (!System.Uri.IsHexDigit(c)) return 0;
            }
            return close - index + 1;
        }
        return 0;
    }

    float LineWidth(string line, int size)
    {
        float w = 0f;
        for (int i = 0; i < line.Length;)
        {
            int symbol = SymbolLength(line, i);
            if (symbol > 0)
            {
                i += symbol;
                continue;
            }
            w += GlyphWidth(line[i], size);
            ++i;
        }
        if (w > 0f) w -= mSpacingX;
        return w;
    }

    /// <summary>Breaks the text into lines no wider than maxWidth, at a space where the line has one, else between characters.</summary>
    List<string> Wrap(string text, float maxWidth, int size)
    {
        var lines = new List<string>();
        if (string.IsNullOrEmpty(text)) return lines;
        var line = new StringBuilder();
        float w = 0f;
        int lastSpace = -1;
        for (int i = 0; i < text.Length;)
        {
            char c = text[i];
            if (c == '\n')
            {
                lines.Add(line.ToString());
                line.Length = 0;
                w = 0f;
                lastSpace = -1;
                ++i;
                continue;
            }
            int symbol = SymbolLength(text, i);
            if (symbol > 0)
            {
                line.Append(text, i, symbol);
                i += symbol;
                continue;
            }
            float gw = GlyphWidth(c, size);
            if (w > 0f && w + gw - mSpacingX > maxWidth && c != ' ')
            {
                if (lastSpace > 0)
                {
                    string rest = line.ToString(lastSpace + 1, line.Length - lastSpace - 1);
                    line.Length = lastSpace;
                    lines.Add(line.ToString());
                    line.Length = 0;
                    line.Append(rest);
                    w = LineWidth(rest, size) + (rest.Length > 0 ? mSpacingX : 0f);
                }
                else
                {
                    lines.Add(line.ToString());
                    line.Length = 0;
                    w = 0f;
                }
                lastSpace = -1;
            }
            if (c == ' ') lastSpace = line.Length;
            line.Append(c);
            w += gw;
            ++i;
        }
        lines.Add(line.ToString());
        return lines;
    }
}
