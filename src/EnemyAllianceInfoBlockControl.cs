/*
 * Info block for another alliance. `CreateControls` fills every caption and value once from the
 * given alliance data, sets up the crest through the base class and then calls `Update`. The
 * block's height follows its description: `PreferableSize` measures the description widget and
 * passes that height to the size controller before the base computes the size. The city button
 * moves the kingdom view to the alliance's city.
 */
using Data;
using EZData;
using UnityEngine;

public class EnemyAllianceInfoBlockControl : AllianceItemWithCrest
{
	/// <summary>
	/// Set once by the constructor; every value shown by this block is read from it in
	/// `CreateControls`.
	/// </summary>
	protected readonly AllianceData _allianceData;

	/// <summary>
	/// Each field backs one bound label. Captions are fixed localized strings and values come from
	/// the alliance data; nothing changes them after `CreateControls`.
	/// </summary>
	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
	private readonly Property<string> _privateLeaderCaptionProperty = new Property<string>();
	private readonly Property<string> _privateLeaderValueProperty = new Property<string>();
	private readonly Property<string> _privatePowerCaptionProperty = new Property<string>();
	private readonly Property<string> _privatePowerValueProperty = new Property<string>();
	private readonly Property<string> _privateRatingValueProperty = new Property<string>();
	private readonly Property<string> _privateRatingCaptionProperty = new Property<string>();
	private readonly Property<string> _privateClanTypeCaptionProperty = new Property<string>();
	private readonly Property<string> _privateClanTypeValueProperty = new Property<string>();
	private readonly Property<string> _privateLanguageValueProperty = new Property<string>();
	private readonly Property<string> _privateLanguageCaptionProperty = new Property<string>();
	private readonly Property<string> _privateMembersValueProperty = new Property<string>();
	private readonly Property<string> _privateMembersCaptionProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateLanguageIconProperty = new Property<string>();
	private readonly Property<bool> _privateDescriptionVisibilityProperty = new Property<bool>();
	private readonly Property<bool> _privateHasCityProperty = new Property<bool>();
	private readonly Property<string> _privateCityPointProperty = new Property<string>();

	public EnemyAllianceInfoBlockControl(AllianceData allianceData)
		: base("AlliancePanel/EnemyAllianceInfoBlockControl")
	{
		_allianceData = allianceData;
	}

	public Property<string> AllianceNameProperty
	{
		get { return _privateAllianceNameProperty; }
	}

	public string AllianceName
	{
		get { return AllianceNameProperty.GetValue(); }
		set { AllianceNameProperty.SetValue(value); }
	}

	public Property<string> LeaderCaptionProperty
	{
		get { return _privateLeaderCaptionProperty; }
	}

	public string LeaderCaption
	{
		get { return LeaderCaptionProperty.GetValue(); }
		set { LeaderCaptionProperty.SetValue(value); }
	}

	public Property<string> LeaderValueProperty
	{
		get { return _privateLeaderValueProperty; }
	}

	public string LeaderValue
	{
		get { return LeaderValueProperty.GetValue(); }
		set { LeaderValueProperty.SetValue(value); }
	}

	public Property<string> PowerCaptionProperty
	{
		get { return _privatePowerCaptionProperty; }
	}

	public string PowerCaption
	{
		get { return PowerCaptionProperty.GetValue(); }
		set { PowerCaptionProperty.SetValue(value); }
	}

	public Property<string> PowerValueProperty
	{
		get { return _privatePowerValueProperty; }
	}

	public string PowerValue
	{
		get { return PowerValueProperty.GetValue(); }
		set { PowerValueProperty.SetValue(value); }
	}

	public Property<string> RatingValueProperty
	{
		get { return _privateRatingValueProperty; }
	}

	public string RatingValue
	{
		get { return RatingValueProperty.GetValue(); }
		set { RatingValueProperty.SetValue(value); }
	}

	public Property<string> RatingCaptionProperty
	{
		get { return _privateRatingCaptionProperty; }
	}

	public string RatingCaption
	{
		get { return RatingCaptionProperty.GetValue(); }
		set { RatingCaptionProperty.SetValue(value); }
	}

	public Property<string> ClanTypeCaptionProperty
	{
		get { return _privateClanTypeCaptionProperty; }
	}

	public string ClanTypeCaption
	{
		get { return ClanTypeCaptionProperty.GetValue(); }
		set { ClanTypeCaptionProperty.SetValue(value); }
	}

	public Property<string> ClanTypeValueProperty
	{
		get { return _privateClanTypeValueProperty; }
	}

	public string ClanTypeValue
	{
		get { return ClanTypeValueProperty.GetValue(); }
		set { ClanTypeValueProperty.SetValue(value); }
	}

	public Property<string> LanguageValueProperty
	{
		get { return _privateLanguageValueProperty; }
	}

	public string LanguageValue
	{
		get { return LanguageValueProperty.GetValue(); }
		set { LanguageValueProperty.SetValue(value); }
	}

