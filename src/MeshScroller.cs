/*
 * Each late frame, moves this object to a base point plus its widget's panel scroll position, but
 * only in frames when that scroll position changed.
 */
using UnityEngine;

[RequireComponent(typeof (UIWidget))]
public class MeshScroller : MonoBehaviour
{
  public bool useZeroCoordinate;
  private UIWidget _widget;
  private UIPanel _currentPanel;
  private Vector2 _basePosition;

  private void OnEnable()
  {
    this._widget = this.GetComponent<UIWidget>();
    if (this.useZeroCoordinate)
      this._basePosition = new Vector2();
    else
      this._basePosition = (Vector2) this.transform.localPosition;
  }

  private void LateUpdate()
  {
    if ((Object) this._currentPanel == (Object) null)
    {
      // Fetched lazily and retried every frame until the widget reports a panel.
      this._currentPanel = this._widget.panel;
      if ((Object) this._currentPanel == (Object) null)
        return;
    }
    if (!this._currentPanel.scrollPositionChanged)
      return;
    // For example, base (10,0) plus scroll (0,50) gives (10,50); z becomes 0.
    this.transform.localPosition = (Vector3) (this._basePosition + this._currentPanel.scrollPosition);
  }
}
