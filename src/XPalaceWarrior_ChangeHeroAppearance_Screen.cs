/// <summary>
/// Provides the hero-appearance screen labels, including the Male and Female captions, each re-read
/// from Language.listId by key whenever the property is accessed.
/// </summary>
public class XPalaceWarrior_ChangeHeroAppearance_Screen
{
	public XPalaceWarrior_ChangeHeroAppearance_Screen()
	{
	}

	public string Win_Name => (string)Language.listId["id2650"];

	public string WithHelpOfItemChangingAppearanceYouAtAnyTimeCanChangeLookOfYourHero => (string)Language.listId["id2651"];

	public string Male => (string)Language.listId["id2648"];

	public string PlayerHas => (string)Language.listId["id2649"];

	public string Female => (string)Language.listId["id2647"];
}
