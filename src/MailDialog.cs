/*
 * Base panel that shows one letter and raises navigation events for its owner. The mail is read
 * from the bound data under the key "mail". UpdateMail puts the sender's user name in the caption,
 * and Clean restores the caption saved at creation. Subclasses call the Fire methods to raise
 * PrevClicked, NextClicked and RemoveClicked.
 */
using Braredex.Vikings.Server.API;

public class MailDialog : DynamicControl
{
	private string _prevCaption;

	protected Data.MailData MailData
	{
		get
		{
			return (base.Data == null) ? null : base.Data.Get<Data.MailData>("mail");
		}
		set
		{
			base.Data.Set("mail", value);
		}
	}

	public event EmptyHandler PrevClicked;

	public event EmptyHandler NextClicked;

	public event EmptyHandler RemoveClicked;

	protected MailDialog(string brefabName = "EmptyControl")
		: base(brefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = (IsFlexibleWidth = true);
		_prevCaption = PanelCaption;
	}

	public override void Clean()
	{
		PanelCaption = _prevCaption;
		base.Clean();
	}

	public virtual void UpdateMail()
	{
		PanelCaption = DataHelper.GetUserName(MailData.User);
	}

	public virtual void UpdateNavigation(Data.MailData prev, Data.MailData next)
	{
	}

	protected void FirePrevClicked()
	{
		if (this.PrevClicked != null)
		{
			this.PrevClicked();
		}
	}

	protected void FireNextClicked()
	{
		if (this.NextClicked != null)
		{
			this.NextClicked();
		}
	}

	protected void FireRemoveClicked()
	{
		if (this.RemoveClicked != null)
		{
			this.RemoveClicked();
		}
	}
}
