/*
 * Fills the not-linked Facebook content: CreateControls writes three language texts into string
 * properties the view binds to, and ConnectClick plays a click sound and starts the login through
 * the game's FacebookManager.
 */
using EZData;

/// <summary>
/// The Facebook link while the game is not linked: why to link, the reward for it, and the
/// button that signs in (the sign-in service decides whether it succeeds).
/// </summary>
public class FBNotConnectedContent : DynamicControl
{
	/// <summary>
	/// Backing stores for the bound texts; each is reached through its XxxProperty getter, and the
	/// plain string properties read and write it with GetValue and SetValue.
	/// </summary>
	private readonly Property<string> _privateStatusProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateRewardTextProperty = new Property<string>();

	public FBNotConnectedContent()
		: base("FBConnect/FbNotConnected")
	{
	}

	public Property<string> StatusProperty { get { return _privateStatusProperty; } }
	public string Status { get { return StatusProperty.GetValue(); } set { StatusProperty.SetValue(value); } }

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<string> RewardTextProperty { get { return _privateRewardTextProperty; } }
	public string RewardText { get { return RewardTextProperty.GetValue(); } set { RewardTextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Status = Language.FB_Connect_Dialog.NotLinked;
		Description = Language.FB_Connect_Dialog.LinkYourGameProfileToFacebookConnectServiceAndYouWillBeAbleToControlItFromAnyDeviceWithoutLosingPreviouslyAchievedProgress;
		RewardText = Language.FB_Connect_Dialog.ForLinkingToFacebookConnectYouWillGetSpecialReward;
	}

	public void ConnectClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// Only starts the login and returns; this control does not react to the result.
		CoreBase.Game.FacebookManager.Login();
	}
}
