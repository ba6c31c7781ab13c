/*
 * One row in a mail list, holding its mail and exposing bindable display properties for its
 * prefab. The owning list listens to MailSelected and MailChecked: CheckClick flips the check mark
 * before raising MailChecked, and Click raises MailSelected with a click sound only when someone
 * listens. Subclasses fill the display fields in UpdateData, which runs once the prefab is built
 * and again on UpdateMail. Clean drops both event subscribers after the base cleanup.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class MailListItem : ControlWithAvatar
{
	/// <summary>
	/// Filled on the first SetContentVisible call and looked up again while still null.
	/// </summary>
	private Transform _content;

	private readonly EZData.Property<bool> _privateIsCheckedProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateNicknameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLastMessageProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateIsInMessageProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateDateTimeTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateUnreadProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateDateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

	/// <summary>
	/// Set by the constructor; the list finds rows by its Key.
	/// </summary>
	public Data.MailData Mail { get; protected set; }

	public EZData.Property<bool> IsCheckedProperty
	{
		get
		{
			return _privateIsCheckedProperty;
		}
	}

	public bool IsChecked
	{
		get
		{
			return IsCheckedProperty.GetValue();
		}
		set
		{
			IsCheckedProperty.SetValue(value);
		}
	}

	public EZData.Property<string> NicknameProperty
	{
		get
		{
			return _privateNicknameProperty;
		}
	}

	public string Nickname
	{
		get
		{
			return NicknameProperty.GetValue();
		}
		set
		{
			NicknameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LastMessageProperty
	{
		get
		{
			return _privateLastMessageProperty;
		}
	}

	public string LastMessage
	{
		get
		{
			return LastMessageProperty.GetValue();
		}
		set
		{
			LastMessageProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsInMessageProperty
	{
		get
		{
			return _privateIsInMessageProperty;
		}
	}

	public bool IsInMessage
	{
		get
		{
			return IsInMessageProperty.GetValue();
		}
		set
		{
			IsInMessageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DateTimeTextProperty
	{
		get
		{
			return _privateDateTimeTextProperty;
		}
	}

	public string DateTimeText
	{
		get
		{
			return DateTimeTextProperty.GetValue();
		}
		set
		{
			DateTimeTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> UnreadProperty
	{
		get
		{
			return _privateUnreadProperty;
		}
	}

	public bool Unread
	{
		get
		{
			return UnreadProperty.GetValue();
		}
		set
		{
			UnreadProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DateTextProperty
	{
		get
		{
			return _privateDateTextProperty;
		}
	}

	public string DateText
	{
		get
		{
			return DateTextProperty.GetValue();
		}
		set
		{
			DateTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeTextProperty
	{
		get
		{
			return _privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return TimeTextProperty.GetValue();
		}
		set
		{
			TimeTextProperty.SetValue(value);
		}
	}

	public event ParameterHandler<MailListItem> MailSelected;

	public event ParameterHandler<MailListItem> MailChecked;

	protected MailListItem(Data.MailData mail, string prefabName)
		: base(prefabName)
	{
		base.IsFlexibleWidth = true;
		Mail = mail;
	}

	/// <summary>
	/// The flag flips before the event so handlers read the new state, which the list uses to add
	/// or subtract one from its checked count.
	/// </summary>
	public void CheckClick()
	{
		IsChecked = !IsChecked;
		if (this.MailChecked != null)
		{
			this.MailChecked(this);
		}
	}

	/// <summary>
	/// No sound plays when nothing is subscribed.
	/// </summary>
	public void Click()
	{
		if (this.MailSelected != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base");
			this.MailSelected(this);
		}
	}

	/// <summary>
	/// PressStart and PressEnd bracket a press to show and hide the click highlight.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	/// <summary>
	/// The base ignores the argument and re-renders from Mail; an override decides whether to store
	/// the new mail first.
	/// </summary>
	public virtual void UpdateMail(Data.MailData mail)
	{
		UpdateData();
	}

	/// <summary>
	/// Deactivates only the row's "Content" child, so hidden rows cost no rendering while the scroll
	/// keeps their slots.
	/// </summary>
	public void SetContentVisible(bool visible)
	{
		// A prefab without a "Content" child makes this a no-op, and the lookup repeats on each
		// call.
		if (_content == null)
		{
			_content = base.Instance.transform.Find("Content");
		}
		if (_content != null)
		{
			_content.gameObject.SetActive(visible);
		}
	}

	public override void Clean()
	{
		base.Clean();
		// Subscribers are dropped after base cleanup so a cleaned row no longer notifies the list.
		this.MailSelected = null;
		this.MailChecked = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateData();
	}

	protected virtual void UpdateData()
	{
	}

	protected virtual void UpdateDateTime()
	{
		// Converts to local time and shows hours and minutes first, then day/month/four-digit
		// year.
		DateTimeText = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yyyy}", Mail.Date.ToLocalTime());
	}
}
