/*
 * Panel content that shows a language-change description and an apply button, then switches
 * language when apply is clicked. CreateControls fills both labels from the "description" and
 * "button" keys of the panel's Data. ClickApply reads "currentLanguage" from the same Data, so
 * whoever opens the panel must supply all three keys.
 */
using UnityEngine;

/// <summary>
/// Language apply content.
/// </summary>
internal class LanguageApplyContent : DynamicControl
{
    public LanguageApplyContent() : base("LanguageApplyPanel")
    {

    }

    private readonly EZData.Property<string> _privateApplyButtonLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> ApplyButtonLabelProperty
    {
        get { return _privateApplyButtonLabelProperty; }
    }

    public string ApplyButtonLabel
    {
        get { return ApplyButtonLabelProperty.GetValue(); }
        set { ApplyButtonLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateChangeLanguageDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> ChangeLanguageDescriptionProperty
    {
        get { return _privateChangeLanguageDescriptionProperty; }
    }

    public string ChangeLanguageDescription
    {
        get { return ChangeLanguageDescriptionProperty.GetValue(); }
        set { ChangeLanguageDescriptionProperty.SetValue(value); }
    }

    public virtual void ClickApply()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        // Whatever string was stored under this key goes to LanguageInitializer unchanged; nothing
        // here checks it.
        string currentLanguage = this.Data.Get<string>("currentLanguage");

        LanguageInitializer.ChangeLanguage(currentLanguage);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        ChangeLanguageDescription = this.Data.Get<string>("description");
        ApplyButtonLabel = this.Data.Get<string>("button");
    }
}
