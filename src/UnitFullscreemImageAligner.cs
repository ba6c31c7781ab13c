/*
 * Shrinks and shifts a UIWidget by screen aspect, interpolating between a 768x1024 aspect and a
 * 1080x1920 aspect. Size, aspect ratio and x position are captured on the first enable, and every
 * later run recomputes from them, so repeated enables do not compound. The context menu entry
 * reruns it in the editor.
 */
using UnityEngine;

public class UnitFullscreemImageAligner : MonoBehaviour
{
    private const float BaseWidth = 768f;
    private const float BaseHeight = 1024f;

    private const float MaxHeight = 1920f;
    private const float MaxWidth = 1080f;

    private const float BaseImageHeight = 828f;
    private const float MaxImageHeight = 950f;
    private const float XMaxOffset = 54f;

    private UIWidget _widget;
    private bool _baseCaptured;
    private int _baseWidgetHeight;
    private int _baseWidgetWidth;
    private float _baseAspectRatio;
    private float _baseLocalX;
    public UIWidget Widget
    {
        get { return _widget ?? (_widget = GetComponent<UIWidget>()); }
    }

    [ContextMenu("Update position")]
    void OnEnable()
    {
        var currentScreenAspect = (float)Screen.width / (float)Screen.height;
        var minScreenAspect = BaseWidth / BaseHeight;
        var maxScreenAspect = MaxWidth / MaxHeight;

        // The parameter is 0 at 768/1024 = 0.75 and 1 at 1080/1920 = 0.5625. It is not clamped, so
        // other aspects extrapolate past those ends.
        var lerpParamter = (currentScreenAspect - minScreenAspect) / (maxScreenAspect - minScreenAspect);

        // Example: an aspect of 0.65625 gives a parameter of 0.5, so the height shrinks by 61 of
        // the 122-unit range and x moves left by 27.
        var imageScaler = (1f - lerpParamter) * (MaxImageHeight - BaseImageHeight);
        if (!_baseCaptured)
        {
            _baseCaptured = true;
            _baseWidgetHeight = Widget.height;
            _baseWidgetWidth = Widget.width;
            _baseAspectRatio = Widget.aspectRatio;
            _baseLocalX = Widget.transform.localPosition.x;
        }

        // Height reduction is truncated while width reduction is rounded after scaling by the base
        // aspect ratio, so the shape stays close to the original proportions.
        Widget.height = _baseWidgetHeight - (int)imageScaler;
        Widget.width = _baseWidgetWidth - Mathf.RoundToInt(imageScaler * _baseAspectRatio);

        // The clamp stops screens wider than 0.75, where the parameter is negative, from moving
        // the widget right.
        this.Widget.transform.localPosition = new Vector3(_baseLocalX - Mathf.Clamp(Mathf.RoundToInt(lerpParamter * XMaxOffset), 0, int.MaxValue), this.Widget.transform.localPosition.y, this.Widget.transform.localPosition.z);
    }
}
