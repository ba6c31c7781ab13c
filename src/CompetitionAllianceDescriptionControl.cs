/*
 * Shows the description of a competition by type, with an extra alliance note and a button that
 * opens the alliances list. CreateControls sets the button label and then calls the virtual
 * Initialize, which picks texts from the competition type given to the constructor. Subclasses can
 * override Initialize or SetKingdomsBattleText and pass their own prefab name. PreferableSize
 * grows with the rendered height of both text blocks.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionAllianceDescriptionControl : DynamicControl
{
	/// <summary>
	/// Fixed at construction; decides which texts Initialize writes.
	/// </summary>
	protected readonly CompetitionsType _competitionsType;

	private readonly EZData.Property<string> _privateAllianceTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAlliancesBtnTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public CompetitionAllianceDescriptionControl(CompetitionsType competitionsType, bool isKingdom = false, string prefabName = "Competitions/CompetitionAllianceDescriptionControl")
		: base(prefabName)
	{
		_competitionsType = competitionsType;
	}

	public EZData.Property<string> AllianceTextProperty
	{
		get
		{
			return _privateAllianceTextProperty;
		}
	}

	public string AllianceText
	{
		get
		{
			return AllianceTextProperty.GetValue();
		}
		set
		{
			AllianceTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AlliancesBtnTextProperty
	{
		get
		{
			return _privateAlliancesBtnTextProperty;
		}
	}

	public string AlliancesBtnText
	{
		get
		{
			return AlliancesBtnTextProperty.GetValue();
		}
		set
		{
			AlliancesBtnTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Measures the rendered bounds of the "Text" and "AllianceText" children and passes their
	/// summed heights, each truncated to int, to the size controller as "messageHeight". The base
	/// size is computed after that, so it reflects whatever texts Initialize has set.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			Transform transform = Instance.transform.Find("Text");
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			int num = (int)bounds.size.y;
			transform = Instance.transform.Find("AllianceText");
			bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			num += (int)bounds.size.y;
			_preferableSizeController.SetParameter("messageHeight", num);
			return base.PreferableSize;
		}
	}

	/// <summary>
	/// Opens the alliance panel with "tabIndex" 1 in its panel data.
	/// </summary>
	public void AlliancesBtnClick()
	{
		PanelData panelData = new PanelData();
		panelData.Set("tabIndex", 1);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>(), panelData);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AlliancesBtnText = Language.Common.Alliances;
		Initialize();
	}

	/// <summary>
	/// Personal sets only Text and leaves AllianceText unset. Both kingdom types share
	/// SetKingdomsBattleText, and types not listed set nothing.
	/// </summary>
	protected virtual void Initialize()
	{
		switch (_competitionsType)
		{
		case CompetitionsType.Personal:
			Text = Language.DailyCompetitions_Dialog.ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints;
			break;
		case CompetitionsType.Alliance:
			AllianceText = Language.DailyCompetitions_Dialog.ToParticipateInThisKindOfCompetitionYouHaveToJoinClan;
			Text = Language.DailyCompetitions_Dialog.ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan;
			break;
		case CompetitionsType.KingdomsBattle:
		case CompetitionsType.KingdomAlliance:
			SetKingdomsBattleText();
			break;
		case CompetitionsType.Undefined:
			Text = "Undefined";
			break;
		}
	}

	protected virtual void SetKingdomsBattleText()
	{
		AllianceText = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text;
		Text = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text1;
	}
}
