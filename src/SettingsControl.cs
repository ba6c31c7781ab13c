/*
 * Drives the main settings screen: toggles for animation, shadows, effects, water, automatic panel
 * hiding, sound and music, plus the current language with its icon and a notifications block.
 * CreateControls fills every bound property from the live settings in CityView_v2, KingdomView_v2,
 * SoundManager and LanguageInitializer, then sets the localized labels. Each toggle handler writes
 * its boxed bool straight to the matching global setting and then plays the click sound. The two
 * button handlers play the sound and open another panel. PreferableSize measures the notification
 * caption so the layout grows with that text.
 */
using EZData;
using UnityEngine;

public class SettingsControl : DynamicControl
{
    /// <summary>
    /// Last measured height of the notification caption, stored by the PreferableSize getter on
    /// every read.
    /// </summary>
    private int _messageHeight;

    /// <summary>
    /// Each shown value lives in an EZData Property. The public getter ending in "Property" exposes
    /// the holder, and the plain property of the same name reads and writes its value.
    /// </summary>
    private readonly Property<bool> _privateIsMusicOnProperty = new Property<bool>();
    private readonly Property<bool> _privateIsSoundOnProperty = new Property<bool>();
    private readonly Property<bool> _privateIsPanelHideModeOnProperty = new Property<bool>();
    private readonly Property<bool> _privateIsAnimationOnProperty = new Property<bool>();
    private readonly Property<bool> _privateIsDynamicShadowsProperty = new Property<bool>();
    private readonly Property<bool> _privateIsEffectsOnProperty = new Property<bool>();
    private readonly Property<bool> _privateIsWaterOnProperty = new Property<bool>();
    /// <summary>
    /// The string holders carry label texts, all filled once in CreateControls.
    /// </summary>
    private readonly Property<string> _privateGraphicsTitelTextProperty = new Property<string>();
    private readonly Property<string> _privateAnimationCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateDynamicShadowsCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateEffectsCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateWaterCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateSoundAndMusicTitelTextProperty = new Property<string>();
    private readonly Property<string> _privateSoundCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateMusicCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateWorldMapTitleTextProperty = new Property<string>();
    private readonly Property<string> _privatePanelHideCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateLanguageTitelTextProperty = new Property<string>();
    private readonly Property<string> _privateLanguageCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateLanguageButtonLabelTextProperty = new Property<string>();
    private readonly Property<string> _privateNotificationsTitleTextProperty = new Property<string>();
    private readonly Property<string> _privateNotificationCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateChangeNotificationsButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateLanguageIconProperty = new Property<string>();
    public SettingsControl() : base("Settings/SettingsControl")
    {
    }

    public Property<bool> IsMusicOnProperty
    {
        get { return _privateIsMusicOnProperty; }
    }

    /// <summary>
    /// Toggle states are set from the live settings in CreateControls; the click handlers below do
    /// not write them back.
    /// </summary>
    public bool IsMusicOn
    {
        get { return IsMusicOnProperty.GetValue(); }
        set { IsMusicOnProperty.SetValue(value); }
    }

    public Property<bool> IsSoundOnProperty
    {
        get { return _privateIsSoundOnProperty; }
    }

    public bool IsSoundOn
    {
        get { return IsSoundOnProperty.GetValue(); }
        set { IsSoundOnProperty.SetValue(value); }
    }

    public Property<bool> IsPanelHideModeOnProperty
    {
        get { return _privateIsPanelHideModeOnProperty; }
    }

    public bool IsPanelHideModeOn
    {
        get { return IsPanelHideModeOnProperty.GetValue(); }
        set { IsPanelHideModeOnProperty.SetValue(value); }
    }

    public Property<bool> IsAnimationOnProperty
    {
        get { return _privateIsAnimationOnProperty; }
    }

    public bool IsAnimationOn
    {
        get { return IsAnimationOnProperty.GetValue(); }
        set { IsAnimationOnProperty.SetValue(value); }
    }

