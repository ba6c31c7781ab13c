/*
 * Moves the kingdoms map to the kingdom whose number the player enters, and shows a warning when
 * the number is not a known kingdom.
 */
using EZData;

/// <summary>
/// The kingdom search: the player enters a kingdom's number and the kingdoms map moves to it.
/// </summary>
public class KingdomFindControl : DynamicControl
{
	private readonly Property<string> _privateKingdomNumberProperty = new Property<string>();

	public KingdomFindControl()
		: base("Kingdoms/KingdomFindControl")
	{
	}

	public Property<string> KingdomNumberProperty { get { return _privateKingdomNumberProperty; } }
	public string KingdomNumber
	{
		get { return KingdomNumberProperty.GetValue(); }
		set { KingdomNumberProperty.SetValue(value); }
	}

	public string HintText
	{
		get { return Language.Kingdom_Dialog.EnterNumberOfKingdomFrom1UpTo175; }
	}

	public void FindClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		int kingdomId;
		// " 12 " is trimmed and parsed to 12, and is accepted only if KingdomsById has 12; text
		// that is not a number, or a number that is not a kingdom, gets the warning.
		if (!int.TryParse((KingdomNumber ?? string.Empty).Trim(), out kingdomId) || !CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId))
		{
			PanelManager.OpenWarningDialog(Language.Kingdom_Dialog.YouEnteredWrongKingdomNumber);
			return;
		}
		// All panels are closed before the map moves, so the kingdom is not hidden behind them.
		PanelManager.CloseAll();
		KingdomsView.Instance.LookAtKingdom(kingdomId);
	}
}
