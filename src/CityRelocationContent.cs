/*
 * Recomputes the relocation conditions for the city in the panel's data when the panel is built,
 * then again on every frame, and binds each condition as a flag for the view. At click time the
 * city manager must allow the move once more. Only then is this panel closed and the Action stored
 * under UseActionKey called with the data's world point. Subclasses add layout only, through the
 * two empty hooks.
 */
using System;
using EZData;

/// <summary>
/// Why the town cannot move yet: each condition of a relocation (no marches, garrisons,
/// reinforcements of other jarls or onslaughts) and whether it is met. Once all are met, Move
/// hands the point on (Data UseActionKey, an Action of Point). Subclasses set the border and spacing.
/// </summary>
public class CityRelocationContent : DynamicControl
{
	/// <summary>
	/// Key of the Action&lt;Point&gt; that the opener puts in the panel data. When the lookup
	/// yields null, Move only plays the sound and closes the panel.
	/// </summary>
	public const string UseActionKey = "useAction";

	/// <summary>
	/// Each field backs a Property that the view binds to. It is exposed twice: as the Property
	/// itself and as a plain get/set over its value.
	/// </summary>
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateNoMarchesProperty = new Property<bool>();
	private readonly Property<bool> _privateNoGarrisonsProperty = new Property<bool>();
	private readonly Property<bool> _privateNoReinforcementsProperty = new Property<bool>();
	private readonly Property<bool> _privateMoveEnabledProperty = new Property<bool>();

	public CityRelocationContent()
		: base("World/CityRelocationContent")
	{
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> NoMarchesProperty { get { return _privateNoMarchesProperty; } }
	public bool NoMarches { get { return NoMarchesProperty.GetValue(); } set { NoMarchesProperty.SetValue(value); } }

	public Property<bool> NoGarrisonsProperty { get { return _privateNoGarrisonsProperty; } }
	public bool NoGarrisons { get { return NoGarrisonsProperty.GetValue(); } set { NoGarrisonsProperty.SetValue(value); } }

	public Property<bool> NoReinforcementsProperty { get { return _privateNoReinforcementsProperty; } }
	public bool NoReinforcements { get { return NoReinforcementsProperty.GetValue(); } set { NoReinforcementsProperty.SetValue(value); } }

	public Property<bool> MoveEnabledProperty { get { return _privateMoveEnabledProperty; } }
	public bool MoveEnabled { get { return MoveEnabledProperty.GetValue(); } set { MoveEnabledProperty.SetValue(value); } }

	/// <summary>
	/// Captions for the condition rows. They are read from the language tables each time they are
	/// bound, not stored.
	/// </summary>
	public string NoMarchesText { get { return Language.Message.CityRelocateConditionNoMarches; } }
	public string NoGarrisonsText { get { return Language.Message.CityRelocateConditionNoGarrisons; } }
	public string NoReinforcementsText { get { return Language.Message.CityRelocateConditionNoReinforcesOtherJarls; } }
	public string NoOnslaughtsText { get { return Language.Message.CityRelocateConditionNoOnslaughts; } }

	protected override void CreateControls()
	{
		// The hooks run after the base has built its controls. The conditions are computed here
		// once, so the first frame already shows them.
		base.CreateControls();
		AddTopBorder();
		AddVerticalSpacing();
		Text = Language.Message.CityRelocateText;
		UpdateConditions();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Refreshed every frame, with no event subscription, so the ticks follow marches and
		// garrisons as they leave. Frames before CreateControls has run are skipped.
		if (IsCreated)
		{
			UpdateConditions();
		}
	}

	private void UpdateConditions()
	{
		// Each flag is true when its count is zero; for example, two garrisons make NoGarrisons
		// false. Reinforcements are counted as the city's DefenceMarch entries. GetCity is
		// dereferenced, so the panel's CityId must be a city of this user. MoveEnabled is asked of
		// the city manager on its own rather than combined from the three flags.
		var cityId = Data.CityId;
		NoMarches = DataHelper.CountMarchBlockedCityRelocation(cityId) == 0;
		NoGarrisons = DataHelper.CountGarissons(cityId) == 0;
		NoReinforcements = CoreBase.Game.User.GetCity(cityId).DefenceMarch.Count == 0;
		MoveEnabled = CoreBase.Game.CityManager.CheckCityMove(cityId);
	}

	/// <summary>
	/// Empty here. Subclasses override this and AddVerticalSpacing to add their layout during
	/// CreateControls.
	/// </summary>
	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddVerticalSpacing()
	{
	}

	public void MoveClick()
	{
		// Checked again at click time, because MoveEnabled is only as fresh as the last frame.
		if (!CoreBase.Game.CityManager.CheckCityMove(Data.CityId))
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		// The callback and the point are read from the data before Back. The callback therefore
		// runs after this panel is dismissed, yet with values taken from it.
		var action = Data.Get<Action<Point>>(UseActionKey);
		var point = Data.WorldLocationPoint;
		PanelManager.Back();
		if (action != null)
		{
			action(point);
		}
	}

	public void CancelClick()
	{
		// Closes the panel without calling the callback.
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}
}
