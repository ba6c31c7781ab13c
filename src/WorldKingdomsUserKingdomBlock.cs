/*
 * Shows which kingdom a phantom city arrived from, and sizes itself by the rendered height of the
 * "Title" child, passed as messageHeight.
 */
using UnityEngine;
using Data;

public class WorldKingdomsUserKingdomBlock : DynamicControl
{
	public WorldKingdomsUserKingdomBlock(CityPhantomData data) : base("World/KingdomsBattle/WorldKingdomsUserKingdomBlock")
	{
		// The kingdom is looked up by the phantom point's Z, so Z must be a key of KingdomsById.
		this.Title = string.Format(Language.KingdomsWar.ArrivedFromKingdomPlayerScreen, CoreBase.Game.KingdomManager.KingdomsById[data.Point.Z].Name);
	}

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			int height = (int)NGUIMath.CalculateRelativeWidgetBounds(this.Instance.transform.Find("Title")).size.y;
			this._preferableSizeController.SetParameter("messageHeight", height);
			return base.PreferableSize;
		}
	}

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
}
