/*
 * Displays the user's current VIP level with a description, the remaining VIP time and two
 * buttons, exposing each value as a bindable EZData property. CreateControls fills the texts from
 * Language and the user's VipStatusData, and FrameUpdate keeps the timer text current. The
 * constructor's isAnimation value decides which of the two close button objects
 * CloseButtonGameObject returns. Close goes back through PanelManager and More opens the VIP info
 * panel.
 */
using EZData;
using UnityEngine;

public class VipAccountNewLevelContent : DynamicControl
{
    private readonly Property<string> _privateYouReachedTextProperty = new Property<string>();
    private readonly Property<string> _privateNewLevelTextProperty = new Property<string>();
    private readonly Property<string> _privateLevelTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
    private readonly Property<string> _privateTimerTextProperty = new Property<string>();
    private readonly Property<string> _privateMoreButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();
    private readonly Property<GameObject> _privateAnimatedCloseButtonGameObjectProperty = new Property<GameObject>();
    private readonly Property<GameObject> _privateStaticCloseButtonGameObjectProperty = new Property<GameObject>();
    private readonly Property<int> _privateLevelNumberProperty = new Property<int>();
    private readonly Property<bool> _privateIsAnimationProperty = new Property<bool>();

    public VipAccountNewLevelContent(bool isAnimation = false)
        : base("BuyVipAccount/NewVipLevel")
    {
        // IsAnimation is set once here; CloseButtonGameObject reads it on each access.
        IsAnimation = isAnimation;
    }

    /// <summary>
    /// Each value has a Property that holds it and a plain accessor that reads and writes through
    /// that Property.
    /// </summary>
    public Property<string> YouReachedTextProperty { get { return _privateYouReachedTextProperty; } }
    public string YouReachedText { get { return YouReachedTextProperty.GetValue(); } set { YouReachedTextProperty.SetValue(value); } }
    public Property<string> NewLevelTextProperty { get { return _privateNewLevelTextProperty; } }
    public string NewLevelText { get { return NewLevelTextProperty.GetValue(); } set { NewLevelTextProperty.SetValue(value); } }
    public Property<string> LevelTextProperty { get { return _privateLevelTextProperty; } }
    public string LevelText { get { return LevelTextProperty.GetValue(); } set { LevelTextProperty.SetValue(value); } }
    public Property<string> DescriptionTextProperty { get { return _privateDescriptionTextProperty; } }
    public string DescriptionText { get { return DescriptionTextProperty.GetValue(); } set { DescriptionTextProperty.SetValue(value); } }
    public Property<string> TimerTextProperty { get { return _privateTimerTextProperty; } }
    public string TimerText { get { return TimerTextProperty.GetValue(); } set { TimerTextProperty.SetValue(value); } }
    public Property<string> MoreButtonTextProperty { get { return _privateMoreButtonTextProperty; } }
    public string MoreButtonText { get { return MoreButtonTextProperty.GetValue(); } set { MoreButtonTextProperty.SetValue(value); } }
    public Property<string> CloseButtonTextProperty { get { return _privateCloseButtonTextProperty; } }
    public string CloseButtonText { get { return CloseButtonTextProperty.GetValue(); } set { CloseButtonTextProperty.SetValue(value); } }
    public Property<GameObject> AnimatedCloseButtonGameObjectProperty { get { return _privateAnimatedCloseButtonGameObjectProperty; } }
    public GameObject AnimatedCloseButtonGameObject { get { return AnimatedCloseButtonGameObjectProperty.GetValue(); } set { AnimatedCloseButtonGameObjectProperty.SetValue(value); } }
    public Property<GameObject> StaticCloseButtonGameObjectProperty { get { return _privateStaticCloseButtonGameObjectProperty; } }
    public GameObject StaticCloseButtonGameObject { get { return StaticCloseButtonGameObjectProperty.GetValue(); } set { StaticCloseButtonGameObjectProperty.SetValue(value); } }
    public Property<int> LevelNumberProperty { get { return _privateLevelNumberProperty; } }
    public int LevelNumber { get { return LevelNumberProperty.GetValue(); } set { LevelNumberProperty.SetValue(value); } }

    /// <summary>
    /// Returns the animated close button when IsAnimation is true, otherwise the static one.
    /// </summary>
    public GameObject CloseButtonGameObject
    {
        get
        {
            if (IsAnimation)
            {
                return AnimatedCloseButtonGameObject;
            }
            return StaticCloseButtonGameObject;
        }
    }

    public Property<bool> IsAnimationProperty { get { return _privateIsAnimationProperty; } }
    public bool IsAnimation { get { return IsAnimationProperty.GetValue(); } set { IsAnimationProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        YouReachedText = Language.Vip_GettingNewLevel_Screen.YouReached;
        NewLevelText = Language.Vip_GettingNewLevel_Screen.NewVipLevel;
        InitLevelText();
        // The description is formatted with the VIP level Id as its argument.
        DescriptionText = string.Format(Language.Vip_GettingNewLevel_Screen.YouGetVipStatusOfNLevelAndCanUseCorrespondingBonusesDuring24hours, CoreBase.Game.User.VipStatusData.Id);
        MoreButtonText = Language.Common.Information;
        CloseButtonText = Language.Common.Close;
        // The crown sound is scheduled through Helper.WaitFrame instead of being played directly.
        Helper.WaitFrame(50, () =>
                         {
                             SoundManager.Instance.PlaySoundByName("crown", string.Empty);
                         }, null);
    }

    /// <summary>
    /// Virtual so a subclass can change the level text. Joins the Id, a space and the lowercased
    /// Level word, dropping the space for the jp language. Example: Id 3 and the word Level give "3
    /// level", or "3level" under jp.
    /// </summary>
    protected virtual void InitLevelText()
    {
        LevelText = CoreBase.Game.User.VipStatusData.Id + (LanguageInitializer.currentLang == "jp" ? string.Empty : " ") +
        Language.Vip_GettingNewLevel_Screen.Level.ToLowerInvariant();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Recomputed every frame from RemainingTime so the timer counts down while the screen is
        // open.
        TimerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ");
    }

    public void OnCloseClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        PanelManager.Back();
    }

    /// <summary>
    /// Plays the same click sound as close, but opens the info panel instead of going back.
    /// </summary>
    public void OnMoreClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountInfoPanel>());
    }
}
