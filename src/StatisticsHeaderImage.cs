/*
 * Header picture for the detailed statistics of attack, defence, spy and reinforcement. The
 * constructor maps the item type to an image name, and IsVisible is true only when one was found.
 * CreateControls loads the picture from the mail header bundles.
 */
using EZData;
using UnityEngine;

public class StatisticsHeaderImage : DynamicControl
{
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Property<Texture2D> IconProperty
	{
		get
		{
			return _privateIconProperty;
		}
	}
	public Texture2D Icon
	{
		get
		{
			return IconProperty.GetValue();
		}
		set
		{
			IconProperty.SetValue(value);
		}
	}

	private readonly string _imagePath = string.Empty;

	public bool IsVisible { get; private set; }

    public StatisticsHeaderImage(StatisticsItemType type) : base("BuildingsPanel/Castle/DetailTownStatisticsImage")
    {
		switch (type)
		{
			case StatisticsItemType.Attack:
				_imagePath = "attack_success";
				break;
			case StatisticsItemType.Defence:
				_imagePath = "defence_success";
				break;
			case StatisticsItemType.Spy:
				_imagePath = "spy_success";
				break;
			case StatisticsItemType.Reinforce:
				_imagePath = "reinforcement_come";
				break;
		}
		// Any other type leaves the path empty and the header invisible.
		IsVisible = !string.IsNullOrEmpty(_imagePath);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// For example, Spy loads resources/mail_headers/spy_success.unity3d.
		SetImage(IconProperty, "resources/mail_headers/" + _imagePath + ".unity3d");
	}
}
