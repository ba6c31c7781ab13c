/*
 * Uses a stored width and height, where they are above zero, in place of the loaded texture's size
 * when working out the tiling ratio.
 */
using UnityEngine;

public class UITextureTilingWithPOTCorrection : UITextureTiling
{
	[ReadOnly]
	[SerializeField]
	private int _originalNPOTWidth;
	[ReadOnly]
	[SerializeField]
	private int _originalNPOTHeight;

	protected override int NativeTextureWidth
	{
		get
		{
			// A stored value of zero or less counts as unset and falls back to the texture's
			// width.
			return _originalNPOTWidth > 0 ? _originalNPOTWidth : _texture.mainTexture.width;
		}
	}

	protected override int NativeTextureHeight
	{
		get
		{
			return _originalNPOTHeight > 0 ? _originalNPOTHeight : _texture.mainTexture.height;
		}
	}

	public void StoreOriginalSize(int width, int height)
	{
		// New values take effect only on the next widget size change, because the base class
		// recomputes only then.
		_originalNPOTWidth = width;
		_originalNPOTHeight = height;
	}
}
