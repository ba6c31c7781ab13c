/*
 * Shows the game's version string and offers two buttons that each play a click sound and then
 * open either the help window or the community window.
 */
using EZData;

/// <summary>The game's version and the links to its help and community pages.</summary>
public class AboutGameBlock : DynamicControl
{
	private readonly Property<string> _privateVersionProperty = new Property<string>();

	public AboutGameBlock()
		: base("AboutGame/AboutGameBlock")
	{
	}

	public Property<string> VersionProperty { get { return _privateVersionProperty; } }
	public string Version
	{
		get { return VersionProperty.GetValue(); }
		set { VersionProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// A null version leaves the label empty instead of failing on ToString.
		Version = CoreBase.Params.Version != null ? CoreBase.Params.Version.ToString() : string.Empty;
	}

	public void HelpClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		HelpBlock.OpenHelpWindow();
	}

	public void CommunityClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		HelpBlock.OpenCommunityWindow();
	}
}
