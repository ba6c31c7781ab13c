/*
 * Shows the current clan's description and refreshes it on every AllianceChanged event, whatever
 * the update type. The handler is added when the controls are built and removed in Clean, which
 * must run to drop the subscription.
 */
using EZData;

/// <summary>The description of the player's clan on its main tab.</summary>
public class AllianceDescriptionBlock : DynamicControl
{
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public AllianceDescriptionBlock()
		: base("AlliancePanel/AllianceDescriptionBlock")
	{
	}

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = true;
		UpdateDescription();
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		base.Clean();
	}

	private void UpdateDescription()
	{
		var alliance = CoreBase.Game.User.Alliance;
		// Without a clan the text is empty instead of null.
		Description = alliance != null ? alliance.Description : string.Empty;
	}

	private void AllianceChangedHandler(UpdateTypes type)
	{
		UpdateDescription();
	}
}
