/*
 * Builds the bonus text once, at creation, from the boosts of the current city's skin, one line
 * per boost, and binds it to the view. The text is not rebuilt afterwards.
 */
using System.Text;
using EZData;

/// <summary>The bonuses of the town look that is on, one line each. Subclasses set the spacing.</summary>
public class CurrentCitySkinBonusBlockControl : DynamicControl
{
	private readonly Property<string> _privateBonusesProperty = new Property<string>();

	public CurrentCitySkinBonusBlockControl()
		: base("EmptyControl")
	{
	}

	public Property<string> BonusesProperty { get { return _privateBonusesProperty; } }
	public string Bonuses { get { return BonusesProperty.GetValue(); } set { BonusesProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopSpacing();
		var text = new StringBuilder();
		var skin = CoreBase.Game.User.CurrentCity.BoostSkin;
		// If any link in this chain is missing, the text stays empty.
		if (skin != null && skin.Skin != null && skin.Skin.Boosts != null)
		{
			foreach (var boost in skin.Skin.Boosts)
			{
				// Each boost key is looked up in the boost names. A boost with value 10 reads
				// "Name: +10%".
				text.AppendLine(string.Format("{0}: +{1}%", (string)Language.Boosts.BoostsName[boost.Key], boost.Value));
			}
		}
		// TrimEnd drops the line break that AppendLine leaves after the last line.
		Bonuses = text.ToString().TrimEnd();
		AddBottomSpacing();
	}

	/// <summary>
	/// Empty hooks; subclasses add their spacing before and after the text.
	/// </summary>
	protected virtual void AddTopSpacing()
	{
	}

	protected virtual void AddBottomSpacing()
	{
	}
}
