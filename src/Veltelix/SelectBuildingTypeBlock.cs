/*
 * Lays out the building type filter in a popup with a background. Spacers of 15 and 10 units go
 * around the filters, and a scroll holds one filter element per location.
 */
namespace Veltelix
{
	public class SelectBuildingTypeBlock: global::SelectBuildingTypeBlock
	{
		protected Scroll BuildingsScroll;

		public SelectBuildingTypeBlock(PanelData data): base(data,"Common/DialogPopupWithBackground")
		{
		}

		protected override void BeforeSpacing()
		{
			AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
		}

		protected override void AfterSpacing()
		{
			AddChild<VBorderSpacingControl>(new VBorderSpacingControl(10));
		}

		protected override void CreateFilterElements()
		{
			BuildingsScroll = AddChild<Scroll>();
			for (var index = 0; index < _allLocations.Count; index++)
			{
				SearchFilterElementControl location;

				// The active location's element starts selected and is remembered as the selected
				// tile; every other element starts unselected.
				if (_activeLocations == _allLocations[index])
				{
					location = new SearchFilterElementControl(_activeLocations, true);
					_selectedTile = location;
				}
				else
				{
					location = new SearchFilterElementControl(_allLocations[index], false);
				}

				// Every element reports its changes to the same handler.
				location.OnSearchFilterChange += OnSearchFilterChangeHandler;
				BuildingsScroll.AddChild(location);
			}
		}
	}
}
