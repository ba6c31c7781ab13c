/*
 * Lists mails of the System group, sized by the user's SystemCount, and wraps each one in a
 * SystemMailListItem. While its controls exist, it listens for server MailAdd events and sorts
 * arriving report mails into the list.
 */
using Braredex.Vikings.Server.API;

public class SystemMailList : MailList
{
	protected override MailGroup MailGroup
	{
		get
		{
			return MailGroup.System;
		}
	}

	protected override int MailCount
	{
		get
		{
			return CoreBase.Game.User.SystemCount;
		}
	}

	protected override MailListItem CreateItem(Data.MailData data)
	{
		// A mail that is not a ReportMailData becomes null here and is passed on as null.
		Data.ReportMailData reportData = data as Data.ReportMailData;
		return IoCSetup.Resolve<SystemMailListItem>(new object[]
		{
			reportData
		});
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.Mail.MailAdd += new ParameterHandler<Data.MailReportEventData>(this.MailAddHandler);
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Mail.MailAdd -= new ParameterHandler<Data.MailReportEventData>(this.MailAddHandler);
	}

	private void MailAddHandler(Data.MailReportEventData data)
	{
		base.SortAndAddItems<Data.ReportMailData>(data.List);
	}
}
