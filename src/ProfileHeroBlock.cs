/*
 * Shows the current city's hero name, level and skin icon, and opens the hero building when
 * details are clicked. UpdateData rereads everything from the current city's hero, both on
 * creation and on every HeroChanged event. The subscription is made in the constructor and removed
 * in Clean.
 */
using EZData;

public class ProfileHeroBlock : DynamicControl {
	private readonly Property<string> _privateHeroNameProperty = new Property<string>();
	public Property<string> HeroNameProperty
	{
		get { return this._privateHeroNameProperty; }
	}

	public string HeroName
	{
		get { return this.HeroNameProperty.GetValue(); }
		set { this.HeroNameProperty.SetValue(value); }
	}

	private readonly Property<string> _privateHeroLevelProperty = new Property<string>();
	public Property<string> HeroLevelProperty
	{
		get { return this._privateHeroLevelProperty; }
	}

	public string HeroLevel
	{
		get { return this.HeroLevelProperty.GetValue(); }
		set { this.HeroLevelProperty.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateHeroImageProperty = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> HeroImageProperty
	{
		get { return this._privateHeroImageProperty; }
	}

	public UnityEngine.Texture2D HeroImage
	{
		get { return this.HeroImageProperty.GetValue(); }
		set { this.HeroImageProperty.SetValue(value); }
	}

	public ProfileHeroBlock() : base("BuildingsPanel/Castle/ProfileHeroBlock") {
		CoreBase.Game.HeroManager.HeroChanged += this.HeroManagerOnHeroChanged;
	}

	public override void Clean() {
		base.Clean();
		CoreBase.Game.HeroManager.HeroChanged -= this.HeroManagerOnHeroChanged;
	}

	/// <summary>
	/// The event argument is ignored; the hero is read again from the current city.
	/// </summary>
	private void HeroManagerOnHeroChanged(int i) {
		this.UpdateData();
	}

	public void ClickHeroDetails() {
		SoundManager.Instance.PlaySoundByBuildingId(DictionaryInfo.BuildingType.PalaceWarrior);
		// Looks for the building only in the user's current city.
		var heroBuilding = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, CoreBase.Game.User.CurrentCityId);
		// With no such building, an alert names it, offers only a way back, and no panel opens.
		if (heroBuilding.Count == 0) {
			PanelManager.OpenAlertDialog(
				Language.Message.Attention,
				string.Format(
					Language.BuildingInfo.BuildingNIsntConstructedYet,
					DataHelper.GetBuildingName((int)DictionaryInfo.BuildingType.PalaceWarrior, 0)),
				PanelManager.Back,
				Language.Common.Back);
			return;
		}

		// When several exist, the first in the list is used.
		var data = heroBuilding[0];
		var panelData = new PanelData() {
			CityId = data.CityId,
			PlacementId = data.PlacementId
		};
		panelData.Set("buildingData", data);
		// The building data and tab index 1 travel in the panel data for BuildingPanel to read.
		panelData.Set("tabIndex", 1);

		PanelManager.Instance.OpenPanel(typeof(BuildingPanel), panelData);

	}

	protected override void CreateControls() {
		base.CreateControls();
		this.UpdateData();
	}

	private void UpdateData() {
		this.HeroName = CoreBase.Game.User.CurrentCity.Hero.Name;
		this.HeroLevel = CoreBase.Game.User.CurrentCity.Hero.Level.ToString();
		this.SetImage(this.HeroImageProperty, DataHelper.GetHeroSkinIcon(CoreBase.Game.User.CurrentCity.Hero));
	}
}
