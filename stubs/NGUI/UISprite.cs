// Stand-in for NGUI: UISprite, a widget showing a named sprite of an atlas. Holds the name; draws nothing.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;
	[SerializeField] Vector4 mBorder = Vector4.zero;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public override Vector4 border
	{
		get { return mBorder; }
		set { mBorder = value; }
	}
}
