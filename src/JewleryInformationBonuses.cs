/*
 * Block that lists jewel boosts: it keeps the list given at construction and adds one bonus row
 * per boost when its controls are created. Children are placed under the prefab's "Table" child
 * rather than the root. Each read of PreferableSize first passes the current boost count to the
 * size controller, so the reported height grows with the number of rows. An empty list gives no
 * rows and a count of 0.
 */
using System;
using System.Collections.Generic;

public class JewleryInformationBonuses : DynamicControl
{
	public EZData.Property<bool> OneButtonModeProperty
	{
		get
		{
			return this._privateOneButtonModeProperty;
		}
	}
	public bool OneButtonMode
	{
		get
		{
			return this.OneButtonModeProperty.GetValue();
		}
		set
		{
			this.OneButtonModeProperty.SetValue(value);
		}
	}
	public EZData.Property<bool> RedButtonDisabledProperty
	{
		get
		{
			return this._privateRedButtonDisabledProperty;
		}
	}
	public bool RedButtonDisabled
	{
		get
		{
			return this.RedButtonDisabledProperty.GetValue();
		}
		set
		{
			this.RedButtonDisabledProperty.SetValue(value);
		}
	}
	public EZData.Property<string> RedButtonLabelProperty
	{
		get
		{
			return this._privateRedButtonLabelProperty;
		}
	}
	public string RedButtonLabel
	{
		get
		{
			return this.RedButtonLabelProperty.GetValue();
		}
		set
		{
			this.RedButtonLabelProperty.SetValue(value);
		}
	}
	public override UnityEngine.Transform ContentTransform
	{
		get
		{
			// Rows added through AddChild land under this transform; Unity's Find returns null
			// when no "Table" child exists.
			return base.Instance.transform.Find("Table");
		}
	}
	public override Point PreferableSize
	{
		get
		{
			// The count must be set before the base getter runs, because the base result depends
			// on it.
			this._preferableSizeController.SetParameter("boostCount", this._boosts.Count);
			return base.PreferableSize;
		}
	}
	public JewleryInformationBonuses(List<JewelBoost> boosts) : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsBonusBlock")
	{
		// The list is kept by reference, so later changes to it alter both the rows built and the
		// reported size.
		this._boosts = boosts;
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		foreach (JewelBoost current in this._boosts)
		{
			base.AddChild<JewleryInformationBonus>(new JewleryInformationBonus(current.Type, current.Value));
		}
	}
	private readonly EZData.Property<bool> _privateOneButtonModeProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateRedButtonDisabledProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privateRedButtonLabelProperty = new EZData.Property<string>();
	private readonly List<JewelBoost> _boosts;
}
