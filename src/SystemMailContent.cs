/*
 * Hosts the system-mail list and a single reused SystemMailDialog, and turns the dialog's
 * previous, next and remove buttons into moves through the list. The list supplies the neighbours
 * of the current mail. The dialog's navigation state is refreshed from those neighbours every
 * frame. Removal falls back to the panel history when no neighbour is left.
 */
using Braredex.Vikings.Server.API;

public class SystemMailContent : MailContent
{
	public SystemMailContent(TabControl tab) : base(tab)
	{
	}

	protected override void CreateList()
	{
		this._list = this.AddChild<SystemMailList>(IoCSetup.Resolve<SystemMailList>(), -1);
		// Paired with the unsubscribe in Clean, which checks _list for null because CreateList may
		// not have run.
		this._list.MailControlVisibilityChanged += this.setFullBorderVisible;
	}

	public override void Clean()
	{
		if (this._list != null)
		{
			this._list.MailControlVisibilityChanged -= this.setFullBorderVisible;
		}
		base.Clean();
	}

	protected override void CreateDialog()
	{
		if (this._current == null)
		{
			return;
		}
		// The dialog is built once and reused for later mails, so its three handlers are attached
		// only once.
		if (this._dialog == null)
		{
			this._dialog = IoCSetup.Resolve<SystemMailDialog>();
			this.AddChild<MailDialog>(this._dialog, -1);
			this._dialog.PrevClicked += new EmptyHandler(this.PrevClickedHandler);
			this._dialog.NextClicked += new EmptyHandler(this.NextClickedHandler);
			this._dialog.RemoveClicked += new EmptyHandler(this.RemoveClickedHandler);
		}
		base.CreateDialog();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		if (this._list == null || this._dialog == null || this._current == null)
		{
			return;
		}
		Data.MailData prev = this._list.GetPrev(this._current);
		Data.MailData next = this._list.GetNext(this._current);
		this._dialog.UpdateNavigation(prev, next);
	}

	private void PrevClickedHandler()
	{
		if (this._list == null || this._dialog == null || this._current == null)
		{
			return;
		}
		Data.MailData prev = this._list.GetPrev(this._current);
		if (prev == null)
		{
			return;
		}
		this._list.UpdateItem(prev);
		this.ShowMail(prev);
	}

	private void NextClickedHandler()
	{
		if (this._list == null || this._dialog == null || this._current == null)
		{
			return;
		}
		Data.MailData next = this._list.GetNext(this._current);
		if (next == null)
		{
			return;
		}
		this._list.UpdateItem(next);
		this.ShowMail(next);
	}

	private void RemoveClickedHandler()
	{
		if (this._list == null || this._dialog == null || this._current == null)
		{
			return;
		}
		// The neighbour is looked up before RemoveByKey because both lookups are relative to the
		// current mail. The previous mail wins, and when neither exists the panel goes back.
		Data.MailData mailData = this._list.GetPrev(this._current) ?? this._list.GetNext(this._current);
		this._list.RemoveByKey(this._current.Key);
		if (mailData == null)
		{
			PanelManager.Back();
			return;
		}
		this.ShowMail(mailData);
	}
}