	public Property<string> LanguageCaptionProperty
	{
		get { return _privateLanguageCaptionProperty; }
	}

	public string LanguageCaption
	{
		get { return LanguageCaptionProperty.GetValue(); }
		set { LanguageCaptionProperty.SetValue(value); }
	}

	public Property<string> MembersValueProperty
	{
		get { return _privateMembersValueProperty; }
	}

	public string MembersValue
	{
		get { return MembersValueProperty.GetValue(); }
		set { MembersValueProperty.SetValue(value); }
	}

	public Property<string> MembersCaptionProperty
	{
		get { return _privateMembersCaptionProperty; }
	}

	public string MembersCaption
	{
		get { return MembersCaptionProperty.GetValue(); }
		set { MembersCaptionProperty.SetValue(value); }
	}

	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	public Property<string> LanguageIconProperty
	{
		get { return _privateLanguageIconProperty; }
	}

	public string LanguageIcon
	{
		get { return LanguageIconProperty.GetValue(); }
		set { LanguageIconProperty.SetValue(value); }
	}

	public Property<bool> DescriptionVisibilityProperty
	{
		get { return _privateDescriptionVisibilityProperty; }
	}

	public bool DescriptionVisibility
	{
		get { return DescriptionVisibilityProperty.GetValue(); }
		set { DescriptionVisibilityProperty.SetValue(value); }
	}

	public Property<bool> HasCityProperty
	{
		get { return _privateHasCityProperty; }
	}

	public bool HasCity
	{
		get { return HasCityProperty.GetValue(); }
		set { HasCityProperty.SetValue(value); }
	}

	public Property<string> CityPointProperty
	{
		get { return _privateCityPointProperty; }
	}

	public string CityPoint
	{
		get { return CityPointProperty.GetValue(); }
		set { CityPointProperty.SetValue(value); }
	}

	public void GoToCityPointClick()
	{
		// `CityInfo` is read without a check, so this click only works when `HasCity` is true. The
		// view is moved to the city with an offset of half a unit along x.
		CoreBase.Game.KingdomManager.NavigateToLocation(_allianceData.CityInfo.Location, true, Vector2.right * .5f);
	}

	public override Point PreferableSize
	{
		get
		{
			// This child path must exist under the instance for the measurement to work.
			Transform messageBack = Instance.transform.Find("MainBlockBack/Description");
			Bounds widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(messageBack);
			// The bounds height is truncated, so 63.7 becomes 63 and is sent as "messageHeight"
			// before the base size is computed.
			int height = (int)widgetBounds.size.y;

			_preferableSizeController.SetParameter("messageHeight", height);

			return base.PreferableSize;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Lets the height change with the measured description instead of staying fixed.
		IsFlexibleHeight = true;
		LeaderCaption = Language.AnotherAlliance_Information_Dialog.LeaderOfClan;
		PowerCaption = Language.AnotherAlliance_Information_Dialog.Power;
		RatingCaption = Language.AnotherAlliance_Information_Dialog.PositionInRating;
		MembersCaption = Language.AnotherAlliance_Information_Dialog.Participants;
		ClanTypeCaption = Language.AnotherAlliance_Information_Dialog.TypeOfClan;
		LanguageCaption = Language.AnotherAlliance_Information_Dialog.LanguageOfClan;

		// Tag "ABC" and name "Wolves" give "[ABC] Wolves".
		AllianceName = "[" + _allianceData.Tag + "] " + _allianceData.Name;
		LeaderValue = DataHelper.GetUserName(_allianceData.Leader);
		// A rating place of -1 is shown as "999+"; any other value is shown as its number.
		RatingValue = (_allianceData.RatingPlace == -1) ? "999+" : _allianceData.RatingPlace.ToString();
		PowerValue = Helper.FormatNumberWithSeparator(_allianceData.Power, ",");
		// Only the current member count is shown, not the maximum.
		MembersValue = _allianceData.MembersCount.ToString();
		// `Opened` shows the open text, and every other status shows the closed text.
		ClanTypeValue = _allianceData.AllianceStatus == Braredex.Vikings.Server.API.AllianceStatusType.Opened ? Language.Alliance_PlayerNotIn_Dialog.Opened : Language.Alliance_PlayerNotIn_Dialog.Closed;
		LanguageValue = LanguageInitializer.getLanguageName(_allianceData.Language);
		Description = _allianceData.Description;
		LanguageIcon = LanguageInitializer.getLanguageIcons(_allianceData.Language);

		// A city counts only when `CityInfo` exists and its level is above 0. Otherwise
		// `CityPoint` is not set and keeps whatever it held.
		HasCity = _allianceData.CityInfo != null && _allianceData.CityInfo.Level > 0;
		if (HasCity)
		{
			CityPoint = Helper.CoordToUIString(_allianceData.CityInfo.Location);
		}
		InitCrest(_allianceData.Gerb);

		// Hidden for both a null and an empty description.
		DescriptionVisibility = !string.IsNullOrEmpty(_allianceData.Description);

		// Called last, after every value and the crest are set.
		Update();
	}
}
