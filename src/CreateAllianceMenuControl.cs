
/// <summary>
/// Collects the name, tag, description, language and crest for a new alliance and sends the
/// creation request to the server. The string properties are EZData bindings for the form inputs
/// and captions. CreateControls fills them, picks the client's current language, schedules a random
/// crest and subscribes to the name-check, tag-check and crest-selection events, which Clean later
/// removes. Creation runs as a chain of server replies: a successful name check triggers a tag
/// check, and a successful tag check sends CreateAlliance with the field values as they are at that
/// moment. Gerb holds the crest string that both the random generator and the GerbSelected event
/// update, and InitCrest redraws the crest from it.
/// </summary>
public class CreateAllianceMenuControl : AllianceItemWithCrest
{
	#region Properties

	/// <summary>
	/// Each EZData property below backs one bound value, and its public string wrapper only
	/// forwards to GetValue and SetValue.
	/// </summary>
	private readonly EZData.Property<string> _privateAllyNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateAllyTagProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateAllyDescProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateAllyLangProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateAllyCrestProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateRandomCrestButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateEditCrestButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateRandomCrestDescProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateEditCrestDescProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateCrestCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateLanguageCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateLanguageIconProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateAllyDescriptionCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateAllyNameCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateAllyTagCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

	public EZData.Property<string> AllyNameProperty { get { return _privateAllyNameProperty; } }

