/*
 * Keeps this object pinned to a screen edge or the center in UI units, in edit mode too. Each
 * frame it compares PanelManager's scale, the chosen anchors and the screen height with cached
 * values, and recomputes only when one changed. x uses fixed offsets of -384, 0 or 384, and y uses
 * half the scaled screen height, optionally moved inward by the top or bottom panel height.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PanelManagerAnchor : MonoBehaviour
{
    /// <summary>
    /// _scale starts at 0, so the first Update with a nonzero scale always positions the object.
    /// </summary>
    private float _scale;
    private int _lastHeight;
    private HorizontalAnchor _lastHorizontal;
    private VerticalAnchor _lastVertical;
    public HorizontalAnchor Horizontal;
    public VerticalAnchor Vertical;

    private void Update()
    {
        if (!PanelManager.Instance)
        {
            return;
        }
        // Screen width is not compared; only the height feeds the position.
        if (Mathf.Approximately(this._scale, PanelManager.Instance.Scale) && this._lastHorizontal == this.Horizontal && this._lastVertical == this.Vertical
            && this._lastHeight == Screen.height)
        {
            return;
        }
        this._lastHeight = Screen.height;
        this._scale = PanelManager.Instance.Scale;
        this._lastHorizontal = this.Horizontal;
        this._lastVertical = this.Vertical;

        var anchorPosition = transform.localPosition;

        // Any other anchor value leaves x unchanged.
        switch (this.Horizontal)
        {
            case HorizontalAnchor.Left:
                anchorPosition.x = -384f;
                break;
            case HorizontalAnchor.Center:
                anchorPosition.x = 0;
                break;
            case HorizontalAnchor.Right:
                anchorPosition.x = 384f;
                break;
        }

        // Screen pixels divided by scale give UI units. Example: a height of 1536 at scale 2 gives
        // 768, so Top puts y at 384 and Bottom at -384.
        float screenHeight = Screen.height / this._scale;
        switch (this.Vertical)
        {
            case VerticalAnchor.Top:
                anchorPosition.y = screenHeight / 2.0f;
                break;
            case VerticalAnchor.GameTop:
                anchorPosition.y = screenHeight / 2.0f - PanelManager.Instance.UpPanelHeight;
                break;
            case VerticalAnchor.Center:
                anchorPosition.y = 0;
                break;
            case VerticalAnchor.GameBottom:
                anchorPosition.y = -screenHeight / 2.0f + PanelManager.Instance.BottomPanelHeight;
                break;
            case VerticalAnchor.Bottom:
                anchorPosition.y = -screenHeight / 2.0f;
                break;
        }
        // Rounded so the anchor lands on whole units.
        anchorPosition.x = Mathf.Round(anchorPosition.x);
        anchorPosition.y = Mathf.Round(anchorPosition.y);

        transform.localPosition = anchorPosition;
    }
}
