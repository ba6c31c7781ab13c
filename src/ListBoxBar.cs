/*
 * Runs the fading scroll indicator for a ListBox. It sizes its UIPanel to the list's height,
 * places the panel near the list's right edge, sizes the thumb from the ratio of visible to total
 * height, and positions the thumb from the relative scroll position. SetListBox subscribes it to
 * the list's Changed and scroll events: changes resize the bar, and user scrolls move the thumb
 * and restart a fade coroutine that runs on PanelManager.
 */
using System.Collections;
using UnityEngine;

// полоса прокрутки для списка элементов
[RequireComponent(typeof(UIPanel))]
public class ListBoxBar : MonoBehaviour 
{
	private ListBox _listBox;
	private UIListBox _uiList;
	private UIPanel _uiPanel;
	
	private UIWidget _scrollBarWidget;
	private UIWidget _scrollBarBackground;
	private UIWidget _scrollBarThumb;

	private IEnumerator _thumbCoroutine;

	private int _scrollOffset;

    /// <summary>
    /// Horizontal shift in widget units, added together with ControlOffset when the panel is
    /// placed.
    /// </summary>
    public int Offset = -12;

    /// <summary>
    /// Set by ListBox from its ScrollBarXOffset value.
    /// </summary>
    public int ControlOffset { get; set; }

	public void SetListBox(ListBox listBox)
	{
		_listBox = listBox;
		_uiList = _listBox.Instance.GetComponent<UIListBox>();
		// отслеживаем изменения
		_uiList.Changed += ChangedHandler;
		
		// отслеживаем событие скроллинга
		_uiList.ScrollPositionChanged += ScrollPositionChangedHandler;
	}

	/// <summary>
	/// Stops the fade coroutine, leaving the container's alpha wherever it is.
	/// </summary>
	public void Clean()
	{
		if (_thumbCoroutine != null)
			PanelManager.Instance.StopCoroutine(_thumbCoroutine);
		
		_thumbCoroutine = null;
	}
	
	public void RectChanged()
	{
		UpdateScrollBarSize();
		UpdateScrollBarThumbSize();
	}
	
	private void Awake()
	{
		// Widgets are looked up under "container". Any missing part leaves the later fields null,
		// and the update methods that need them return early.
		_uiPanel = GetComponent<UIPanel>();

        var scrollBarWidgetTransform = transform.Find("container");
		
		if (!scrollBarWidgetTransform)
			return;

        _scrollBarWidget = scrollBarWidgetTransform.GetComponent<UIWidget>();
        // The bar starts fully transparent and only appears through the fade coroutine.
        _scrollBarWidget.alpha = 0f;

        var backgroundWidgetTransform = transform.Find("container/background");
		
		if (!backgroundWidgetTransform)
			return;
		
		_scrollBarBackground = backgroundWidgetTransform.GetComponent<UIWidget>();
		
		var trumbWidgetTransform = transform.Find("container/thumb");
		
		if (!trumbWidgetTransform)
			return;
		
		_scrollBarThumb = trumbWidgetTransform.GetComponent<UIWidget>();
	}
	
	private void ChangedHandler()
	{
		UpdateScrollBarSize();
		UpdateScrollBarThumbSize();
	}
	
	private void ScrollPositionChangedHandler(bool byUser)
	{
		// Scrolls not caused by the user neither move nor show the thumb.
		if (!byUser)
			return;
		
		UpdateScrollBarThumbPosition();
		ShowScrollBarThumb();

	}
	
	// обновляет размер полосы прокрутки
	private void UpdateScrollBarSize()
	{
		if (!_uiPanel || _listBox == null || !_listBox.UIWidget)
			return;

        _uiPanel.SetHeight(_listBox.UIWidget.height);
        var panelPosition = _uiPanel.transform.localPosition;
        // Pushes the panel to the list's right side. For a list 400 wide and a panel 20 wide:
        // (400-20)/2 - 12 + 0 = 178.
        panelPosition.x = (_listBox.UIWidget.width - _uiPanel.width) / 2.0f + Offset + ControlOffset;
        panelPosition.y = -_listBox.UIWidget.height / 2.0f; 
        _uiPanel.transform.localPosition = panelPosition;

		if (!_scrollBarBackground)
			return;
        
        // Insets the background by about one percent at each end. For height 500: RoundToInt(490)
        // = 490, so the offset is 5 and the track is 490.
        _scrollOffset = (_listBox.UIWidget.height - Mathf.RoundToInt(_listBox.UIWidget.height * 0.98f)) / 2;

		int totalHeight = _listBox.UIWidget.height - 2 * _scrollOffset;

		_scrollBarBackground.height = totalHeight;
		var backgroundPosition = _scrollBarBackground.transform.localPosition;
		backgroundPosition.y = -_scrollOffset;
		_scrollBarBackground.transform.localPosition = backgroundPosition;
	}
	
	// обновляет размер текущего слайдера в зависимости от области прокрутки
	private void UpdateScrollBarThumbSize()
	{
		if (!_uiList || !_scrollBarThumb || !_scrollBarBackground || !_listBox.UIWidget)
			return;

        // Thumb height is the track height times the visible-to-total ratio, so 490 × 500/1500 ≈
        // 163.
        var thumbHeight = Mathf.RoundToInt(_scrollBarBackground.height * (float)_listBox.UIWidget.height / _uiList.TotalHeight);
        _scrollBarThumb.height = thumbHeight;
		UpdateScrollBarThumbPosition();
	}
	
	// обновляет положение слайдера
	private void UpdateScrollBarThumbPosition()
	{
		if (!_uiList || !_scrollBarThumb || !_scrollBarBackground)
			return;
		
        // Maps the relative position onto the free part of the track: 0.5 × (490-163) rounds to
        // 164. For TopToBottom the value is mirrored, giving 490-163-164 = 163.
        var scrollBarPosition = Mathf.RoundToInt(_uiList.ScrollRelativePosition * (_scrollBarBackground.height - _scrollBarThumb.height));
		if (_listBox.ListDirection == UIListBox.ListDirection.TopToBottom)
			scrollBarPosition = _scrollBarBackground.height - _scrollBarThumb.height - scrollBarPosition;
		
		var thumbPosition = _scrollBarThumb.transform.localPosition;
        thumbPosition.y = -_scrollOffset - scrollBarPosition;

		_scrollBarThumb.transform.localPosition = thumbPosition;
	}

	private void ShowScrollBarThumb()
	{
        //can't scroll - no need for thumb
        if (!_uiList || _uiList.MaxScrollPosition == 0) 
            return;

        if (!_listBox.ShowScrollBar || _listBox.IsUpdating)
            return;
		
		// Restarting the coroutine keeps the bar visible while scrolls keep arriving.
		if (_thumbCoroutine != null)
			PanelManager.Instance.StopCoroutine(_thumbCoroutine);
		
		_thumbCoroutine = ThumbnailCoroutine();
		PanelManager.Instance.StartCoroutine(_thumbCoroutine);
	}
	
	/// <summary>
	/// Shows the bar at full alpha, holds for 0.4 s, then lowers alpha by 0.18 each frame. Alpha
	/// drops to zero or below after six frames (1 - 6×0.18 = -0.08).
	/// </summary>
	private IEnumerator ThumbnailCoroutine()
	{
		if (!_scrollBarWidget)
			yield break;

		_scrollBarWidget.alpha = 1;

        yield return new WaitForSeconds(0.4f );
		while (_scrollBarWidget.alpha > 0)
		{
            _scrollBarWidget.alpha -= 0.18f;

			yield return null;
		}
	}
}
