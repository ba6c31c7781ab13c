/*
 * Shows one report mail in a dialog. The caption is chosen from the mail type and outcome,
 * PanelManager builds the body blocks into a scroll, and a navigation block moves to neighbouring
 * mails or deletes this one. CreateControls builds the controls and subscribes to MailOpen; when a
 * fully loaded copy of the shown mail arrives, it replaces the current mail and UpdateMail
 * redraws. When no next mail is loaded, Next asks the server for one more mail and raises the next
 * event only after MailAdd delivers it. A start index kept in Data under "currentStartIndex"
 * counts how many extra mails were fetched, and Clean drops the hint and both server
 * subscriptions.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailDialog : MailDialog
{
	private Scroll _scroll;
	private MailLoadMore _moreBlock;
	private ReportMailNavigationBlock _nav;

	private ReportMailDetailsInformation _detailsInformation;

	private HintControl _hint;

	private int _currentStartIndex;
	/// <summary>
	/// True only when a loaded next mail exists; when false, a Next click fetches a mail from the
	/// server instead of moving locally.
	/// </summary>
	private bool _nexIsEnabled;

	/// <summary>
	/// Set while a one-mail request is pending, so repeated Next clicks neither stack requests nor
	/// add the MailAdd handler twice.
	/// </summary>
	private bool _nextRequested;

	public ReportMailDialog(string prefab = "EmptyControlWithBackgroundAndSpace") : base(prefab)
	{
	}
	
	protected Data.ReportMailData Mail
	{
		get { return MailData as Data.ReportMailData; }
		set { MailData = value; }
	}
	
	/// <summary>
	/// The total that the start index is compared against is the user's battle count, the same
	/// source ReportMailList uses.
	/// </summary>
	private int MailCount {
		get {
			return CoreBase.Game.User.BattleCount;
		}
	}


	public override void UpdateMail()
	{
		// The rebuild runs between LockUpdate(true) and LockUpdate(false), and the unlock also
		// runs when the mail is not full.
		LockUpdate(true);
		
		// Only a fully loaded mail is drawn; a partial one is logged and left as is, and
		// MailOpenHandler calls back here once the full mail arrives.
		if(!Mail.IsFull)
			CoreBase.LogError("Invalid email state");
		else
		{
			
			UpdateCaption();
			// Hides the waiting block added in CreateControls and shows navigation once content is
			// present.
			this._moreBlock.Visible = false;
			this._nav.Visible = true;
			
			AddBlocks();
		}

		LockUpdate(false);
	}

	public override void UpdateNavigation(Data.MailData prev, Data.MailData next)
	{
		_nav.IsPrevEnabled = !(prev == null);
		// Next is enabled only when a loaded next mail exists and the battle count is nonzero; the
		// same value decides whether a click moves locally or fetches.
		_nav.IsNextEnabled = _nexIsEnabled = (next != null) && MailCount > 0;
		// With no next mail the saved index is reread and Next stays enabled while mails remain:
		// 30 battles with index 5 enables it, index 30 disables it, and _nexIsEnabled stays false
		// so a click fetches.
		if (next == null)
		{
			_currentStartIndex = Data.Get<int>("currentStartIndex");
			_nav.IsNextEnabled = MailCount > _currentStartIndex;
		}
	}

	public override void Clean()
	{
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}

		base.Clean();
		// Both server handlers are removed and the pending flag cleared, so late server events do
		// not reach a cleaned dialog.
		CoreBase.Server.Mail.MailAdd -= MailAddHandler;
		_nextRequested = false;
		CoreBase.Server.Mail.MailOpen -= MailOpenHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		AddUpSpacing();
		
		this._scroll = this.AddChild<Scroll>();
		
		AddAfterScrollSpacing();
			
		// The hint is attached to the scroll's instance and stored in Data under "hint".
		_hint = new HintControl(_scroll.Instance, 19);
		Data.Set("hint", _hint);

		this._nav = this.AddChild<ReportMailNavigationBlock>();
		this._nav.PrevClicked += this.PrevClickedHandler;
		this._nav.NextClicked += this.NextClickedHandler;
		this._nav.RemoveClicked += this.RemoveClickedHandler;

		// Continues from the index already stored in Data, so counting resumes from earlier
		// fetches.
		this._currentStartIndex = Data.Get<int>("currentStartIndex");

		this._moreBlock = this._scroll.AddChild<MailLoadMore>();
		// Shows a waiting state until UpdateMail hides this block and adds the report.
		this._moreBlock.IsWaiting = true;

		CoreBase.Server.Mail.MailOpen += MailOpenHandler;
	}
	
	protected virtual void AddUpSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
	}
	
	protected virtual void AddAfterScrollSpacing()
	{
		AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
	}
	
	private void AddBlocks()
	{
		// The scroll returns to the top before new blocks are added; if PanelManager returns null,
		// no details toggle is wired.
		this._scroll.ResetPosition(Vector2.zero);
		PanelManager.MailReportResult info = PanelManager.ShowMailReport(_scroll, Mail);
		if (info == null)
			return;
		
		_scroll.Update();
		
		// Subscribing on each rebuild links the new details switcher to the _detailsInformation
		// stored next.
		info.DetailsSwitcher.StateChanged += this.DetailsChangedHandler;
		_detailsInformation = info.Details;
	}

	protected virtual void UpdateCaption()
	{
		switch (Mail.Type)
		{
			case MailType.Battle:
				bool result = Mail.Battle.ResultType == BattleResultType.Win;
				switch (Mail.Battle.Type)
				{
					case BattleMailType.Attacker:
						PanelCaption = result ? Language.Mail_Dialog.SuccessfulAttack : Language.Mail_Dialog.UnsuccessfulAttack;
						break;

					case BattleMailType.Defender:
					case BattleMailType.ContestedLairDefender:
						PanelCaption = result ? Language.Mail_Dialog.SuccessfulDefense : Language.Mail_Dialog.UnsuccessfulDefense;
						break;

					case BattleMailType.Spy:
						PanelCaption = result ? Language.Mail_Dialog.SuccessfulEspionage : Language.Mail_Dialog.UnsuccessfulEspionage;
						break;

					case BattleMailType.SpyDefender:
						PanelCaption = result ? Language.Mail_Dialog.YouExposedEspionage : Language.Mail_Dialog.EnemySuccessfullyConductedEspionage;
						break;

					case BattleMailType.ResourceCollection:
						PanelCaption = Language.Mail_Dialog.SuccessfulCollectionOfResources;
						break;
					case BattleMailType.Assault:
						PanelCaption = result? Language.Mail_Dialog.SuccessfulOnslaught : Language.Mail_Dialog.UnsuccessfulOnslaught;
						break;
				}
				break;
			case MailType.ReinforceAction:
				PanelCaption = Mail.Reinforce.Direction == ReinforceDirection.ToRelocation ? Language.Mail_Dialog.ArrivedReinforcements : Language.Mail_Dialog.YouHaveBeenLeftByReinforcements;
				break;
			case MailType.ResourceCollection:
				if(DataHelper.IsGoldLocation(Mail.User.Location.Type) && 
					Mail.Loot.Gold == 0 &&
					Mail.Loot.MarchCompleted) 
				{
					PanelCaption = Language.Mail_Dialog.UnsuccessfulGoldHarvest;
				}
				else
				{
					PanelCaption = Language.Mail_Dialog.SuccessfulCollectionOfResources;
				}
				break;
			case MailType.ResourceSupport:
				PanelCaption = Language.Mail_Dialog.ResourcesReceived;
				break;
			case MailType.Monster:

				// Percent of max health dealt, rounded up and capped at 100; a result such as 25.3
				// becomes 26, and only zero reads as failure. Otherwise the caption depends on
				// whether damage reached the monster's remaining health.
				double damagePer = System.Math.Ceiling(( Mail.Monster.Damage / Mail.Monster.DictionaryInfo.MaxHealth) * 100) ;
				if (damagePer > 100) {
					damagePer = 100;
				}
				if (damagePer == 0) {
					PanelCaption = Language.ReportsMoreDetailed_Dialogs.Fail;
				} else {
					PanelCaption = (Mail.Monster.MonsterHealth - Mail.Monster.Damage <= 0) ? 
						Language.InvadersReport_Dialog.InvadersDestroyed : Language.ReportsMoreDetailed_Dialogs.Success;
				}
				break;
			case MailType.Action:
			case MailType.Battle_Action:
			case MailType.Reinforce_Action:
				PanelCaption = Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted;
				break;
			case MailType.Thief_Action:
				PanelCaption = Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted;
				break;
			case MailType.Monster_Action:
				PanelCaption = Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted;
				break;
		}
	}
	
	private void DetailsChangedHandler(bool visible)
	{
		// Locks only when no lock is already held, so a toggle during UpdateMail does not release
		// the outer lock early.
		bool isLocked = this.IsUpdateLocked;

		if(!isLocked)
			LockUpdate(true);
		
		_detailsInformation.Toggle();

		// The scroll returns to the top when details switch to the non-forward state.
		if(!_detailsInformation.Forward)
			_scroll.ResetPosition(Vector2.zero);

		if(!isLocked)
			LockUpdate(false);
	}

	private void PrevClickedHandler()
	{
		FirePrevClicked();
	}

	private void NextClickedHandler()
	{
		// No loaded next mail: one more mail is requested, and the next event is raised only after
		// MailAdd delivers it.
		if(!_nexIsEnabled)
		{
			if (_nextRequested)
				return;
			_nextRequested = true;
			CoreBase.Server.Mail.MailAdd += MailAddHandler;
			// Example: 30 battles and index 5 pass 24 and 1; the index then becomes 6 and is saved
			// to Data for later dialogs.
			CoreBase.Server.Mail.RequestDialogs(MailGroup.Inbox, MailCount - _currentStartIndex - 1, 1);
			_currentStartIndex++;
			Data.Set("currentStartIndex", _currentStartIndex);
		}
		else 
		{
			FireNextClicked();
		}
	}

	private void RemoveClickedHandler()
	{
		FireRemoveClicked();
	}

	private void MailOpenHandler(Data.MailReportEventData data)
	{
		// Every mail in the event is checked; the one whose key matches replaces the current mail,
		// is marked full and is redrawn.
		for(var i = 0; i < data.List.Count; i++)
		{
			var mail = data.List[i];

			if(mail.Key != this.Mail.Key)
				continue;
			
			this.Mail = (Data.ReportMailData)mail;
			this.Mail.IsFull = true;
			
			UpdateMail();
		}
	}

	private void MailAddHandler(Data.MailReportEventData data)
	{
		// Unsubscribes first, so only the first MailAdd after a request advances; clearing the
		// flag allows the next fetch.
		CoreBase.Server.Mail.MailAdd -= MailAddHandler;
		_nextRequested = false;
		FireNextClicked();
	}
}
