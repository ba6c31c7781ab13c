/*
 * Backs the hero set name form: CreateControls reads "edit" and "setId" from Data, prefills the
 * name and hooks the input's focus events. In create mode the first focus clears the generated
 * name, and leaving the field empty restores it. CreateBtnClick normalizes the name, then either
 * renames the existing set, only when the name differs, or asks the server to create one under
 * _setId, and closes the dialog.
 */
using System;
using EZData;
using UnityEngine;

public class CreateChangeHeroSetDialogContent : DynamicControl
{
	private UIInputEx _input;

	private bool _edit;
	private int _setId;

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly Property<string> _privateSetNameInputProperty = new Property<string>();

	private readonly Property<string> _privateMaxLabelProperty = new Property<string>();

	private readonly Property<string> _privateYesBtnCaptionProperty = new Property<string>();

	public CreateChangeHeroSetDialogContent() : base("Hero/HeroSets/CreateChangeHeroSetDialogContent")
	{
	}

	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	public Property<string> SetNameInputProperty
	{
		get { return _privateSetNameInputProperty; }
	}

	public string SetNameInput
	{
		get { return SetNameInputProperty.GetValue(); }
		set { SetNameInputProperty.SetValue(value); }
	}

	public Property<string> MaxLabelProperty
	{
		get { return _privateMaxLabelProperty; }
	}

	public string MaxLabel
	{
		get { return MaxLabelProperty.GetValue(); }
		set { MaxLabelProperty.SetValue(value); }
	}

	public Property<string> YesBtnCaptionProperty
	{
		get { return _privateYesBtnCaptionProperty; }
	}

	public string YesBtnCaption
	{
		get { return YesBtnCaptionProperty.GetValue(); }
		set { YesBtnCaptionProperty.SetValue(value); }
	}

	public void CancelBtnClick()
	{
		PanelManager.Back();
	}

	public void CreateBtnClick()
	{
		// Trims and collapses repeated spaces before validating, so a name of only spaces becomes
		// empty and shows the alert; the dialog stays open because the method returns before the
		// final Back.
		var setName = Helper.stripMultipleSpaces(SetNameInput.Trim());
		if (string.IsNullOrEmpty(setName))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.SetHero.PleaseEnterNameOfSetHero,
				() => PanelManager.Back(), Language.Common.Close);
			return;
		}

		// Measures the raw input, not the normalized name; over 20 characters it only logs a
		// warning and returns, leaving the dialog open.
		if (SetNameInput.Length > 20)
		{
			CoreBase.LogWarning("Cheater!");
			return;
		}

		if (_edit)
		{
			if (CoreBase.Game.User.CurrentCity.Hero.Sets[_setId].Name != setName)	// проверка, чтоб без лишних обращений на сервак
				CoreBase.Server.Hero.UpdateSetName(CoreBase.Game.User.CurrentCityId, _setId, setName);
		}
		else
			CoreBase.Server.Hero.CreateSet(CoreBase.Game.User.CurrentCityId, _setId, setName);

		PanelManager.Back();
	}

	private bool _inputSelectedOnce;

	protected override void CreateControls()
	{
		base.CreateControls();

		_edit = Data.Get<bool>("edit");
		_setId = Data.Get<int>("setId");

		// Edit mode counts as already selected, so focusing the field keeps the existing set name
		// instead of clearing it.
		_inputSelectedOnce = _edit;	// if _edit -> inputSelectedOnce init with TRUE

		SetNameInput = AutomaticHeroSetName();
		Title = Language.SetHero.NewSetHeroCaption_EnterTitle;
		MaxLabel = Language.SetHero.NewSetHeroCaption_MaxSymbols;
		YesBtnCaption = _edit
			? Language.Common.Apply
			: Language.SetHero.SaveSetBtn;

		// Takes this dialog's own UIInputEx.
		_input = Instance.GetComponentInChildren<UIInputEx>();
		_input.InputSelected += InputSelectedHandler;
		_input.InputDeselected += InputDeselectedHandler;
	}

	private String AutomaticHeroSetName()
	{
		// Edit mode returns the stored name of set _setId; create mode joins the set caption and
		// the id with a space, e.g. setId 3 gives the caption followed by " 3".
		return _edit
			? CoreBase.Game.User.CurrentCity.Hero.Sets[_setId].Name
			: string.Format("{0} {1}", Language.SetHero.SetHeroCaption, _setId);
	}

	private void InputSelectedHandler(object sender, EventArgs e)
	{
		if (!_inputSelectedOnce)
			SetNameInput = string.Empty;

		_inputSelectedOnce = true;
	}

	private void InputDeselectedHandler(object sender, EventArgs e)
	{
		// Whenever focus leaves an empty field the generated name is put back, so an emptied field
		// falls back to the default.
		if (string.IsNullOrEmpty(SetNameInput))
			SetNameInput = AutomaticHeroSetName();
	}
}
