/*
 * Fills a vertical store panel with one BuildingsStoreItem per building that CityManager lists for
 * the city and placement in Data. Items are reused from PoolManager when available. Subclasses add
 * a top border, which sits above the scroll. Clean returns the items to the pool before base
 * cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BuildingStoreContent : VerticalDynamicContent
{
	private Scroll _scroll;

	public BuildingStoreContent() : base("EmptyControlWithBackground", 768)
	{
		_layoutType = LayoutType.Vertical;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopBorder();
		_scroll = new Scroll();
		AddChild(_scroll);
		AddChild(new VBorderSpacingControl(11));
		FillContent();
	}

	private void FillContent()
	{
		List<DictionaryInfo.Building> availableBuilds = CoreBase.Game.CityManager.GetAvailableBuildings(Data.CityId, Data.PlacementId);
		// A null list leaves the scroll empty.
		if (availableBuilds == null)
		{
			return;
		}

		for (int i = 0; i < availableBuilds.Count; i++)
		{
			var buildingsItem = PoolManager.Instance.GetControl<BuildingsStoreItem>() ?? new BuildingsStoreItem();
			_scroll.AddChild(buildingsItem);
			buildingsItem.SetBuilding(availableBuilds[i]);
		}
	}

	public override void Clean()
	{
		_scroll.AddChildsToPool<BuildingsStoreItem>();
		base.Clean();
	}

	protected abstract void AddTopBorder();
}
