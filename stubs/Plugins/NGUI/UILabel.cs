// Stand-in for the NGUI library's UILabel (text widget); see README.
using UnityEngine;

/// <summary>Holds the text and its look. The host's `show` prints <see cref="text"/> of active labels.</summary>
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment;
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;

	/// <summary>Never null: null is stored as "".</summary>
	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
}
