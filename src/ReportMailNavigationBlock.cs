/*
 * Navigation bar under a report mail. Bindable properties expose the delete label and the enabled
 * states for previous, next and remove. The click methods turn button presses into PrevClicked,
 * NextClicked and RemoveClicked events, which ReportMailDialog handles while also setting the
 * enabled flags.
 */
using EZData;

public class ReportMailNavigationBlock: DynamicControl
{
	private Property<string> _privateDeleteLabelProperty = new Property<string>();
	private Property<bool> _privateIsPrevEnabledProperty = new Property<bool>();
	private Property<bool> _privateIsNextEnabledProperty = new Property<bool>();
	private Property<bool> _privateRemoveIsDisabledProperty = new Property<bool>();

	/// <summary>
	/// Copied into DeleteLabel in CreateControls, so changing this field afterwards does not update
	/// the shown label.
	/// </summary>
	public string DeleteString = Language.Common.DeleteReport;

	public ReportMailNavigationBlock() : base("Mail/Report/Navigation")
	{
	}

	public event EmptyHandler PrevClicked;
	public event EmptyHandler NextClicked;
	public event EmptyHandler RemoveClicked;

	public Property<string> DeleteLabelProperty
	{
		get { return this._privateDeleteLabelProperty; }
	}

	public string DeleteLabel
	{
		get { return this.DeleteLabelProperty.GetValue(); }
		set { this.DeleteLabelProperty.SetValue(value); }
	}

	public Property<bool> IsPrevEnabledProperty
	{
		get { return this._privateIsPrevEnabledProperty; }
	}

	public bool IsPrevEnabled
	{
		get { return this.IsPrevEnabledProperty.GetValue(); }
		set { this.IsPrevEnabledProperty.SetValue(value); }
	}

	public Property<bool> IsNextEnabledProperty
	{
		get { return this._privateIsNextEnabledProperty; }
	}

	public bool IsNextEnabled
	{
		get { return this.IsNextEnabledProperty.GetValue(); }
		set { this.IsNextEnabledProperty.SetValue(value); }
	}

	public Property<bool> RemoveIsDisabledProperty
	{
		get { return this._privateRemoveIsDisabledProperty; }
	}

	public bool RemoveIsDisabled
	{
		get { return this.RemoveIsDisabledProperty.GetValue(); }
		set { this.RemoveIsDisabledProperty.SetValue(value); }
	}

	public void PrevClick()
	{
		// The click sound plays only when a handler is attached; with no subscriber the click does
		// nothing at all.
		if(PrevClicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
			this.PrevClicked();
		}
	}
	
	public void NextClick()
	{
		if(NextClicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
			this.NextClicked();
		}
	}
	
	public void RemoveClick()
	{
		if(RemoveClicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
			this.RemoveClicked();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// The label is set only after the base controls exist.
		this.DeleteLabel = DeleteString;
	}
}
