/*
 * Builds the body of the app-update dialog from its data, an "isRequired" flag and an optional
 * "url". UpdateControls sets the button captions and composes a colored text of the common update
 * note plus a required or optional paragraph. The buttons drive UpdateDialog's static flags.
 * Updating opens the url and marks the dialog as closed, while declining goes back and records
 * that the update was refused.
 */
using System.Text;
using UnityEngine;
using EZData;

public class UpdateContent : DynamicControl
{
	public UpdateContent() : base("Maintenance/UpdateContent")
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
    readonly Property<bool> _privateIsRequiredProperty = new Property<bool>();
    public Property<bool> IsRequiredProperty
    {
        get { return _privateIsRequiredProperty; }
    }
    public bool IsRequired
    {
        get { return IsRequiredProperty.GetValue(); }
        set { IsRequiredProperty.SetValue(value); }
    }
    readonly Property<string> _privateUpdateButtonTextProperty = new Property<string>();
    public Property<string> UpdateButtonTextProperty
    {
        get { return _privateUpdateButtonTextProperty; }
    }
    public string UpdateButtonText
    {
        get { return UpdateButtonTextProperty.GetValue(); }
        set { UpdateButtonTextProperty.SetValue(value); }
    }
    readonly Property<string> _privateYesButtonTextProperty = new Property<string>();
    public Property<string> YesButtonTextProperty
    {
        get { return _privateYesButtonTextProperty; }
    }
    public string YesButtonText
    {
        get { return YesButtonTextProperty.GetValue(); }
        set { YesButtonTextProperty.SetValue(value); }
    }
    readonly Property<string> _privateNoButtonTextProperty = new Property<string>();
    public Property<string> NoButtonTextProperty
    {
        get { return _privateNoButtonTextProperty; }
    }
    public string NoButtonText
    {
        get { return NoButtonTextProperty.GetValue(); }
        set { NoButtonTextProperty.SetValue(value); }
    }

	/// <summary>
	/// Opens the url only when the data contains it. The flag is cleared, but no panel is closed
	/// here.
	/// </summary>
	public void UpdateClick()
	{
        if (this.Data.Contain("url")) Application.OpenURL(this.Data.Get<string>("url"));
        UpdateDialog.IsOpened = false;
	}

    /// <summary>
    /// IsNotUpdateClicked stays true afterwards, because nothing in this class resets it.
    /// </summary>
    public void NoClick()
    {
        PanelManager.Back();
        UpdateDialog.IsNotUpdateClicked = true;
        UpdateDialog.IsOpened = false;
    }

	protected virtual StringBuilder SetMainTextColor(StringBuilder str)
	{
		return str.Append("[dca653]");
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();

        // IsRequired is read straight from the data, while the text below first checks that the
        // key exists and treats a missing key as not required.
        IsRequired = this.Data.Get<bool>("isRequired");
		UpdateButtonText = LanguageDefaults.Update.Update;
		YesButtonText = LanguageDefaults.Update.Yes;
		NoButtonText = LanguageDefaults.Update.No;
		
		// Text layout: color tag, common note, blank line, the required or optional paragraph, and
		// a final blank line.
		var str = new StringBuilder();

        SetMainTextColor(str);
		str.AppendLine(LanguageDefaults.Update.CommonText);
        str.AppendLine();
		if (this.Data.Contain("isRequired") && this.Data.Get<bool>("isRequired"))
			str.AppendLine(LanguageDefaults.Update.AdditionalTextWhenUpdateIsRequired);
		else
            str.AppendLine(LanguageDefaults.Update.AdditionalTextWhenUpdateNotRequired);

        str.AppendLine();
        
		this.Text = str.ToString();

    }
}
