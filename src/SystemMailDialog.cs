/*
 * Shows one system mail as a scrollable stack of blocks chosen by the mail's subtype, and forwards
 * its previous, next and delete buttons to its owner. UpdateMail marks the mail read on the server
 * and rebuilds the scroll, while UpdateNavigation, called with the owner's neighbours, decides
 * which buttons are live. When no loaded mail follows, Next asks the server for one more system
 * mail instead. It then tracks how far it has paged in _currentStartIndex, mirrored in Data, and
 * fires the next event only once that mail arrives. Virtual hooks let subclasses change borders,
 * separators and some blocks.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class SystemMailDialog : MailDialog
{
	private Scroll _scroll;

	/// <summary>
	/// Bottom bar whose prev, next and delete buttons feed the private handlers below.
	/// </summary>
	private ReportMailNavigationBlock _nav;

	/// <summary>
	/// Number of extra mails requested through Next. It is written to and read back from Data under
	/// currentStartIndex, and compared with MailCount to stop paging.
	/// </summary>
	private int _currentStartIndex;

	/// <summary>
	/// True only when the owner has a loaded next mail. False makes Next request a mail from the
	/// server instead of firing the next event.
	/// </summary>
	private bool _nexIsEnabled;

	/// <summary>
	/// Null when MailData is not a ReportMailData.
	/// </summary>
	private Data.ReportMailData Mail
	{
		get
		{
			return this.MailData as Data.ReportMailData;
		}
	}

	/// <summary>
	/// Hides the base MailCount and reads the user's total system-mail count directly.
	/// </summary>
	private new int MailCount
	{
		get
		{
			return CoreBase.Game.User.SystemCount;
		}
	}

	protected Scroll Scroll
	{
		get
		{
			return this._scroll;
		}
	}

	public SystemMailDialog() : base("EmptyControlWithBackground")
	{
	}

	public override void UpdateMail()
	{
		base.PanelCaption = string.Format("{0} (key: {1})", DataHelper.GetUserName(this.MailData.User), this.Mail.Key);
		// Only unread mails trigger a server MarkRead, so reopening a read mail sends nothing.
		if (this.Mail.Unread)
		{
			CoreBase.Server.Mail.MarkRead(MailGroup.System, this.Mail.Key, null, null);
		}
		this.AddBlocks();
	}

	public override void UpdateNavigation(Data.MailData prev, Data.MailData next)
	{
		// Example: with a loaded next mail and MailCount 5, Next is enabled and _nexIsEnabled
		// becomes true. With no next mail, _currentStartIndex is reloaded from Data and Next stays
		// enabled while MailCount exceeds it (5 > 3, say). Pressing it then takes the server path
		// in NextClickedHandler.
		this._nav.IsPrevEnabled = (prev != null);
		this._nav.IsNextEnabled = (this._nexIsEnabled = (next != null && this.MailCount > 0));
		if (next == null)
		{
			this._currentStartIndex = this.Data.Get<int>("currentStartIndex");
			this._nav.IsNextEnabled = (this.MailCount > this._currentStartIndex);
		}
	}

	public override void Clean()
	{
		// Drops any MailAdd subscription that NextClickedHandler left waiting for a reply, so a
		// late mail cannot fire the next event from a cleaned dialog.
		CoreBase.Server.Mail.MailAdd -= new ParameterHandler<Data.MailReportEventData>(this.MailAddHandler);
		base.Clean();
	}

	protected virtual void AddTopBorder()
	{
		this.AddChild<SpacingControl>(new SpacingControl(0, 11), -1);
	}

	protected virtual void AddBottomBorder()
	{
		this.AddChild<SpacingControl>(new SpacingControl(0, 12), -1);
	}

	protected virtual void AddScrollTopBorder()
	{
		this._scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6), -1);
	}

	/// <summary>
	/// Empty here, so award lists get no separators unless a subclass adds them.
	/// </summary>
	protected virtual void AddAwardsListSeparator(DynamicControl layout)
	{
	}

	/// <summary>
	/// Null by default. Its result is passed to the InfoCaptionSystemMailControl built for
	/// WonderRepaired.
	/// </summary>
	protected virtual string GetDignityPrefabName()
	{
		return null;
	}

	/// <summary>
	/// The second argument goes straight to the scroll's AddChild overload. The default adds an
	/// InfoSystemMailControl resolved with a null argument.
	/// </summary>
	protected virtual DynamicControl AddInfoCaption(DynamicControl scroll, DynamicControl checkpointList)
	{
		return scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), checkpointList);
	}

	/// <summary>
	/// The four wonder hooks all add the same WonderInfoSystemMailControl here, and a subclass can
	/// override each subtype separately.
	/// </summary>
	protected virtual void InitBlockWonderState()
	{
		this._scroll.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>(), -1);
	}

	protected virtual void InitBlockWonderLost()
	{
		this._scroll.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>(), -1);
	}

	protected virtual void InitBlockWonderCapture()
	{
		this._scroll.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>(), -1);
	}

	protected virtual void InitBlockWonderBonus()
	{
		this._scroll.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>(), -1);
	}

	/// <summary>
	/// Subtypes in the first group index Language.Types_Of_System_Messages.Title by their numeric
	/// enum value, so that table needs an entry at each of those values. The others get
	/// dialog-specific titles, while SPCompleted, Unknown and any unlisted value get an empty
	/// string.
	/// </summary>
	protected virtual string GetCaptionBuSubType(SystemMailType subType)
	{
		switch (subType)
		{
		case SystemMailType.AllianceIsAwaitingScouting:
		case SystemMailType.CaptureCompleted:
		case SystemMailType.AdminMessage:
		case SystemMailType.AllianceJoinInvite:
		case SystemMailType.KickFromAlliance:
		case SystemMailType.InviteAccepted:
		case SystemMailType.ItemSellIsFinish:
		case SystemMailType.AllianceExpelled:
		case SystemMailType.Filler1:
		case SystemMailType.BankCollectionEnd:
		case SystemMailType.CompetitionEnd:
		case SystemMailType.PowerBattleEnd1:
		case SystemMailType.WonderLost:
		case SystemMailType.WonderCapture:
		case SystemMailType.WonderTribute:
		case SystemMailType.WonderBonus:
		case SystemMailType.WonderRepaired:
		case SystemMailType.WonderNoChanges:
		case SystemMailType.PlayerMessage:
		case SystemMailType.PowerBattleEnd2:
		case SystemMailType.TeamBattle1VS1End2:
		case SystemMailType.CompetitionPointBonus:
		case SystemMailType.TeamBattle1VS1End1:
		case SystemMailType.CompetitionAlerts:
		case SystemMailType.StructuresKingdomBattleDestroying:
		case SystemMailType.PowerBattleEnd3:
			return (string)Language.Types_Of_System_Messages.Title[(int)subType];
		case SystemMailType.RequestDenied:
			return Language.MailMoreDetailed_Dialogs.WinName_RequestDenied;
		case SystemMailType.IRightNowLeft:
			return Language.MailMoreDetailed_Dialogs.WinName_YouLeftClan;
		case SystemMailType.SPCompleted:
			return string.Empty;
		case SystemMailType.PlayerJoined:
			return Language.MailMoreDetailed_Dialogs.WinName_PlayerJoinedClan;
		case SystemMailType.PlayerLeft:
			return Language.MailMoreDetailed_Dialogs.WinName_PlayerLeftClan;
		case SystemMailType.InvitationBeenDenied:
			return Language.MailMoreDetailed_Dialogs.WinName_InvitationBeenDenied;
		case SystemMailType.NewPostOnClanWall:
			return Language.MailMoreDetailed_Dialogs.WinName_NewPostOnClanWall;
		case SystemMailType.Unknown:
			return string.Empty;
		}
		return string.Empty;
	}

	protected virtual string GetRewardCaptionText()
	{
		return Language.MailMoreDetailed_Dialogs.Reward;
	}

	protected override void CreateControls()
	{
		// Children are added in this order: top border, scroll, bottom border, then the navigation
		// bar.
		base.CreateControls();
		this.AddTopBorder();
		this._scroll = this.AddChild<Scroll>();
		this.AddBottomBorder();
		this._nav = new ReportMailNavigationBlock();
		this._nav.DeleteString = Language.Common.DeleteLetter;
		this.AddChild<ReportMailNavigationBlock>(this._nav, -1);
		this._nav.PrevClicked += new EmptyHandler(this.PrevClickedHandler);
		this._nav.NextClicked += new EmptyHandler(this.NextClickedHandler);
		this._nav.RemoveClicked += new EmptyHandler(this.RemoveClickedHandler);
		// Restores the paging offset that NextClickedHandler writes to Data.
		this._currentStartIndex = this.Data.Get<int>("currentStartIndex");
	}

	private void AddBlocks()
	{
		// Updates stay locked while the scroll is rebuilt and are released after
		// DetailsChangedHandler runs.
		base.LockUpdate(true);
		// Clearing first keeps the blocks of the previously shown mail from piling up when
		// navigating between mails.
		this._scroll.CleanChilds();
		this.AddScrollTopBorder();
		// Every subtype gets the spacer and this block; only the blocks added by the switch
		// differ.
		this._scroll.AddChild<DayTimeSystemMailControl>(new DayTimeSystemMailControl(), -1);
		base.PanelCaption = this.GetCaptionBuSubType(this.Mail.System.SubType);
		switch (this.Mail.System.SubType)
		{
		case SystemMailType.InviteAccepted:
			this._scroll.AddChild<ItemRecieveSystemMailControl>(IoCSetup.Resolve<ItemRecieveSystemMailControl>(), -1);
			this._scroll.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>(), -1);
			break;
		case SystemMailType.RequestDenied:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			this._scroll.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>(), -1);
			break;
		case SystemMailType.KickFromAlliance:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), -1);
			this._scroll.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>(), -1);
			break;
		case SystemMailType.IRightNowLeft:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			this._scroll.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>(), -1);
			break;
		case SystemMailType.SPCompleted:
			break;
		case SystemMailType.CaptureCompleted:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), -1);
			this._scroll.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>(), -1);
			break;
		case SystemMailType.ItemSellIsFinish:
			this._scroll.AddChild<InfoDetalSystemMailControl>(IoCSetup.Resolve<InfoDetalSystemMailControl>(), -1);
			this._scroll.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false), -1);
			break;
		case SystemMailType.AllianceExpelled:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			this._scroll.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false), -1);
			break;
		case SystemMailType.AllianceIsAwaitingScouting:
			this._scroll.AddChild<InfoCaptionSystemMailControl>(IoCSetup.Resolve<InfoCaptionSystemMailControl>(null), -1);
			break;
		case SystemMailType.PlayerJoined:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			this._scroll.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false), -1);
			break;
		case SystemMailType.PlayerLeft:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			this._scroll.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false), -1);
			break;
		case SystemMailType.PlayerMessage:
			// A non-empty MessageText selects the InfoBlock2withComment variant, and null or empty
			// falls back to InfoBlock2; AdminMessage follows the same rule.
			if (!string.IsNullOrEmpty(this.Mail.System.MessageText))
			{
				this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2withComment"), -1);
			}
			else
			{
				this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			}
			this._scroll.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false), -1);
			break;
		case SystemMailType.InvitationBeenDenied:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			this._scroll.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false), -1);
			break;
		case SystemMailType.NewPostOnClanWall:
			// Message is parsed as JSON, and its aid field is stored in Data as alliance_id before
			// the blocks are added. Without MessageUser or Message, nothing is written.
			if (this.Mail.MessageUser != null && this.Mail.Message != null)
			{
				this.Data.Set("alliance_id", com.adjust.sdk.JSON.Parse(this.Mail.Message)["aid"].AsInt);
			}
			this._scroll.AddChild<InfoViewSystemMailControl>(IoCSetup.Resolve<InfoViewSystemMailControl>(), -1);
			this._scroll.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false), -1);
			break;
		case SystemMailType.Unknown:
			this._scroll.AddChild<InfoCaptionSystemMailControl>(IoCSetup.Resolve<InfoCaptionSystemMailControl>(null), -1);
			break;
		case SystemMailType.AdminMessage:
			if (!string.IsNullOrEmpty(this.Mail.System.MessageText))
			{
				this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2withComment"), -1);
			}
			else
			{
				this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			}
			this._scroll.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>(), -1);
			break;
		case SystemMailType.AllianceJoinInvite:
		{
			AcceptSystemMailControl acceptSystemMailControl = IoCSetup.Resolve<AcceptSystemMailControl>();
			acceptSystemMailControl.DeclineClickSound = "alliance_invitation_cancel";
			this._scroll.AddChild<AcceptSystemMailControl>(acceptSystemMailControl, -1);
			// Declining the invite goes through the same remove path as the delete button.
			acceptSystemMailControl.RemoveClicked += new EmptyHandler(this.RemoveClickedHandler);
			this._scroll.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>(), -1);
			break;
		}
		case SystemMailType.CompetitionEnd:
		{
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), -1);
			BonusListCaptionSystemMailControl bonusList = this._scroll.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl
			{
				Caption = this.GetRewardCaptionText()
			}, -1);
			// Presents is null-checked here, like the other competition subtypes.
			if (this.Mail.System.CompetitionMessage.Presents == null)
			{
				break;
			}
			// A separator goes before every award except the first, so three presents give item,
			// separator, item, separator, item.
			for (int i = 0; i < this.Mail.System.CompetitionMessage.Presents.List.Count; i++)
			{
				Data.PresentData presentData = this.Mail.System.CompetitionMessage.Presents[i];
				if (i != 0)
				{
					this.AddAwardsListSeparator(bonusList);
				}
				bonusList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
				{
					presentData,
					true
				}), -1);
			}
			break;
		}
		case SystemMailType.Filler1:
		{
			// The image block is added either way; the titled awards list and its info caption
			// appear only when Presents is non-null.
			this._scroll.AddChild<SystemCompetitionInfoControl>(new SystemCompetitionInfoControl(this.Mail.System.CompetitionMessage.ImageURL), -1);
			if (this.Mail.System.CompetitionMessage.Presents != null)
			{
				CompetitionAwardsListShortControl awardsList = this._scroll.AddChild<CompetitionAwardsListShortControl>(new CompetitionAwardsListShortControl
				{
					Title = this.GetRewardCaptionText()
				}, -1);
				// Hands the awards list to AddInfoCaption, which forwards it as the second
				// AddChild argument.
				this.AddInfoCaption(this._scroll, awardsList);
				for (int i = 0; i < this.Mail.System.CompetitionMessage.Presents.List.Count; i++)
				{
					Data.PresentData presentData = this.Mail.System.CompetitionMessage.Presents[i];
					if (i != 0)
					{
						this.AddAwardsListSeparator(awardsList);
					}
					awardsList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
					{
						presentData,
						true
					}), -1);
				}
			}
			break;
		}
		case SystemMailType.BankCollectionEnd:
		{
			this._scroll.AddChild<SystemCompetitionInfoControl>(new SystemCompetitionInfoControl(this.Mail.System.CompetitionMessage.ImageURL), -1);
			if (this.Mail.System.CompetitionMessage.Presents == null)
			{
				break;
			}
			CompetitionAwardsListShortControl awardsList = this._scroll.AddChild<CompetitionAwardsListShortControl>(new CompetitionAwardsListShortControl
			{
				Title = this.GetRewardCaptionText()
			}, -1);
			this.AddInfoCaption(this._scroll, awardsList);
			for (int i = 0; i < this.Mail.System.CompetitionMessage.Presents.List.Count; i++)
			{
				Data.PresentData presentData = this.Mail.System.CompetitionMessage.Presents[i];
				if (i != 0)
				{
					this.AddAwardsListSeparator(awardsList);
				}
				awardsList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
				{
					presentData,
					true
				}), -1);
			}
			break;
		}
		case SystemMailType.PowerBattleEnd1:
		{
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), -1);
			if (this.Mail.System.CompetitionMessage.Presents == null)
			{
				break;
			}
			BonusListCaptionSystemMailControl bonusList = this._scroll.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl
			{
				Caption = this.GetRewardCaptionText()
			}, -1);
			for (int i = 0; i < this.Mail.System.CompetitionMessage.Presents.List.Count; i++)
			{
				Data.PresentData presentData = this.Mail.System.CompetitionMessage.Presents[i];
				if (i != 0)
				{
					this.AddAwardsListSeparator(bonusList);
				}
				bonusList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
				{
					presentData,
					true
				}), -1);
			}
			break;
		}
		case SystemMailType.TeamBattle1VS1End1:
		{
			this._scroll.AddChild<SystemCompetitionInfoControl>(new SystemCompetitionInfoControl(this.Mail.System.CompetitionMessage.ImageURL), -1);
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), -1);
			if (this.Mail.System.CompetitionMessage.Presents == null)
			{
				break;
			}
			// Unlike the other award lists, this one gets no title.
			CompetitionAwardsListShortControl awardsList = this._scroll.AddChild<CompetitionAwardsListShortControl>(new CompetitionAwardsListShortControl(), -1);
			for (int i = 0; i < this.Mail.System.CompetitionMessage.Presents.List.Count; i++)
			{
				Data.PresentData presentData = this.Mail.System.CompetitionMessage.Presents[i];
				if (i != 0)
				{
					this.AddAwardsListSeparator(awardsList);
				}
				awardsList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
				{
					presentData,
					true
				}), -1);
			}
			break;
		}
		case SystemMailType.WonderLost:
			this.InitBlockWonderLost();
			break;
		case SystemMailType.WonderCapture:
			this.InitBlockWonderCapture();
			break;
		case SystemMailType.WonderNoChanges:
			this.InitBlockWonderState();
			break;
		case SystemMailType.WonderTribute:
			this._scroll.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>(), -1);
			// The Levy caption control returned by AddChild receives a single SilverBonus item.
			this._scroll.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl
			{
				Caption = Language.MailMoreDetailed_Dialogs.Levy
			}, -1).AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
			{
				this.Mail.System.SilverBonus,
				PresentType.ResourceRobbery,
				ResourceType.Silver,
				false,
				true
			}), -1);
			break;
		case SystemMailType.WonderRepaired:
			this._scroll.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>(), -1);
			this._scroll.AddChild<InfoCaptionSystemMailControl>(IoCSetup.Resolve<InfoCaptionSystemMailControl>(new object[]
			{
				this.GetDignityPrefabName()
			}), -1);
			break;
		case SystemMailType.WonderBonus:
		{
			this.InitBlockWonderBonus();
			BonusListCaptionSystemMailControl bonusList = this._scroll.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl
			{
				Caption = this.GetRewardCaptionText()
			}, -1);
			// The valor and silver items are split by the same separator hook used in the
			// competition loops.
			bonusList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
			{
				this.Mail.System.ValorBonus,
				PresentType.Valor,
				ResourceType.Unknown,
				true,
				true
			}), -1);
			this.AddAwardsListSeparator(bonusList);
			bonusList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
			{
				this.Mail.System.SilverBonus,
				PresentType.ResourceRobbery,
				ResourceType.Silver,
				true,
				true
			}), -1);
			break;
		}
		case SystemMailType.PowerBattleEnd2:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			break;
		case SystemMailType.CompetitionAlerts:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			break;
		case SystemMailType.TeamBattle1VS1End2:
		// Both subtypes share the image block and the InfoBlockKingdomBattle layout.
		case SystemMailType.PowerBattleEnd3:
			this._scroll.AddChild<SystemCompetitionInfoControl>(new SystemCompetitionInfoControl(this.Mail.System.CompetitionMessage.ImageURL), -1);
			this._scroll.AddChild<InfoBlockKingdomBattle>(new InfoBlockKingdomBattle(), -1);
			break;
		case SystemMailType.CompetitionPointBonus:
		{
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), -1);
			if (this.Mail.System.CompetitionMessage.Presents == null)
			{
				break;
			}
			BonusListCaptionSystemMailControl bonusList = this._scroll.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl
			{
				Caption = this.GetRewardCaptionText()
			}, -1);
			for (int i = 0; i < this.Mail.System.CompetitionMessage.Presents.List.Count; i++)
			{
				Data.PresentData presentData = this.Mail.System.CompetitionMessage.Presents[i];
				if (i != 0)
				{
					this.AddAwardsListSeparator(bonusList);
				}
				bonusList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(new object[]
				{
					presentData,
					true
				}), -1);
			}
			break;
		}
		case SystemMailType.StructuresKingdomBattleDestroying:
			this._scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"), -1);
			break;
		}
		// Hides every scroll child after the first ReportMailDetails child; if there is none, no
		// visibility changes.
		this.DetailsChangedHandler(false);
		base.LockUpdate(false);
	}

	private void DetailsChangedHandler(bool visible)
	{
		// Remembers whether the caller already holds the lock, so a call from inside AddBlocks
		// leaves the unlock to AddBlocks.
		bool isUpdateLocked = base.IsUpdateLocked;
		if (!isUpdateLocked)
		{
			base.LockUpdate(true);
		}
		bool flag = false;
		for (int i = 0; i < this._scroll.ChildCount; i++)
		{
			DynamicControl child = this._scroll.GetChild(i);
			// flag turns true at the first ReportMailDetails. That child keeps its own visibility,
			// and every later child takes the value of visible.
			if (!flag)
			{
				ReportMailDetails reportMailDetails = child as ReportMailDetails;
				if (reportMailDetails != null)
				{
					flag = true;
				}
			}
			else
			{
				child.Visible = visible;
			}
		}
		if (!isUpdateLocked)
		{
			base.LockUpdate(false);
		}
	}

	private void PrevClickedHandler()
	{
		base.FirePrevClicked();
	}

	private void NextClickedHandler()
	{
		// Example: with MailCount 20 and _currentStartIndex 3, RequestDialogs gets 16 and 1, and
		// the offset becomes 4 and is written to Data. The next event fires later, from
		// MailAddHandler.
		if (!this._nexIsEnabled)
		{
			CoreBase.Server.Mail.MailAdd += new ParameterHandler<Data.MailReportEventData>(this.MailAddHandler);
			CoreBase.Server.Mail.RequestDialogs(MailGroup.System, this.MailCount - this._currentStartIndex - 1, 1, null, null);
			this._currentStartIndex++;
			this.Data.Set("currentStartIndex", this._currentStartIndex);
			return;
		}
		base.FireNextClicked();
	}

	private void RemoveClickedHandler()
	{
		base.FireRemoveClicked();
	}

	private void MailAddHandler(Data.MailReportEventData data)
	{
		// One-shot handler: the subscription is removed before firing, so only the first arriving
		// mail after a request advances the view. SystemMailList also listens to MailAdd and sorts
		// that mail into its list.
		CoreBase.Server.Mail.MailAdd -= new ParameterHandler<Data.MailReportEventData>(this.MailAddHandler);
		base.FireNextClicked();
	}
}
