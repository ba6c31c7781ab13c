/*
 * Base UI control that keeps its visibility in a bindable boolean property and runs the show or
 * hide hook only when that value actually changes. Init subscribes to language changes, which
 * reach subclasses through the LanguageChanged override. The static PanelClose callback fires from
 * the default hide hook.
 */
using System;
using EZData;

public abstract class Control : EZData.Context, IDynamicControl
{
	public static Action PanelClose;

	protected static Game Game { get { return CoreBase.Game; } }

	public event EmptyHandler VisibleChanged;

	private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
	public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }
	
	public bool Visible
	{
		get
		{
			return VisibleProperty.GetValue();
		}
		set
		{
			var oldVisible = Visible;
			VisibleProperty.SetValue(value);
			// Comparing with the previous value keeps Showed, Hided and VisibleChanged from firing
			// when the same value is assigned again.
			if (oldVisible != value) ToggleVisible(value);
		}
	}

	public virtual void Init()
	{
		LanguageInitializer.LanguageChanged += LanguageChangedHandler;
	}

	public void ToggleVisible()
	{
		Visible = !Visible;
	}

	protected void ToggleVisible(bool visible)
	{
		if (visible)Showed();
		else Hided();

		if (VisibleChanged != null) VisibleChanged();
	}

	protected virtual void Showed()
	{
		
	}
	
	protected virtual void Hided()
	{
		// An override of Hided that does not call the base also skips this shared callback.
		if(PanelClose!=null) PanelClose();
	}

	private void LanguageChangedHandler()
	{
		LanguageChanged();
	}

	protected virtual void LanguageChanged() { }
}
