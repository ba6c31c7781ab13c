/*
 * Draws a row of indicator items for the swipe list and raises ItemSelected with the index when
 * one is clicked. UpdateView rebuilds the row only when the count changes and reapplies the
 * selection on every call. Up to 15 items are spaced 30 apart; with more, the spacing shrinks to
 * fit the width.
 */
using System.Collections.Generic;


namespace BankPanelSwiped
{

	public class BankSwipeIndicatorControl : DynamicControl
	{
		public event ParameterHandler<int> ItemSelected;

		private const int MaxOffersCount = 15;

		private int _itemsCount;
		private int _selectedIndex;
		private List<BankIndicatorItem> _items;

		public BankSwipeIndicatorControl() : base("BankPanelSwiped/BankSwipeIndicatorControl")
		{
			_layoutType = LayoutType.Horizontal;
		}

		public void UpdateView(int selectedIndex, int count)
		{
			_selectedIndex = selectedIndex;

			var updated = _itemsCount != count;
			_itemsCount = count;

			if (updated)
			{
				CleanChilds();
				_items = new List<BankIndicatorItem>();

				var size = UIWidget.width - 20;
				// Example: width 520 and 20 items give size 500, then (500 - 280) / 19, which the
				// integer division truncates to 11.
				var spacing = (_itemsCount <= MaxOffersCount) ? 30 : (int)((size - (_itemsCount * 14)) / (_itemsCount - 1));

				for (var i = 0; i < _itemsCount; i++)
				{
					var item = new BankIndicatorItem(i);
					_items.Add(item);
					item.Clicked += ItemClickedHandler;

					AddChild(item);

					if (i < _itemsCount - 1)
					{
						AddChild(new SpacingControl(spacing));
					}
				}

				Update();
			}

			// Runs even without a rebuild, so a new index alone updates the highlight.
			SelectItem(_selectedIndex);
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			_items = new List<BankIndicatorItem>();
		}

		private void SelectItem(int index)
		{
			_selectedIndex = index;

			for (var i = 0; i < _items.Count; i++)
			{
				_items[i].Selected = i == _selectedIndex;
			}
		}

		private void ItemClickedHandler(int index)
		{
			SelectItem(index);

			if (ItemSelected != null)
			{
				ItemSelected(_selectedIndex);
			}
		}
	}
}
