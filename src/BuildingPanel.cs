/// <summary>
/// Builds the captioned panel for one building. It titles the panel through an injectable helper
/// and hands back handling, tabs and building type to the resolved BuildingContent.
/// </summary>
public class BuildingPanelHelper
{
	public virtual string GetBuildingCaption(DictionaryInfo.Building building) {
		// The caption is the localized building label, a colon and a space, then the building
		// name.
		return Language.BuildingInfo.Building + ": " + DataHelper.GetBuildingName(building, 0);
	}
}

public class BuildingPanel : CaptionPanel
{
	/// <summary>
	/// Tab indexes of the forge's panel, in the order BuildingContent creates them.
	/// </summary>
	public enum PanelTab
	{
		Info,
		Combine,
		Craft
	}

	private BuildingContent _buildingContent;
	private BuildingPanelHelper _helper;

	public Data.BuildingData BuildingData { get; private set; }

	protected override void CreateControls() {
		base.CreateControls();
		this.DontCleanPanel = true;
		this._helper = IoCSetup.Resolve<BuildingPanelHelper>(new object[0]);
		// A buildingData entry takes precedence, and its Building replaces any building passed
		// directly. With neither entry, no caption is set and the content receives null.
		this.BuildingData = this.Data.Get<Data.BuildingData>("buildingData", (Data.BuildingData)null);
		DictionaryInfo.Building building = this.Data.Get<DictionaryInfo.Building>("building", (DictionaryInfo.Building)null);
		if (this.BuildingData != null)
			building = this.BuildingData.Building;
		if (building != null)
			this.Caption = this._helper.GetBuildingCaption(building);
		this._buildingContent = IoCSetup.Resolve<BuildingContent>(new object[] {
				(object) building});
		this.AddChild((DynamicControl)this._buildingContent, -1);
	}

	/// <summary>
	/// Returns false when there is no content; otherwise the content decides.
	/// </summary>
	public override bool Back() {
		if (this._buildingContent != null)
			return this._buildingContent.Back();
		return false;
	}

	public void SetTab(int index) {
		this._buildingContent.SetTab(index);
	}

	public DictionaryInfo.BuildingType GetBuildingType() {
		if (this._buildingContent != null)
			return this._buildingContent.GetBuildingType();
		return DictionaryInfo.BuildingType.Undefined;
	}

	/// <summary>
	/// SetTab and this method expect CreateControls to have run; unlike Back, they do not check for
	/// null content.
	/// </summary>
	public DynamicControl GetTabByIndex(int index) {
		return this._buildingContent.GetTabByIndex(index);
	}
}
