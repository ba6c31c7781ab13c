// Stand-in for NGUI: UITexture, a widget showing a texture. Holds texture, material, shader and uv rect; draws nothing.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}
}
