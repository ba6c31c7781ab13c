/*
 * Shows the summary row of one assault and keeps it current. UpdateData fills the target name,
 * joined marches, troop totals, started state and button visibility, first when the controls are
 * built and again on every AssaultUpdate for the same assault id. The remaining time is refreshed
 * every frame instead. Subclasses change the texts by overriding the Format methods. Start and
 * Cancel send their request with the player's current city, and Cancel also goes back.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The head of an assault's details: its target, how many joined and with how many troops, the
/// time left, and (for its leader) the start and cancel buttons. Subclasses format the lines.
/// </summary>
public class AssaultDetailsListTopItem : DynamicControl
{
	protected readonly AssaultData _assaultData;
	/// <summary>
	/// When false, the start and cancel buttons stay hidden even for the creator.
	/// </summary>
	private readonly bool _showButtons;

	private readonly Property<string> _privateTargetNameProperty = new Property<string>();
	private readonly Property<string> _privateAssaultMembersProperty = new Property<string>();
	private readonly Property<string> _privateMilitaryCountProperty = new Property<string>();
	private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
	private readonly Property<bool> _privateButtonsVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateIsAttackStartedProperty = new Property<bool>();

	/// <summary>
	/// The prefab default lets subclasses supply their own layout.
	/// </summary>
	public AssaultDetailsListTopItem(AssaultData assault, bool showButtons, string prefab = "Assault/AssaultDetailsListTopItem")
		: base(prefab)
	{
		_assaultData = assault;
		_showButtons = showButtons;
	}

	public Property<string> TargetNameProperty { get { return _privateTargetNameProperty; } }
	public string TargetName { get { return TargetNameProperty.GetValue(); } set { TargetNameProperty.SetValue(value); } }

	public Property<string> AssaultMembersProperty { get { return _privateAssaultMembersProperty; } }
	public string AssaultMembers { get { return AssaultMembersProperty.GetValue(); } set { AssaultMembersProperty.SetValue(value); } }

	public Property<string> MilitaryCountProperty { get { return _privateMilitaryCountProperty; } }
	public string MilitaryCount { get { return MilitaryCountProperty.GetValue(); } set { MilitaryCountProperty.SetValue(value); } }

	public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
	public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }

	public Property<bool> ButtonsVisibleProperty { get { return _privateButtonsVisibleProperty; } }
	public bool ButtonsVisible { get { return ButtonsVisibleProperty.GetValue(); } set { ButtonsVisibleProperty.SetValue(value); } }

	public Property<bool> IsAttackStartedProperty { get { return _privateIsAttackStartedProperty; } }
	public bool IsAttackStarted { get { return IsAttackStartedProperty.GetValue(); } set { IsAttackStartedProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateData();
		CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
		base.Clean();
	}

	protected virtual void UpdateData()
	{
		// With no assault nothing is filled, and the update handler never matches.
		if (_assaultData == null)
		{
			return;
		}
		TargetName = _assaultData.UserDestination != null ? DataHelper.GetUserName(_assaultData.UserDestination) : string.Empty;
		AssaultMembers = FormatAssaultMembers();
		MilitaryCount = FormatMilitaryCount();
		IsAttackStarted = _assaultData.Status == AssaultStatus.AssaultStarted || _assaultData.Status == AssaultStatus.Active;
		// Buttons appear only for the assault's creator, and only where the caller asked for them;
		// AssaultDetailsPanel passes true.
		ButtonsVisible = _showButtons && _assaultData.UserCreator != null && _assaultData.UserCreator.Id == CoreBase.Game.User.Id;
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		if (_assaultData != null)
		{
			// Refreshed every frame rather than in UpdateData, so the countdown follows
			// RemainingTime between server updates.
			TimeLeft = Helper.SecondsToString((float)_assaultData.RemainingTime, " ");
		}
	}

	protected virtual string FormatAssaultMembers()
	{
		// Example: 3 of 5 marches joined reads as the caption, a space, then "3/5".
		return Language.OnslaughtMoreDetailed_Dialog.ParticipantsOfOnslaught + " " + _assaultData.CurrentMarches + "/" + _assaultData.MaxMarches;
	}

	protected virtual string FormatMilitaryCount()
	{
		// The current and maximum units are joined by "/", each passed through FormatUnitsCount,
		// which subclasses may override.
		return Language.OnslaughtMoreDetailed_Dialog.TotalForces + " " + FormatUnitsCount(_assaultData.CurrentUnits) + "/" + FormatUnitsCount(_assaultData.MaxUnits);
	}

	protected virtual string FormatUnitsCount(int count)
	{
		return Helper.FormatNumberWithSeparator((double)count, ",", false);
	}

	public void StartClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		CoreBase.Server.Assault.StartAssault(_assaultData.Id, CoreBase.Game.User.CurrentCityId);
	}

	public void CancelClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		CoreBase.Server.Assault.CancelAssault(_assaultData.Id, CoreBase.Game.User.CurrentCityId);
		// Back closes this view right after the cancel is sent, without waiting for the server's
		// reply.
		PanelManager.Back();
	}

	private void AssaultUpdateHandler(AssaultData assault)
	{
		// Matches by id, then re-reads the stored _assaultData rather than the received instance.
		if (_assaultData != null && assault.Id == _assaultData.Id)
		{
			UpdateData();
		}
	}
}
