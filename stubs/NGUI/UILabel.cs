// Part of the NGUI replacement (stubs/NGUI): a text widget; with no fonts, a glyph is taken as half the font size wide and a line as the font size high.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent, ClampContent, ResizeFreely, ResizeHeight
    }

    [SerializeField] private string mText = "";
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] private int mMaxLineCount;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; ProcessText(); }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; ProcessText(); }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; ProcessText(); }
    }

    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set { mMaxLineCount = value; }
    }

    // A resizing label takes the size of its text: ResizeFreely both ways, ResizeHeight wraps at the width.
    private void ProcessText()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
        {
            return;
        }
        float glyph = mFontSize / 2f;
        int lines = 0;
        int longest = 0;
        foreach (string line in mText.Split('\n'))
        {
            longest = Math.Max(longest, line.Length);
            lines += mOverflow == Overflow.ResizeFreely ? 1 : Math.Max(1, (int)Math.Ceiling(line.Length * glyph / Math.Max(1, mWidth)));
        }
        if (mMaxLineCount > 0)
        {
            lines = Math.Min(lines, mMaxLineCount);
        }
        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Math.Max(2, (int)Math.Ceiling(longest * glyph));
        }
        mHeight = lines * mFontSize;
    }
}