	/// <summary>
	/// Raw user input; it is trimmed and passed through Helper.stripMultipleSpaces only when
	/// TagChecked sends it.
	/// </summary>
	public string AllyName
	{
		get
		{
			return AllyNameProperty.GetValue();
		}
		set
		{
			AllyNameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllyTagProperty { get { return _privateAllyTagProperty; } }

	public string AllyTag
	{
		get
		{
			return AllyTagProperty.GetValue();
		}
		set
		{
			AllyTagProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllyDescProperty { get { return _privateAllyDescProperty; } }

	public string AllyDesc
	{
		get
		{
			return AllyDescProperty.GetValue();
		}
		set
		{
			AllyDescProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllyLangProperty { get { return _privateAllyLangProperty; } }

	/// <summary>
	/// Display name of the chosen language only; the code sent to the server is kept in
	/// _allianceLanguage.
	/// </summary>
	public string AllyLang
	{
		get
		{
			return AllyLangProperty.GetValue();
		}
		set
		{
			AllyLangProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllyCrestProperty { get { return _privateAllyCrestProperty; } }

	public string AllyCrest
	{
		get
		{
			return AllyCrestProperty.GetValue();
		}
		set
		{
			AllyCrestProperty.SetValue(value);
		}
	}

	public EZData.Property<string> RandomCrestButtonTextProperty { get { return _privateRandomCrestButtonTextProperty; } }

	public string RandomCrestButtonText
	{
		get
		{
			return RandomCrestButtonTextProperty.GetValue();
		}
		set
		{
			RandomCrestButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> EditCrestButtonTextProperty { get { return _privateEditCrestButtonTextProperty; } }

	public string EditCrestButtonText
	{
		get
		{
			return EditCrestButtonTextProperty.GetValue();
		}
		set
		{
			EditCrestButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> RandomCrestDescProperty { get { return _privateRandomCrestDescProperty; } }

	public string RandomCrestDesc
	{
		get
		{
			return RandomCrestDescProperty.GetValue();
		}
		set
		{
			RandomCrestDescProperty.SetValue(value);
		}
	}

	public EZData.Property<string> EditCrestDescProperty { get { return _privateEditCrestDescProperty; } }

	public string EditCrestDesc
	{
		get
		{
			return EditCrestDescProperty.GetValue();
		}
		set
		{
			EditCrestDescProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CrestCaptionProperty { get { return _privateCrestCaptionProperty; } }

	public string CrestCaption
	{
		get
		{
			return CrestCaptionProperty.GetValue();
		}
		set
		{
			CrestCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LanguageCaptionProperty { get { return _privateLanguageCaptionProperty; } }

	public string LanguageCaption
	{
		get
		{
			return LanguageCaptionProperty.GetValue();
		}
		set
		{
			LanguageCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LanguageIconProperty { get { return _privateLanguageIconProperty; } }

	public string LanguageIcon
	{
		get
		{
			return LanguageIconProperty.GetValue();
		}
		set
		{
			LanguageIconProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllyDescriptionCaptionProperty { get { return _privateAllyDescriptionCaptionProperty; } }

	public string AllyDescriptionCaption
	{
		get
		{
			return AllyDescriptionCaptionProperty.GetValue();
		}
		set
		{
			AllyDescriptionCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllyNameCaptionProperty { get { return _privateAllyNameCaptionProperty; } }

	public string AllyNameCaption
	{
		get
		{
			return AllyNameCaptionProperty.GetValue();
		}
		set
		{
			AllyNameCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllyTagCaptionProperty { get { return _privateAllyTagCaptionProperty; } }

	public string AllyTagCaption
	{
		get
		{
			return AllyTagCaptionProperty.GetValue();
		}
		set
		{
			AllyTagCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } }

	public string Caption
	{
		get
		{
			return CaptionProperty.GetValue();
		}
		set
		{
			CaptionProperty.SetValue(value);
		}
	}

	#endregion

	/// <summary>
	/// Language code sent with CreateAlliance and given to the language dialog as the current
	/// choice; SetLanguage keeps it in step with AllyLang and LanguageIcon.
	/// </summary>
	private string _allianceLanguage = string.Empty;
	/// <summary>
	/// Crest string in the form icon;form;color;0, built by RandomCrest or received through
	/// GerbSelected; it is sent unchanged with CreateAlliance.
	/// </summary>
	public string Gerb = string.Empty;

	public CreateAllianceMenuControl() : base("AlliancePanel/CreateAllianceTabControl") { }

	/// <summary>
	/// Picks a random icon, colour and form, builds the crest string from the three indexes and
	/// applies it as if it had been selected.
	/// </summary>
	public void RandomCrest()
	{
		Gerb = string.Empty;
		var rnd = new System.Random();

		// Random.Next(n) returns 0..n-1, and returns 0 when a collection is empty.
		var icon = rnd.Next(CoreBase.Game.Dictionary.AllianceCrestsIcons.Count);
		var color = rnd.Next(CoreBase.Game.Dictionary.AllianceCrestsColors.Count);
		ICrest crestColor = null;
		var form = 0;

		// The colour dictionary is read with the index plus one, so index 0 looks up key 1; if no
		// entry is found the form stays 0.
		CoreBase.Game.Dictionary.AllianceCrestsColors.TryGetValue(color + 1, out crestColor);
		if (crestColor != null)
		{
			var colorType = (CrestColor)crestColor;
			form = rnd.Next(colorType.Forms.Count);
		}

		// Example: icon 4, form 2, colour 1 gives "4;2;1;0". Going through GerbSelectedHandler
		// both stores the string and redraws the crest.
		Gerb = icon + ";" + form + ";" + color + ";0";
		GerbSelectedHandler(Gerb);
	}

	/// <summary>
	/// Opens the crest editor seeded with the current Gerb and with saveGerb false; this control
	/// takes in new crests through its GerbSelected subscription.
	/// </summary>
	public void EditCrest()
	{
		var data = new PanelData();
		data.Set("caption", Language.Alliance_PlayerIn_Dialog.ChangeEmblem);
		data.Set("gerb", Gerb);
		data.Set("saveGerb", false);
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCrestEditDialog>(), data);
	}

	/// <summary>
	/// Passes SetLanguage as the action delegate, so a choice made in the dialog updates the
	/// display name, icon and code together.
	/// </summary>
	public void SelectLanguage()
	{
		var data = new PanelData();
		data.Set("caption", Language.Alliance_PlayerNotIn_Dialog.ChooseClanLanguage);
		data.Set("languageList", Parameters.KnownLanguages);
		data.Set("currentLanguage", _allianceLanguage);
		data.Set("action", (System.Action<string>) SetLanguage);
		SoundManager.Instance.PlaySoundByName("click_base");

		PanelManager.Instance.OpenPanel(typeof(AllianceLanguageSelectDialog), data);
	}

	/// <summary>
	/// Removes exactly the three handlers that CreateControls adds, before base cleanup, so later
	/// server replies or crest selections no longer reach this control.
	/// </summary>
	public override void Clean()
	{
		CoreBase.Game.AllianceManager.GerbSelected -= GerbSelectedHandler;
		CoreBase.Server.Alliance.NameChecked -= NameChecked;
		CoreBase.Server.Alliance.TagChecked -= TagChecked;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Defaults the alliance language to the client's current language before the user makes
		// any choice.
		SetLanguage(LanguageInitializer.currentLang);
		// Input fields start empty each time the controls are built.
		AllyName = string.Empty;
		AllyTag = string.Empty;
		AllyDesc = string.Empty;
		AllyCrest = string.Empty;
		Caption = Language.Alliance_PlayerNotIn_Dialog.YouCanCreateYourOwnClan;
		AllyNameCaption = Language.Alliance_PlayerNotIn_Dialog.ClanNameMax20;
		// Tag and language captions go through virtual methods so derived controls can swap the
		// text.
		SetAllianceTagCaption();
		AllyDescriptionCaption = Language.Alliance_PlayerNotIn_Dialog.ClanDescriptionMax50;
		SetAllianceLanguageCaption();
		CrestCaption = Language.Alliance_PlayerNotIn_Dialog.CreatingClanEmblem;
		RandomCrestDesc = Language.Alliance_PlayerNotIn_Dialog.GeneratesRandomEmblem;
		EditCrestDesc = Language.Alliance_PlayerNotIn_Dialog.EditEmblem;
		RandomCrestButtonText = Language.Common.Random;
		EditCrestButtonText = Language.Common.Edit;
		// The first random crest is generated after a 1f wait through Helper.Wait, not
		// synchronously.
		Helper.Wait(1f, RandomCrest);

		// These subscriptions are paired with the removals in Clean.
		CoreBase.Server.Alliance.NameChecked += NameChecked;
		CoreBase.Server.Alliance.TagChecked += TagChecked;
		CoreBase.Game.AllianceManager.GerbSelected += GerbSelectedHandler;
	}

	protected virtual void SetAllianceTagCaption()
	{
		AllyTagCaption = Language.Alliance_PlayerNotIn_Dialog.Tag3To5Symbols;
	}

	protected virtual void SetAllianceLanguageCaption()
	{
		LanguageCaption = Language.Alliance_PlayerNotIn_Dialog.ChooseClanLanguage;
	}

	private void SetLanguage(string language)
	{
		AllyLang = LanguageInitializer.getLanguageName(language);
		LanguageIcon = LanguageInitializer.getLanguageIcons(language);
		_allianceLanguage = language;
	}

	/// <summary>
	/// Single entry point for crest changes, used by RandomCrest and by the GerbSelected event: it
	/// stores the string, then calls the base InitCrest with it.
	/// </summary>
	private void GerbSelectedHandler(string gerb)
	{
		Gerb = gerb;
		InitCrest(Gerb);
	}

	/// <summary>
	/// First step of the creation chain. A positive name check sends a tag check for the current
	/// AllyTag, and a negative one shows the alert with the warning at index 33.
	/// </summary>
	private void NameChecked(bool result)
	{
		if (result)
			CoreBase.Server.Alliance.CheckTag(AllyTag);
		else
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[33], PanelManager.Back, Language.Common.Close);
	}

	/// <summary>
	/// Second step: CreateAlliance is sent only after the tag check succeeds. Name and tag are
	/// trimmed and passed through stripMultipleSpaces, the description is sent unchanged, and the
	/// language code is sent rather than its display name. A failure shows the same alert as a
	/// failed name check.
	/// </summary>
	private void TagChecked(bool result)
	{
		if (result)
			CoreBase.Server.Alliance.CreateAlliance(Helper.stripMultipleSpaces(AllyName.Trim()), Helper.stripMultipleSpaces(AllyTag.Trim()), Gerb, AllyDesc, _allianceLanguage);
		else
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[33], PanelManager.Back, Language.Common.Close);
	}
}
