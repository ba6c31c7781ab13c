/// <summary>
/// The market's help tab: the player's clan members, each with a button that sends resources
/// to them. A player without a clan is told resources only go between clan members.
/// </summary>
public class MarketContent : DynamicControl
{
	private Scroll _scroll;

	public MarketContent()
		: base("EmptyControl")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The content stretches both ways to fill its tab.
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(new TopBorderControl(true));
		_scroll = AddChild<Scroll>();
		var alliance = CoreBase.Game.User.Alliance;
		// There are three cases: without a clan the player sees a message, clan members not yet
		// loaded trigger a request, and loaded members are listed at once.
		if (alliance == null)
		{
			_scroll.AddChild(new NoBlock(Language.Market_Dialog.TransferOfResourcesIsOnlyBetweenOneClanParticipantsCurrentlyYouArentInClanButYouCanCreateYourOwnOrJoinExisting));
			return;
		}
		if (alliance.Members == null)
		{
			// The handler is subscribed before the request is sent, so a reply that comes at once
			// is still caught.
			CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
			CoreBase.Game.AllianceManager.GetAllianceInfo(alliance.Id);
			return;
		}
		Fill(alliance);
	}

	public override void Clean()
	{
		// The handler is removed here too, in case the reply never came.
		CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		_scroll = null;
		base.Clean();
	}

	private void AllianceInfoHandler(Data.AllianceData alliance)
	{
		var own = CoreBase.Game.User.Alliance;
		// Replies for other clans, or replies that arrive after Clean, are ignored.
		if (_scroll == null || own == null || alliance.Id != own.Id)
		{
			return;
		}
		// The handler unsubscribes after the first matching reply, so later replies do not rebuild
		// the list.
		CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		Fill(alliance);
	}

	private void Fill(Data.AllianceData alliance)
	{
		// Rows from an earlier fill are removed first.
		_scroll.CleanChilds();
		var count = 0;
		if (alliance.Members != null)
		{
			foreach (var member in alliance.Members.List)
			{
				// The player and members without user data are skipped, so a clan whose only
				// member is the player counts 0 and shows NoClanMemberFound.
				if (member.User == null || member.User.Id == CoreBase.Game.User.Id)
				{
					continue;
				}
				_scroll.AddChild(new AllianceMemberBlock(member));
				count++;
			}
		}
		if (count == 0)
		{
			_scroll.AddChild(new NoBlock(Language.Market_Dialog.NoClanMemberFound));
		}
		Update();
	}
}
