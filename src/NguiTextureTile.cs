/*
 * Tiles the UITexture's main texture across the widget. Whenever the widget size changes, the UV
 * rect's width and height become the widget size divided by the texture's pixel size, negated
 * where inversion is set. If there is no UITexture or main texture at Start, the component does
 * nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NguiTextureTile : MonoBehaviour
{
    private UITexture _texture;
    private int _width;
    private int _height;
    private int _lastWidth;
    private int _lastHeight;
    public bool InvertWidth;
    public bool InvertHeight;
    public bool UpdateWidth = true;
    public bool UpdateHeight = true;

    private void Start()
    {
        _texture = GetComponent<UITexture>();

        if (!_texture)
        {
            return;
        }

        if (!_texture.mainTexture)
        {
            _texture = null;
            return;
        }

        _width = _texture.mainTexture.width;
        _height = _texture.mainTexture.height;
    }

    private void Update()
    {
        if (!_texture)
        {
            return;
        }

        if ((_lastWidth == _texture.width) && (_lastHeight == _texture.height))
        {
            return;
        }

        _lastWidth = _texture.width;
        _lastHeight = _texture.height;

        Rect rect = _texture.uvRect;

        if (UpdateWidth)
        {
            // For example, a 300-pixel-wide widget over a 100-pixel texture gives a UV width of 3.
            rect.width = (float)_lastWidth/_width;
        }

        if (UpdateHeight)
        {
            rect.height = (float)_lastHeight/_height;
        }

        if (UpdateWidth && InvertWidth)
        {
            rect.width *= -1;
        }

        if (UpdateHeight && InvertHeight)
        {
            rect.height *= -1;
        }

        _texture.uvRect = rect;
    }
}
