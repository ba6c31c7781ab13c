/*
 * Builds one selectable tile for a language list from the "LanguageSelectTile" prefab. The
 * constructor keeps the raw language key and turns it into a display name and an icon through
 * LanguageInitializer. Each shown value sits in an EZData Property, and the plain property of the
 * same name reads and writes it. Press events turn the click effect flag on and off. A click hands
 * the raw key, not the display name, to whatever was assigned to OnClickEvent.
 */
using EZData;
using UnityEngine;

internal class LanguageListItem : DynamicControl
{
    public delegate void OnClick(string languageName);

    private readonly string _languageName;

    /// <summary>
    /// ClickTile invokes this without a null check, so it must be assigned before the tile can be
    /// clicked.
    /// </summary>
    public LanguageListItem.OnClick OnClickEvent;

    private readonly Property<string> _privateLanguageNameProperty = new Property<string>();
    private readonly Property<string> _privateSpriteIconProperty = new Property<string>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
    public LanguageListItem(string languageName, bool isActive = false)
        : base("LanguageSelectTile")
    {
        Selected = isActive;

        // The icon and the display name are both looked up from the raw key. The key itself is
        // kept in _languageName, which ClickTile and Language return.
        SpriteIcon = LanguageInitializer.getLanguageIcons(languageName);

        _languageName = languageName;
        LanguageName = LanguageInitializer.getLanguageName(languageName);
    }

    public Property<string> LanguageNameProperty
    {
        get { return _privateLanguageNameProperty; }
    }

    public string LanguageName
    {
        get { return LanguageNameProperty.GetValue(); }
        set { LanguageNameProperty.SetValue(value); }
    }

    public Property<string> SpriteIconProperty
    {
        get { return _privateSpriteIconProperty; }
    }

    public string SpriteIcon
    {
        get { return SpriteIconProperty.GetValue(); }
        set { SpriteIconProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> SelectedProperty
    {
        get { return _privateSelectedProperty; }
    }

    public bool Selected
    {
        get { return SelectedProperty.GetValue(); }
        set { SelectedProperty.SetValue(value); }
    }

    public void ClickTile()
    {
        OnClickEvent(_languageName);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public string Language
    {
        get { return _languageName; }
    }
}
