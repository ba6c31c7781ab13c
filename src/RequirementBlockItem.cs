/*
 * Shows one prerequisite row (a building, research or hero skill requirement, or an item price)
 * and lets the player jump to whatever satisfies it. BuildingsUpdated fills Text, the icon and the
 * button caption from dictionary data, and hides the row when no text results. Click dispatches to
 * a handler for each type, which opens the matching panel or building mode. The city id is cached
 * from Data in both paths, so a click still uses the last known city when Data is missing.
 */
using UnityEngine;
using EZData;
using System.Text;
using Data;

public class RequirementBlockItem : BaseBlock
{
	private readonly DictionaryInfo.RequirementBase _requirement;
	private readonly DictionaryInfo.PriceBase _price;

	/// <summary>
	/// Refreshed from Data on every update and click. It keeps its last value (0 until first set)
	/// while Data is null.
	/// </summary>
	private int _cityId;

	public RequirementBlockItem(DictionaryInfo.RequirementBase requirement, DictionaryInfo.PriceBase price = null)
		: base("Blocks/RequirementItem")
	{
		_requirement = requirement;
		_price = price;
	}
	
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateButtonTextProperty = new Property<string>();
	private readonly Property<GameObject> _privateImproveButtonGameObjectProperty = new Property<GameObject>();
	private readonly Property<Texture2D> _privateIconImageProperty = new Property<Texture2D>();
	