    /// <summary>
    /// IsDynamicShadows lacks the "On" suffix the other toggles use; code reaches it by this name
    /// as it stands.
    /// </summary>
    public Property<bool> IsDynamicShadowsProperty
    {
        get { return _privateIsDynamicShadowsProperty; }
    }

    public bool IsDynamicShadows
    {
        get { return IsDynamicShadowsProperty.GetValue(); }
        set { IsDynamicShadowsProperty.SetValue(value); }
    }

    public Property<bool> IsEffectsOnProperty
    {
        get { return _privateIsEffectsOnProperty; }
    }

    public bool IsEffectsOn
    {
        get { return IsEffectsOnProperty.GetValue(); }
        set { IsEffectsOnProperty.SetValue(value); }
    }

    public Property<bool> IsWaterOnProperty
    {
        get { return _privateIsWaterOnProperty; }
    }

    public bool IsWaterOn
    {
        get { return IsWaterOnProperty.GetValue(); }
        set { IsWaterOnProperty.SetValue(value); }
    }

    public Property<string> GraphicsTitelTextProperty
    {
        get { return _privateGraphicsTitelTextProperty; }
    }

    public string GraphicsTitelText
    {
        get { return GraphicsTitelTextProperty.GetValue(); }
        set { GraphicsTitelTextProperty.SetValue(value); }
    }

    public Property<string> AnimationCaptionTextProperty
    {
        get { return _privateAnimationCaptionTextProperty; }
    }

    public string AnimationCaptionText
    {
        get { return AnimationCaptionTextProperty.GetValue(); }
        set { AnimationCaptionTextProperty.SetValue(value); }
    }

    public Property<string> DynamicShadowsCaptionTextProperty
    {
        get { return _privateDynamicShadowsCaptionTextProperty; }
    }

    public string DynamicShadowsCaptionText
    {
        get { return DynamicShadowsCaptionTextProperty.GetValue(); }
        set { DynamicShadowsCaptionTextProperty.SetValue(value); }
    }

    public Property<string> EffectsCaptionTextProperty
    {
        get { return _privateEffectsCaptionTextProperty; }
    }

    public string EffectsCaptionText
    {
        get { return EffectsCaptionTextProperty.GetValue(); }
        set { EffectsCaptionTextProperty.SetValue(value); }
    }

    public Property<string> WaterCaptionTextProperty
    {
        get { return _privateWaterCaptionTextProperty; }
    }

    public string WaterCaptionText
    {
        get { return WaterCaptionTextProperty.GetValue(); }
        set { WaterCaptionTextProperty.SetValue(value); }
    }

    public Property<string> SoundAndMusicTitelTextProperty
    {
        get { return _privateSoundAndMusicTitelTextProperty; }
    }

    public string SoundAndMusicTitelText
    {
        get { return SoundAndMusicTitelTextProperty.GetValue(); }
        set { SoundAndMusicTitelTextProperty.SetValue(value); }
    }

    public Property<string> SoundCaptionTextProperty
    {
        get { return _privateSoundCaptionTextProperty; }
    }

    public string SoundCaptionText
    {
        get { return SoundCaptionTextProperty.GetValue(); }
        set { SoundCaptionTextProperty.SetValue(value); }
    }

    public Property<string> MusicCaptionTextProperty
    {
        get { return _privateMusicCaptionTextProperty; }
    }

    public string MusicCaptionText
    {
        get { return MusicCaptionTextProperty.GetValue(); }
        set { MusicCaptionTextProperty.SetValue(value); }
    }

    public Property<string> WorldMapTitleTextProperty
    {
        get { return _privateWorldMapTitleTextProperty; }
    }

    public string WorldMapTitleText
    {
        get { return WorldMapTitleTextProperty.GetValue(); }
        set { WorldMapTitleTextProperty.SetValue(value); }
    }

    public Property<string> PanelHideCaptionTextProperty
    {
        get { return _privatePanelHideCaptionTextProperty; }
    }

