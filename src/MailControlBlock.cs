/*
 * A bar under a mail list that turns its four buttons into events for the list that owns it. The
 * owner sets CheckedCount and then calls UpdateState, which shows the bar only while something is
 * checked. IsAllChecked and MarkReadEnabled are also set from outside. Clean drops every
 * subscriber.
 */
using EZData;

/// <summary>
/// The bar under a mail list: check all, mark the checked mail read, delete it, or uncheck. It
/// shows while any mail is checked.
/// </summary>
public class MailControlBlock : DynamicControl
{
	/// <summary>
	/// The kind of mail list the bar serves; the owner sets it through Type.
	/// </summary>
	public enum Types
	{
		Dialogs,
		Reports,
		System
	}

	private readonly Property<int> _privateCheckedCountProperty = new Property<int>();
	private readonly Property<bool> _privateIsAllCheckedProperty = new Property<bool>();
	private readonly Property<bool> _privateMarkReadEnabledProperty = new Property<bool>();
	private readonly Property<bool> _privateIsAnyCheckedProperty = new Property<bool>();

	public MailControlBlock()
		: base("Mail/MailControlBlock")
	{
	}

	public event EmptyHandler MarkRead;
	public event EmptyHandler Remove;
	public event EmptyHandler Uncheck;
	public event EmptyHandler CheckAll;

	public Types Type { get; set; }

	public Property<int> CheckedCountProperty { get { return _privateCheckedCountProperty; } }
	public int CheckedCount { get { return CheckedCountProperty.GetValue(); } set { CheckedCountProperty.SetValue(value); } }

	public Property<bool> IsAllCheckedProperty { get { return _privateIsAllCheckedProperty; } }
	public bool IsAllChecked { get { return IsAllCheckedProperty.GetValue(); } set { IsAllCheckedProperty.SetValue(value); } }

	public Property<bool> MarkReadEnabledProperty { get { return _privateMarkReadEnabledProperty; } }
	public bool MarkReadEnabled { get { return MarkReadEnabledProperty.GetValue(); } set { MarkReadEnabledProperty.SetValue(value); } }

	public Property<bool> IsAnyCheckedProperty { get { return _privateIsAnyCheckedProperty; } }
	public bool IsAnyChecked { get { return IsAnyCheckedProperty.GetValue(); } set { IsAnyCheckedProperty.SetValue(value); } }

	public string CheckAllText { get { return Language.Common.SelectAll; } }
	public string RemoveText { get { return Language.Common.DeleteChosen; } }

	/// <summary>Shows the bar while any mail is checked.</summary>
	public void UpdateState()
	{
		// CheckedCount must be set before this call: 3 checked shows the bar, and 0 hides it.
		IsAnyChecked = CheckedCount > 0;
		Visible = IsAnyChecked;
	}

	public override void Clean()
	{
		// Every handler is cleared before the base cleanup, so the bar keeps no references to the
		// list that owns it.
		MarkRead = null;
		Remove = null;
		Uncheck = null;
		CheckAll = null;
		base.Clean();
	}

	public void MarkReadClick() { Fire(MarkRead); }
	public void RemoveClick() { Fire(Remove); }
	public void UncheckClick() { Fire(Uncheck); }
	public void CheckAllClick() { Fire(CheckAll); }

	/// <summary>
	/// The click sound plays even when no one has subscribed to the event.
	/// </summary>
	private static void Fire(EmptyHandler handler)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (handler != null)
		{
			handler();
		}
	}
}
