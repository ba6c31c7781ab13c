/*
 * Lists language tiles for picking an alliance language and hands the chosen one back through the
 * callback given to the constructor. CreateControls reads the language list and the current
 * language from the panel data, sets the bound texts and builds the tiles. Clicking a tile moves
 * the selection, and AcceptButtonClick reports it and navigates back. If no tile is clicked, the
 * data's current language is reported.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class AllianceLanguageSelectContent : DynamicControl
{
	private readonly Action<string> _selectLanguage;

	/// <summary>
	/// Starts equal to _currentLanguage and changes only in OnClick.
	/// </summary>
	private string _selectedLanguage;

	private List<AllianceLanguageSelectItem> _items;

	private string[] _listLanguages;

	private string _currentLanguage;

	private Scroll _scroll;

	/// <summary>
	/// These EZData properties and the collection are binding sources for the prefab; the plain
	/// properties below only get and set their values.
	/// </summary>
	private readonly EZData.Property<bool> _privateIsLanguageSelectProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateChangeLanguageDescriptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateApplyButtonLabelProperty = new EZData.Property<string>();

	private readonly EZData.Collection<AllianceLanguageSelectItem> _privateLanguageSelectItems = new EZData.Collection<AllianceLanguageSelectItem>(false);

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAcceptButtonTextProperty = new EZData.Property<string>();

	public AllianceLanguageSelectContent(Action<string> selectLanguage)
		: base("AlliancePanel/AllianceLanguageSelectPanel")
	{
		_selectLanguage = selectLanguage;
	}

	public EZData.Property<bool> IsLanguageSelectProperty
	{
		get
		{
			return _privateIsLanguageSelectProperty;
		}
	}

	public bool IsLanguageSelect
	{
		get
		{
			return IsLanguageSelectProperty.GetValue();
		}
		set
		{
			IsLanguageSelectProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ChangeLanguageDescriptionProperty
	{
		get
		{
			return _privateChangeLanguageDescriptionProperty;
		}
	}

	public string ChangeLanguageDescription
	{
		get
		{
			return ChangeLanguageDescriptionProperty.GetValue();
		}
		set
		{
			ChangeLanguageDescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ApplyButtonLabelProperty
	{
		get
		{
			return _privateApplyButtonLabelProperty;
		}
	}

	public string ApplyButtonLabel
	{
		get
		{
			return ApplyButtonLabelProperty.GetValue();
		}
		set
		{
			ApplyButtonLabelProperty.SetValue(value);
		}
	}

	public EZData.Collection<AllianceLanguageSelectItem> LanguageSelectItems
	{
		get
		{
			return _privateLanguageSelectItems;
		}
	}

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AcceptButtonTextProperty
	{
		get
		{
			return _privateAcceptButtonTextProperty;
		}
	}

	public string AcceptButtonText
	{
		get
		{
			return AcceptButtonTextProperty.GetValue();
		}
		set
		{
			AcceptButtonTextProperty.SetValue(value);
		}
	}

	public override UnityEngine.Transform ContentTransform
	{
		get
		{
			// Transform.Find returns null when the SelectBlock/content path is absent from the
			// prefab.
			return Instance.transform.Find("SelectBlock/content");
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		bool flag2 = (base.IsFlexibleWidth = (base.IsFlexibleHeight = true));
		IsLanguageSelect = false;
		_listLanguages = base.Data.Get<string[]>("languageList");
		// The selection and the reference language both come from the same currentLanguage data
		// entry.
		_selectedLanguage = (_currentLanguage = base.Data.Get<string>("currentLanguage"));
		Title = Language.Alliance_PlayerNotIn_Dialog.ParameterClanLanguageAllowsYouFindOutMainLanguageOfClan;
		ChangeLanguageDescription = Language.Settings_Dialog.SettingsToTakeEffectRestartApplication;
		ApplyButtonLabel = Language.Common.Restart;
		AcceptButtonText = Language.Common.Apply;
		AddTiles();
	}

	private void AddTiles()
	{
		_scroll = AddChild<Scroll>();
		_items = new List<AllianceLanguageSelectItem>();
		// The application's current language is always placed first, followed by every listed
		// language except it, so it is not duplicated even when the list contains it.
		SetupLanguageSelectItem(LanguageInitializer.currentLang);
		string[] listLanguages = _listLanguages;
		foreach (string text in listLanguages)
		{
			if (text != LanguageInitializer.currentLang)
			{
				SetupLanguageSelectItem(text);
			}
		}
		// Finds the index of the first active tile to scroll to; if no tile is active, num ends
		// equal to the tile count.
		int num = 0;
		foreach (AllianceLanguageSelectItem item in _items)
		{
			if (item.IsActive)
			{
				break;
			}
			num++;
		}
		_scroll.Update();
		_scroll.ScrollToItem(num);
	}

	private void SetupLanguageSelectItem(string lang)
	{
		// A tile starts active when it matches the data's current language, not the application's.
		AllianceLanguageSelectItem allianceLanguageSelectItem = new AllianceLanguageSelectItem(lang, lang == _currentLanguage);
		allianceLanguageSelectItem.OnClickEvent += OnClick;
		_items.Add(allianceLanguageSelectItem);
		_scroll.AddChild(allianceLanguageSelectItem);
	}

	private void OnClick(string language)
	{
		_selectedLanguage = language;
		// Resets every tile so that only tiles matching the selection stay active. This overrides
		// the toggle the tile made in ClickTile, so clicking an already active tile leaves it
		// active.
		_items.ForEach(delegate(AllianceLanguageSelectItem item)
		{
			item.IsActive = item.Language == _selectedLanguage;
		});
	}

	public void AcceptButtonClick()
	{
		// _selectLanguage is called without a null check, so the dialog must supply an action.
		_selectLanguage(_selectedLanguage);
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}
}