	public Property<string> TextProperty  {  get { return _privateTextProperty; } }

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}
	
	public Property<string> ButtonTextProperty  {  get { return _privateButtonTextProperty; } }

	public string ButtonText
	{
		get { return ButtonTextProperty.GetValue(); }
		set { ButtonTextProperty.SetValue(value); }
	}
	
	public Property<GameObject> ImproveButtonGameObjectProperty  {  get { return _privateImproveButtonGameObjectProperty; } }

	public GameObject ImproveButtonGameObject
	{
		get { return ImproveButtonGameObjectProperty.GetValue(); }
		set { ImproveButtonGameObjectProperty.SetValue(value); }
	}
	
	public Property<Texture2D> IconImageProperty  {  get { return _privateIconImageProperty; } }

	public Texture2D IconImage
	{
		get { return IconImageProperty.GetValue(); }
		set { IconImageProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The checks are independent, so a row built with both a requirement and an item price runs
	/// both handlers in turn.
	/// </summary>
	public virtual void Click()
	{
		if (_requirement != null && _requirement.Type == DictionaryInfo.RequirementType.Building)
			BuildingClick();
		
		if (_requirement != null && _requirement.Type == DictionaryInfo.RequirementType.Research)
			ResearchClick();
		
		if (_requirement != null && _requirement.Type == DictionaryInfo.RequirementType.HeroSkill)
			HeroSkillClick();
		
		if (_price != null && _price.Type == Braredex.Vikings.Server.API.Dictionary.PriceType.ItemPrice)
			ItemClick();
	}

	/// <summary>
	/// The default layout is the name, a line break, then the level text. Subclasses may override
	/// this to change the arrangement.
	/// </summary>
	protected virtual void FormatRequirementText(StringBuilder builder, string name, string levelString)
	{
		builder.Append(name).Append('\n').Append(levelString);
	}
	
	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();
		
		if (Data == null) return;

		_cityId = Data.CityId;
		string text = null;
		if (_requirement != null)
		{
			switch (_requirement.Type)
			{
				case DictionaryInfo.RequirementType.Building:
				{
					var requirement = (DictionaryInfo.BuildingRequirement)_requirement;
					var sb = new StringBuilder();
					FormatRequirementText(sb, DataHelper.GetBuildingName(requirement.BuildingId, 0),
						string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, requirement.Level));
					text = sb.ToString();
					SetImage(IconImageProperty, DataHelper.GetBuildingStoreIcon(CoreBase.Game.Dictionary.Buildings[requirement.BuildingId], 0), false);
					
					Data.BuildingData building = DataHelper.GetBuildingById(requirement.BuildingId, Data.CityId);
					
					// A building the city does not have yet gets a Build caption; an existing one
					// gets GoTo.
					ButtonText = building == null ? Language.Common.Build : Language.Common.GoTo;
				}
					break;
					
				case DictionaryInfo.RequirementType.Research:
				{
					var requirement = (DictionaryInfo.ResearchRequirement)_requirement;
					var sb = new StringBuilder();
					FormatRequirementText(sb, Language.Researches.Name[(int)requirement.ResearchType].Value,
						string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, requirement.Level));
					text = sb.ToString();
					
					var research = CoreBase.Game.Dictionary.Research[requirement.ResearchType];
					
					SetImage(IconImageProperty, DataHelper.GetResearchIcon(research), false);
					
					ButtonText = Language.Common.GoTo;
				}				
					break;
					
				case DictionaryInfo.RequirementType.HeroSkill:
				{
					var requirement = (DictionaryInfo.HeroSkillRequirement)_requirement;
					var heroSkill = CoreBase.Game.Dictionary.HeroSkills[requirement.SkillId];				
					if (heroSkill.Icon != null)
						SetImage(IconImageProperty, heroSkill.Icon, false);
					var sb = new StringBuilder();
					FormatRequirementText(sb, Language.Hero_Skills.Name[requirement.SkillId].Value,
					string.Format(Language.PalaceWarrior_AnySkill_Screen.Level, requirement.Level));
					text = sb.ToString();
					
					ButtonText = Language.Common.GoTo;				
				}				
					break;
			}
		}
		
		// An item price replaces any requirement text, so it wins when both are set.
		if (_price != null && _price.Type == Braredex.Vikings.Server.API.Dictionary.PriceType.ItemPrice)
		{
			var price = (DictionaryInfo.ItemPrice)_price;
			text = (string)Language.Items.Name[price.ItemId];
			
			ButtonText = Language.Common.GoTo;
		}
		
		// Rows whose text is null or empty are hidden, for example an unhandled requirement type
		// with no item price.
		Visible = !string.IsNullOrEmpty(text);
		Text = text;
	}

	private void HeroSkillClick()
	{

		if (Data != null)
		{
			_cityId = Data.CityId;
		}
		
		DictionaryInfo.HeroSkillRequirement requirement = (DictionaryInfo.HeroSkillRequirement)_requirement;
		
		var buildingData = new PanelData();
		buildingData.CityId = _cityId;
		buildingData.SkillId = requirement.SkillId;
		// The required level travels to the panel inside the panel data under the key
		// "requiredLevel".
		buildingData.Set("requiredLevel", requirement.Level);	
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), buildingData, -1);
		
	}
	
	private void ResearchClick()
	{
		if (Data != null)
		{
			_cityId = Data.CityId;
		}
		DictionaryInfo.ResearchRequirement requirement = (DictionaryInfo.ResearchRequirement)_requirement;
		
		PanelManager.OpenResearches(_cityId, requirement.ResearchType, requirement.Level, false, false, 1);
	}

	/// <summary>
	/// Holds the building id waiting for the city view to open; ViewChangedHandler reads it.
	/// </summary>
	private int _needBuild;
	private void BuildingClick()
	{
		if (Data != null)
		{
			_cityId = Data.CityId;
		}
		
		DictionaryInfo.BuildingRequirement requirement = (DictionaryInfo.BuildingRequirement)_requirement;
		
		var city = CoreBase.Game.User.GetCity(_cityId);
		// A requirement for a different city type is only logged, and the click does nothing else.
		if (city.Type != requirement.CityType)
		{
			CoreBase.LogWarning("Wrong city type: cur {0}, required {1}", city.Type, requirement.CityType);
			return;
		}
		
		Data.BuildingData building = DataHelper.GetBuildingById(requirement.BuildingId, _cityId);
		
		if (building == null)
		{
			SoundManager.Instance.PlaySoundByName("click_base");
			// Building mode is started only from the city view. From anywhere else the location
			// switches first, and the build resumes in ViewChangedHandler once the view changes.
			if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.City)
			{
				CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
				_needBuild = requirement.BuildingId;
				ViewSwitcher.Instance.Changed += ViewChangedHandler;
				return;
			}
			
			CoreBase.Game.BuildingManager.StartBuildingMode(requirement.BuildingId, false);

			return;
		}
		
		
		// The existing building's panel opens targeted at the required level.
		int level = requirement.Level;
		
		PanelManager.OpenBuildingPanel(building, -1, level);
	}
	
	private void ItemClick()
	{
		DictionaryInfo.ItemPrice price = (DictionaryInfo.ItemPrice)_price;
		PanelManager.OpenItemShop(CoreBase.Game.Dictionary.Items[price.ItemId].Type, -1);
	}

	private void ViewChangedHandler()
	{
		// Unsubscribes before acting, so the build starts once per click rather than on every
		// later view change.
		ViewSwitcher.Instance.Changed -= ViewChangedHandler;
		CoreBase.Game.BuildingManager.StartBuildingMode(_needBuild, false);
	}
}
