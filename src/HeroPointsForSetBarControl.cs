/// <summary>
/// The points the hero saved towards opening the set slot the panel is for (Data "setId"), as a
/// bar up to the points the slot needs. Subclasses word the title and the line above.
/// </summary>
public class HeroPointsForSetBarControl : HeroSpellPowerBarControl
{
	public HeroPointsForSetBarControl()
		: base("Hero/HeroSets/HeroPointsForSetBarControl")
	{
	}

	/// <summary>The slot before the one being opened.</summary>
	protected int PrevLevelValue { get; private set; }

	public override void Clean()
	{
		CoreBase.Game.HeroManager.HeroSetPointsChanged -= UpdateData;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.HeroManager.HeroSetPointsChanged += UpdateData;
	}

	protected override void UpdateData()
	{
		var hero = CoreBase.Game.User.CurrentCity.Hero;
		var setId = Data.Get<int>("setId");
		PrevLevelValue = setId - 1;
		DictionaryInfo.HeroSet set;
		var required = CoreBase.Game.Dictionary.HeroSets.TryGetValue(setId, out set) ? set.RequeredPoints : 0f;
		var points = hero.SetsPoints;
		ScrollValue = required > 0 ? System.Math.Min(1f, points / required) : 1f;
		ProgressValue = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(points), Helper.FormatNumberWithSeparator(required));
		SetTitleText(points);
		SetTopText();
	}

	protected virtual void SetTitleText(float points)
	{
		Title = Helper.FormatNumberWithSeparator(points);
	}

	protected virtual void SetTopText()
	{
	}
}
