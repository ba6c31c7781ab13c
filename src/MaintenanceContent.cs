/*
 * Builds the body of the maintenance dialog. On each control refresh it composes a colored
 * maintenance notice and a restart button label from the default language strings. The restart
 * button calls CoreBase.Instance.BeginGame. The color hooks are virtual, so a subclass can recolor
 * the text.
 */
using System.Text;
using EZData;
using UnityEngine;

public class MaintenanceContent : DynamicControl
{
	public MaintenanceContent() : base("Maintenance/MaintenanceContent")
	{
	}

    readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
    readonly Property<string> _privateButtonRestartTextProperty = new Property<string>();
    public Property<string> ButtonRestartTextProperty
    {
        get { return _privateButtonRestartTextProperty; }
    }
    public string ButtonRestartText
    {
        get { return ButtonRestartTextProperty.GetValue(); }
        set { ButtonRestartTextProperty.SetValue(value); }
    }

	public void RestartClick()
	{
		CoreBase.Instance.BeginGame();
	}

	/// <summary>
	/// Both color hooks append an NGUI hex color tag to the builder and return that same builder.
	/// </summary>
	protected virtual StringBuilder SetMainTextColor(StringBuilder str)
	{
		return str.Append("[dca653]");
	}
	protected virtual StringBuilder SetSecondaryTextColor(StringBuilder str)
	{
		return str.Append("[ffe49c]");
	}
	/// <summary>
	/// The secondary color hook is not called here, so only the main color prefixes the notice.
	/// </summary>
	protected override void UpdateControls()
	{
	    base.UpdateControls();

        var str = new StringBuilder();

        SetMainTextColor(str);
        str.Append(LanguageDefaults.GameMaintenance.ReasonGameMaintenance_Text);

        this.Text = str.ToString();
        this.ButtonRestartText = LanguageDefaults.Common.Restart;
	}
	/// <summary>
	/// Splits whole seconds into hours and leftover minutes and drops the remaining seconds. For
	/// example, 3725 gives hour 1 and min 2, shown with both units, while 125 gives hour 0 and only
	/// "2" with the minute unit.
	/// </summary>
	static string SecondsToString(int seconds)
	{
        int hour = seconds / 3600;
        int min = (seconds - hour * 3600) / 60;

        if (hour > 0) return string.Format("{0} {1} {2} {3}", hour, LanguageDefaults.Common.TimerHour, min, LanguageDefaults.Common.TimerMinute);
        return string.Format("{0} {1}", min, LanguageDefaults.Common.TimerMinute);
    }
}
