/*
 * Keeps the user's per-group mail counters in step with server counter updates and raises
 * CounterChanged for each entry received. It also relays bookmark selections to listeners and
 * outgoing messages to the server. The opened dialog's group and key are stored here for other
 * code to read. DIALOG_PAGE and MESSAGE_PAGE are not read within this class.
 */
using Data;
using Braredex.Vikings;
using Braredex.Vikings.Server.API;

public class MailManager : BaseManager
{
	public const int DIALOG_PAGE = 20;

	public const int MESSAGE_PAGE = 10;

	public MailGroup OpenedDialogGroup { get; set; }

	public string OpenedDialogKey { get; set; }

	public event ParameterHandler<MailCounterData> CounterChanged;

	public event ParameterHandler<Point> BookmarkSelected;

	public MailManager()
	{
		CoreBase.Server.Mail.CounterChanged += CounterChangedHandler;
	}

	public void SelectBookmark(Point bookmarkPosition)
	{
		if (this.BookmarkSelected != null)
		{
			this.BookmarkSelected(bookmarkPosition);
		}
	}

	public void SendMessage(int userId, string title, string message)
	{
		CoreBase.Server.Mail.SendMessage(userId, title, message);
	}

	private void CounterChangedHandler(MailCounterEventData data)
	{
		UpdateCounters(data);
	}

	private void UpdateCounters(MailCounterEventData data)
	{
		for (int i = 0; i < data.List.Count; i++)
		{
			MailCounterData mailCounterData = data.List[i];
			MailCounterData value;
			// An existing counter object is updated in place, so code holding it sees the new
			// values. A group seen for the first time stores the received object itself.
			if (User.MailCounters.TryGetValue(mailCounterData.Group, out value))
			{
				value.Update(mailCounterData);
			}
			else
			{
				User.MailCounters[mailCounterData.Group] = mailCounterData;
			}
			if (this.CounterChanged != null)
			{
				// Listeners get the stored counter rather than the received one, so they see the
				// merged state. The event fires once per entry, so a group repeated in one batch
				// fires more than once.
				this.CounterChanged(User.MailCounters[mailCounterData.Group]);
			}
		}
	}
}
