/*
 * Keeps a UITexture's UV rect scaled to the widget's size divided by the texture's native size, so
 * the texture repeats instead of stretching. Update compares the sizes every frame and rewrites
 * the rect only when the widget's width or height has changed.
 */
using UnityEngine;

public class UITextureTiling : MonoBehaviour
{
	protected UITexture _texture;
	private int _tWidth;
	private int _tHeight;

	public UITexture TextureWidget
	{
		get { return _texture; }
	}

	protected virtual int NativeTextureWidth
	{
		get { return _texture.mainTexture.width; }
	}

	protected virtual int NativeTextureHeight
	{
		get { return _texture.mainTexture.height; }
	}

	private void Awake()
	{
		ForceInit();
	}

	private void Update()
	{
		if (_texture == null || _texture.mainTexture == null)
		{
			return;
		}
		SetTextureSize();

	}

	private void SetTextureSize()
	{
		// The stored size starts at zero, so the first check writes the rect unless the widget is
		// 0 by 0.
		if (_tWidth != _texture.width || _tHeight != _texture.height)
		{
			_tWidth = _texture.width;
			_tHeight = _texture.height;
			// Example: a 256 by 128 widget on a 128 by 128 texture gives a UV width of 2 and a
			// height of 1, and the UV offset is kept.
			_texture.uvRect = new Rect(_texture.uvRect.x, _texture.uvRect.y, _tWidth / (float)NativeTextureWidth, _tHeight / (float)NativeTextureHeight);
		}
	}

	public void ForceInit()
	{
		_texture = GetComponent<UITexture>();
		if (_texture == null || _texture.mainTexture == null)
		{
			return;
		}
		SetTextureSize();
	}
}
