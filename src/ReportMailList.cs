/*
 * Lists inbox report mails, using the user's battle count as the total and turning each mail into
 * a report list item resolved through IoCSetup. While its controls exist it listens for MailAdd
 * and sorts newly added mails into the list; Clean stops listening.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailList : MailList
{
	public ReportMailList()
	{
	}

	protected override MailGroup MailGroup
	{
		get {return MailGroup.Inbox;}
	}

	protected override int MailCount
	{
		get {return CoreBase.Game.User.BattleCount;}
	}

	protected override MailListItem CreateItem(Data.MailData data)
	{
		Data.ReportMailData mail = data as Data.ReportMailData;

		return IoCSetup.Resolve<ReportMailListItem>(mail);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.Mail.MailAdd += MailAddHandler;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Mail.MailAdd -= MailAddHandler;
	}

	private void MailAddHandler(Data.MailReportEventData data)
	{
		this.SortAndAddItems(data.List);
	}
}