    public string PanelHideCaptionText
    {
        get { return PanelHideCaptionTextProperty.GetValue(); }
        set { PanelHideCaptionTextProperty.SetValue(value); }
    }

    /// <summary>
    /// LanguageTitelText holds the section heading. LanguageCaptionText below holds the current
    /// language's display name, not a fixed label.
    /// </summary>
    public Property<string> LanguageTitelTextProperty
    {
        get { return _privateLanguageTitelTextProperty; }
    }

    public string LanguageTitelText
    {
        get { return LanguageTitelTextProperty.GetValue(); }
        set { LanguageTitelTextProperty.SetValue(value); }
    }

    public Property<string> LanguageCaptionTextProperty
    {
        get { return _privateLanguageCaptionTextProperty; }
    }

    public string LanguageCaptionText
    {
        get { return LanguageCaptionTextProperty.GetValue(); }
        set { LanguageCaptionTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Label for the button handled by ChangeLanguageClick.
    /// </summary>
    public Property<string> LanguageButtonLabelTextProperty
    {
        get { return _privateLanguageButtonLabelTextProperty; }
    }

    public string LanguageButtonLabelText
    {
        get { return LanguageButtonLabelTextProperty.GetValue(); }
        set { LanguageButtonLabelTextProperty.SetValue(value); }
    }

    public Property<string> NotificationsTitleTextProperty
    {
        get { return _privateNotificationsTitleTextProperty; }
    }

    public string NotificationsTitleText
    {
        get { return NotificationsTitleTextProperty.GetValue(); }
        set { NotificationsTitleTextProperty.SetValue(value); }
    }

    public Property<string> NotificationCaptionTextProperty
    {
        get { return _privateNotificationCaptionTextProperty; }
    }

    public string NotificationCaptionText
    {
        get { return NotificationCaptionTextProperty.GetValue(); }
        set { NotificationCaptionTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Label for the button handled by ChangeNotificationsButtonClick.
    /// </summary>
    public Property<string> ChangeNotificationsButtonTextProperty
    {
        get { return _privateChangeNotificationsButtonTextProperty; }
    }

    public string ChangeNotificationsButtonText
    {
        get { return ChangeNotificationsButtonTextProperty.GetValue(); }
        set { ChangeNotificationsButtonTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds the icon name from LanguageInitializer.getLanguageIcons for the current language, the
    /// same lookup LanguageListItem uses for its tiles.
    /// </summary>
    public Property<string> LanguageIconProperty
    {
        get { return _privateLanguageIconProperty; }
    }

    public string LanguageIcon
    {
        get { return LanguageIconProperty.GetValue(); }
        set { LanguageIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Param is the toggle's new state boxed as a bool. A null or any other type throws on the cast
    /// before the setting changes or the sound plays.
    /// </summary>
    public void ClickMusic(object param)
    {
        // SoundManager.IsMusicOn is static, so the change applies to the sound manager as a whole,
        // not to this control.
        SoundManager.IsMusicOn = (bool) param;
        
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Writes to whatever CityView_v2.Instance returns; CreateControls reads the starting state
    /// from the same instance.
    /// </summary>
    public void ClickShadows(object param)
    {
        CityView_v2.Instance.DynamicShadows = (bool) param;

        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Same pattern as ClickShadows for the effects flag: store the new value, then play the click
    /// sound.
    /// </summary>
    public void ClickEffects(object param)
    {
        CityView_v2.Instance.ShowEffects = (bool) param;

        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Water works like effects and shadows, and every toggle handler stores the value before the
    /// sound.
    /// </summary>
    public void ClickWater(object param)
    {
        CityView_v2.Instance.ShowWater = (bool) param;

        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// The sound flag is stored before the click sound is requested, so the request is made with
    /// the new value already in place.
    /// </summary>
    public void ClickSound(object param)
    {
        SoundManager.IsSoundOn = (bool)param;

        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// The panel hide flag belongs to KingdomView_v2; CreateControls reads its starting value from
    /// the same place.
    /// </summary>
    public void ClickPanelHide(object param)
    {
        KingdomView_v2.Instance.AutomaticPanelHide = (bool) param;

        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// The animation flag lives on CityView_v2 next to shadows, effects and water.
    /// </summary>
    public void ClickAnimation(object param)
    {
        CityView_v2.Instance.PlayAnimations = (bool) param;

        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// The button handlers play the sound first. This one then opens the panel type that
    /// IoCSetup.ResolveType returns for LanguageListDialog.
    /// </summary>
    public void ChangeLanguageClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<LanguageListDialog>());
    }

    /// <summary>
    /// Opens the push notification settings panel, again through the type IoCSetup resolves.
    /// </summary>
    public void ChangeNotificationsButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<PushNotificationSettingsPanel>());
    }

    /// <summary>
    /// Each read finds the notification caption, measures its NGUI widget bounds and hands the
    /// height, cut to an int, to the size controller as "messageHeight" before the base size is
    /// computed. A caption 120.6 high gives 120.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            // The path must match the prefab's hierarchy; Unity's Find returns null when it does
            // not.
            Transform transform = Instance.transform.Find("NotificationsBlock/NotificationCaptionText");
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
            this._messageHeight = (int)bounds.size.y;
            this._preferableSizeController.SetParameter("messageHeight", (object)this._messageHeight);
            return base.PreferableSize;
        }
    }

    /// <summary>
    /// Runs after base.CreateControls. The toggles start from the live settings, so rebuilding the
    /// screen shows any changes the handlers stored.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        IsAnimationOn = CityView_v2.Instance.PlayAnimations;
        IsDynamicShadows = CityView_v2.Instance.DynamicShadows;
        IsEffectsOn = CityView_v2.Instance.ShowEffects;
        IsWaterOn = CityView_v2.Instance.ShowWater;
        // Panel hiding is read from KingdomView_v2, not from CityView_v2 like the four lines
        // above.
        IsPanelHideModeOn = KingdomView_v2.Instance.AutomaticPanelHide;
        IsSoundOn = SoundManager.IsSoundOn;
        IsMusicOn = SoundManager.IsMusicOn;
        // Both lookups use LanguageInitializer.currentLang, so the icon and caption show the
        // language in use when the screen is built.
        LanguageIcon = LanguageInitializer.getLanguageIcons(LanguageInitializer.currentLang);
        LanguageCaptionText = LanguageInitializer.getLanguageName(LanguageInitializer.currentLang);

        // Labels come from Language.Settings_Dialog, except the notifications button, which uses
        // the shared Language.Common.SetUp text.
        MusicCaptionText = Language.Settings_Dialog.Music;
        SoundCaptionText = Language.Settings_Dialog.Sounds;
        AnimationCaptionText = Language.Settings_Dialog.Animation;
        WorldMapTitleText = Language.Settings_Dialog.GlobalMap;
        PanelHideCaptionText = Language.Settings_Dialog.AutoHidePanel;
        LanguageButtonLabelText = Language.Settings_Dialog.LanguageChange;
        GraphicsTitelText = Language.Settings_Dialog.Graphics;
        SoundAndMusicTitelText = Language.Settings_Dialog.SoundsAndMusic;
        LanguageTitelText = Language.Settings_Dialog.Tongue;
        NotificationsTitleText = Language.Settings_Dialog.PushNotifications;
        // This caption's rendered height drives PreferableSize through the messageHeight
        // parameter.
        NotificationCaptionText = Language.Settings_Dialog.PushNotificationsAreDisplayedAboveWindowsOfRunningProgramsTheyAreSupportedByManyAppsAndAnnounceAllImportantGameEvents;
        ChangeNotificationsButtonText = Language.Common.SetUp;
        DynamicShadowsCaptionText = Language.Settings_Dialog.DynamicShadows;
        EffectsCaptionText = Language.Settings_Dialog.Effects;
        WaterCaptionText = Language.Settings_Dialog.Water;
        
    }
}
