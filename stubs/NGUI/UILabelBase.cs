// Stand-in for NGUI: UILabelBase, the text widget UILabel and UILabelEx derive from. It holds its
// text and font settings and draws nothing. Its printed size is estimated from the text (markup
// in brackets left out, each character half the font size wide, lines of lineHeight), and the
// label resizes by that estimate as its overflow method says.
using System.Text;
using UnityEngine;

public class UILabelBase : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	[SerializeField] protected string mText = "";
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] protected int mSpacingY = 0;
	[SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] protected Effect mEffectStyle = Effect.None;

	/// <summary>Most characters the label takes; 0 means no limit.</summary>
	public int characterLimit = 0;

	Vector2 mPrintedSize = Vector2.zero;

	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mText == v) return;
			mText = v;
			ProcessText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { if (mFontSize == value) return; mFontSize = value; ProcessText(); }
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { mFontStyle = value; }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { if (mSpacingY == value) return; mSpacingY = value; ProcessText(); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow == value) return; mOverflow = value; ProcessText(); }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	/// <summary>Height of one line: the font size and the line spacing.</summary>
	public int lineHeight
	{
		get { return mFontSize + mSpacingY; }
	}

	public Vector2 printedSize
	{
		get { return mPrintedSize; }
	}

	float CharWidth
	{
		get { return mFontSize * 0.5f; }
	}

	/// <summary>The text without bracketed markup, lines split at line breaks.</summary>
	string[] PrintedLines()
	{
		StringBuilder sb = new StringBuilder(mText.Length);
		for (int i = 0; i < mText.Length; ++i)
		{
			char c = mText[i];
			if (c == '[')
			{
				int end = mText.IndexOf(']', i + 1);
				if (end > i)
				{
					i = end;
					continue;
				}
			}
			sb.Append(c);
		}
		return sb.ToString().Split('\n');
	}

	/// <summary>Line count of one line of the given length when it wraps at the width.</summary>
	int WrappedLines(int length, bool wrap)
	{
		if (!wrap || mWidth <= 0 || length == 0) return 1;
		int perLine = Mathf.Max(1, Mathf.FloorToInt(mWidth / CharWidth));
		return (length + perLine - 1) / perLine;
	}

	/// <summary>Measures the text and resizes the label as its overflow method says.</summary>
	public void ProcessText()
	{
		string[] lines = PrintedLines();
		bool wrap = mOverflow != Overflow.ResizeFreely;
		int longest = 0;
		int count = 0;
		for (int i = 0; i < lines.Length; ++i)
		{
			longest = Mathf.Max(longest, lines[i].Length);
			count += WrappedLines(lines[i].Length, wrap);
		}

		float w = wrap ? Mathf.Min(longest * CharWidth, mWidth) : longest * CharWidth;
		float h = count * lineHeight;
		mPrintedSize = new Vector2(w, mText.Length == 0 ? 0f : h);

		if (mOverflow == Overflow.ResizeFreely)
		{
			mWidth = Mathf.Max(1, Mathf.CeilToInt(mPrintedSize.x));
			mHeight = Mathf.Max(lineHeight, Mathf.CeilToInt(mPrintedSize.y));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			mHeight = Mathf.Max(lineHeight, Mathf.CeilToInt(mPrintedSize.y));
		}
		MarkAsChanged();
	}

	/// <summary>Where the character at the index would be printed, in the label's space from its
	/// top-left corner.</summary>
	public Vector2 GetCharacterPosition(int index)
	{
		string[] lines = PrintedLines();
		bool wrap = mOverflow != Overflow.ResizeFreely;
		int perLine = wrap && mWidth > 0 ? Mathf.Max(1, Mathf.FloorToInt(mWidth / CharWidth)) : int.MaxValue;
		int line = 0;
		int left = Mathf.Max(0, index);
		for (int i = 0; i < lines.Length; ++i)
		{
			if (left <= lines[i].Length)
			{
				int wrapped = perLine == int.MaxValue ? 0 : left / perLine;
				int column = perLine == int.MaxValue ? left : left % perLine;
				return new Vector2(column * CharWidth, -(line + wrapped) * lineHeight);
			}
			left -= lines[i].Length + 1;
			line += WrappedLines(lines[i].Length, wrap);
		}
		return new Vector2(0f, -line * lineHeight);
	}

	/// <summary>The map point (the project's Point) of the [mp] link printed at the world position.
	/// It is typed dynamic because the stand-in builds without the project's files. The stand-in
	/// lays out no glyphs, so no link is found there.</summary>
	public dynamic GetPointAtPosition(Vector3 worldPos)
	{
		return null;
	}
}
