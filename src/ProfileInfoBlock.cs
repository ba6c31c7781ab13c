/*
 * Shows the player's name, avatar, power and play time, and handles the buttons that change the
 * name, change the avatar or delete the profile. CreateControls fills all displayed text once
 * through bindable EZData properties. After that, only the name and avatar are refreshed, through
 * UserManager.UserChanged. Play time comes from the UserStatistic given to the constructor. The
 * UserChanged subscription made in CreateControls is removed in Clean.
 */
using Data;
using EZData;
using UnityEngine;

public class ProfileInfoBlock : DynamicControl {
	private readonly UserStatistic _userStatistics;

	private readonly Property<string> _privateUserNameProperty = new Property<string>();
	public Property<string> UserNameProperty
	{
		get { return this._privateUserNameProperty; }
	}

	public string UserName
	{
		get { return this.UserNameProperty.GetValue(); }
		set { this.UserNameProperty.SetValue(value); }
	}

	private readonly Property<string> _privatePowerLabelProperty = new Property<string>();
	public Property<string> PowerLabelProperty
	{
		get { return this._privatePowerLabelProperty; }
	}

	public string PowerLabel
	{
		get { return this.PowerLabelProperty.GetValue(); }
		set { this.PowerLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privateDaysInGameLabelProperty = new Property<string>();
	public Property<string> DaysInGameLabelProperty
	{
		get { return this._privateDaysInGameLabelProperty; }
	}

	public string DaysInGameLabel
	{
		get { return this.DaysInGameLabelProperty.GetValue(); }
		set { this.DaysInGameLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privatePowerProperty = new Property<string>();
	public Property<string> PowerProperty
	{
		get { return this._privatePowerProperty; }
	}

	public string Power
	{
		get { return this.PowerProperty.GetValue(); }
		set { this.PowerProperty.SetValue(value); }
	}

	private readonly Property<string> _privateDaysInGameProperty = new Property<string>();
	public Property<string> DaysInGameProperty
	{
		get { return this._privateDaysInGameProperty; }
	}

	public string DaysInGame
	{
		get { return this.DaysInGameProperty.GetValue(); }
		set { this.DaysInGameProperty.SetValue(value); }
	}

	private readonly Property<string> _privateChangeNameLabelProperty = new Property<string>();
	public Property<string> ChangeNameLabelProperty
	{
		get { return this._privateChangeNameLabelProperty; }
	}

	public string ChangeNameLabel
	{
		get { return this.ChangeNameLabelProperty.GetValue(); }
		set { this.ChangeNameLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privateChangeAvatarLabelProperty = new Property<string>();
	public Property<string> ChangeAvatarLabelProperty
	{
		get { return this._privateChangeAvatarLabelProperty; }
	}

	public string ChangeAvatarLabel
	{
		get { return this.ChangeAvatarLabelProperty.GetValue(); }
		set { this.ChangeAvatarLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privateDeleteProfileLabelProperty = new Property<string>();
	public Property<string> DeleteProfileLabelProperty
	{
		get { return this._privateDeleteProfileLabelProperty; }
	}

	public string DeleteProfileLabel
	{
		get { return this.DeleteProfileLabelProperty.GetValue(); }
		set { this.DeleteProfileLabelProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageProperty
	{
		get { return this._privateImageProperty; }
	}

	public Texture2D Image
	{
		get { return this.ImageProperty.GetValue(); }
		set { this.ImageProperty.SetValue(value); }
	}

	/// <summary>
	/// A null or empty prefab falls back to the default profile prefab path.
	/// </summary>
	public ProfileInfoBlock(UserStatistic userStatistic, string prefab = null)

		: base(!string.IsNullOrEmpty(prefab) ? prefab : "BuildingsPanel/Castle/ProfileUserName") {
		this._userStatistics = userStatistic;
	}

	/// <summary>
	/// Each click handler plays the same click sound first, then opens its panel with empty panel
	/// data.
	/// </summary>
	public void ClickChangeName() {
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerNamePanel>(), new PanelData());
	}

	public void ClickChangeAvatar() {
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerAvatarPanel>(), new PanelData());
	}

	public override void Clean() {
		base.Clean();
		CoreBase.Game.UserManager.UserChanged -= this.UserChangedHandler;
	}

	public void ClickDeleteProfile() {
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
		PanelManager.DeleteUserProfile();
	}

	protected override void CreateControls() {
		base.CreateControls();
		this.SetUserAvatar();
		this.UserName = CoreBase.Game.User.Name;
		this.PowerLabel = Language.Stronghold_Dialog.Power + ":";
		this.Power = Helper.FormatNumberWithSeparator(CoreBase.Game.User.Power, ",");

		this.DaysInGameLabel = Language.Stronghold_Dialog.DaysInGame;
		// Adds Time.realtimeSinceStartup, the seconds since the application started, to the stored
		// total play time and formats the sum; for example, 3600 stored plus 120 gives 3720. This
		// reads the constructor's UserStatistic, so that object must not be null here.
		this.DaysInGame = Helper.SecondsToString(this._userStatistics.Statistics[Braredex.Vikings.Server.API.StatisticType.TotalPlayTime] + Time.realtimeSinceStartup);

		this.ChangeNameLabel = Language.Stronghold_Dialog.Connected_Win_Name_ChangeName;
		this.ChangeAvatarLabel = Language.Common.ChangeIcon;
		this.DeleteProfileLabel = Language.Common.DeleteProfile;

		// Subscribes only after every field is set, so the handler updates a block that is already
		// filled.
		CoreBase.Game.UserManager.UserChanged += this.UserChangedHandler;
	}

	private void SetUserAvatar() {
		Helper.LoadUserAvatar(CoreBase.Game.User.Avatar, this.ImageProperty);
	}

	/// <summary>
	/// Refreshes only the name and avatar; power and play time keep the values set in
	/// CreateControls.
	/// </summary>
	private void UserChangedHandler() {
		this.UserName = CoreBase.Game.User.Name;
		this.SetUserAvatar();
	}
}
