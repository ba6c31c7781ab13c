using System.Collections.Generic;

/// <summary>
/// The barracks' forces tab: every kind of unit with how many the city has. Subclasses draw the
/// borders and may add to the list.
/// </summary>
public class BarrackUnitListContent : DynamicControl
{
	protected Scroll _scroll;

	public BarrackUnitListContent()
		: base("EmptyControl")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddTopBorder();
		_scroll = AddChild<Scroll>();
		FillPanel();
		AddBottomBorder();
		CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;
		base.Clean();
		_scroll = null;
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddBottomBorder()
	{
	}

	/// <summary>The units in the dictionary's order of sorting.</summary>
	protected virtual void FillPanel()
	{
		var units = new List<DictionaryInfo.Unit>(CoreBase.Game.Dictionary.Units.Values);
		units.Sort((a, b) => a.SortId.CompareTo(b.SortId));
		foreach (var unit in units)
		{
			_scroll.AddChild(new BarrackUnitListItem(unit));
		}
	}

	private void UnitsChangedHandler(UpdateTypes type, int cityId, List<Braredex.Vikings.Server.API.Dictionary.UnitId> units)
	{
		if (_scroll == null || cityId != Data.CityId)
		{
			return;
		}
		foreach (var item in _scroll.GetChilds<BarrackUnitListItem>())
		{
			item.UpdateCount();
		}
	}
}
