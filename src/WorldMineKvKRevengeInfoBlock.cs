/*
 * Explains the revenge bonus of a mine in the kingdoms battle. CreateControls fills the caption,
 * the description and an extra line of text, and the close button goes back. Its preferred size is
 * driven by the rendered height of the "description" child.
 */
using UnityEngine;

public class WorldMineKvKRevengeInfoBlock : DynamicControl
{
	public WorldMineKvKRevengeInfoBlock() : base("World/KingdomsBattle/WorldMineKvKRevengeInfoBlock")
	{
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AdditionalTextProperty
	{
		get
		{
			return this._privateAdditionalTextProperty;
		}
	}

	public string AdditionalText
	{
		get
		{
			return this.AdditionalTextProperty.GetValue();
		}
		set
		{
			this.AdditionalTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return this._privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return this.DescriptionProperty.GetValue();
		}
		set
		{
			this.DescriptionProperty.SetValue(value);
		}
	}

	public void CloseClick()
	{
		PanelManager.Back();
	}

	public override Point PreferableSize
	{
		get
		{
			// Finds the child under ContentTransform, whereas the other blocks here search under
			// Instance.transform.
			Transform t = this.ContentTransform.Find("description");
			int height = Mathf.RoundToInt(NGUIMath.CalculateRelativeWidgetBounds(t).size.y);
			// Rounds the height to the nearest whole number and adds 70 before passing it as the
			// "description" parameter; for example, a measured 45.6 becomes 46 and is sent as 116.
			this._preferableSizeController.SetParameter("description", height + 70);
			return base.PreferableSize;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.Text = Language.Locations_Dialog.InfoBonuseMine_Revenge;
		this.Description = Language.Locations_Dialog.InfoBonuseMine_Revenge_Text;
		this.AdditionalText = Language.Locations_Dialog.MoreResourcesMoreMaterials;
	}

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAdditionalTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
}
