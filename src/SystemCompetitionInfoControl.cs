/*
 * Shows a competition info block whose icon comes from the URL given at construction.
 * CreateControls starts the web load into IconProperty only for a non-empty URL, then calls Update
 * in either case.
 */
using EZData;
using UnityEngine;

public class SystemCompetitionInfoControl : DynamicControl
{
	#region Constructor

	private readonly string _imageUrl;

	public SystemCompetitionInfoControl (string imageUrl)
		: base ("Mail/System/Block/CompetitionInfoBlock")
	{
		_imageUrl = imageUrl;
	}

	#endregion // Constructor

	#region Properties

	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Property<Texture2D> IconProperty
	{
		get { return _privateIconProperty; }
	}
	public Texture2D Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}

	#endregion // Properties

	protected override void CreateControls()
	{
		base.CreateControls();

		if (_imageUrl.Length > 0)
		{
			var owner = this;
			// Passes the control itself as owner to Helper.LoadWebTexture, together with the bound
			// icon property.
			Helper.LoadWebTexture(_imageUrl, IconProperty, null, owner, true);
		}
		Update();
	}
}
