/*
 * Fills the panel shown when the hero gains new set slots. It shows congratulation texts that
 * include the current set count. It shows either the set points still needed for the next slot or
 * a maximum-reached message, plays a delayed sound, and loads the hero's skin icon asynchronously
 * into HeroImage. The view binds to the EZData properties below. IsAnimation is set in the
 * constructor and decides which close button object CloseButtonGameObject returns. SetTexts and
 * SetDescriptionText are virtual, so subclasses can change the wording without touching the point
 * calculation.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using System.Collections.Generic;

public class HeroSetNewSlotsOpenedDialogContent : DynamicControl
{
    public HeroSetNewSlotsOpenedDialogContent(bool isAnimation)
        : base(prefabName : "Hero/HeroSets/HeroSetNewSlotsOpenedDialogContent")
    {        
        // Stored in the bindable property so the view and CloseButtonGameObject can both read it.
        IsAnimation = isAnimation;
    }

    #region bindable properties
    /// <summary>
    /// Each bindable value follows the same pattern: a readonly EZData.Property instance the view
    /// binds to, a getter exposing that instance, and a plain property that reads and writes its
    /// value.
    /// </summary>
    private readonly EZData.Property<string> _privateYouReachedTextProperty = new EZData.Property<string>();
    public EZData.Property<string> YouReachedTextProperty
    {
        get { return _privateYouReachedTextProperty; }
    }

    public string YouReachedText
    {
        get { return YouReachedTextProperty.GetValue(); }
        set { YouReachedTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateCongratulationsTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CongratulationsTextProperty
    {
        get { return _privateCongratulationsTextProperty; }
    }

    public string CongratulationsText
    {
        get { return CongratulationsTextProperty.GetValue(); }
        set { CongratulationsTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateSlotsTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SlotsTextProperty
    {
        get { return _privateSlotsTextProperty; }
    }

    public string SlotsText
    {
        get { return SlotsTextProperty.GetValue(); }
        set { SlotsTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<GameObject> _privateAnimatedCloseButtonGameObjectProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> AnimatedCloseButtonGameObjectProperty
    {
        get { return _privateAnimatedCloseButtonGameObjectProperty; }
    }

    public GameObject AnimatedCloseButtonGameObject
    {
        get { return AnimatedCloseButtonGameObjectProperty.GetValue(); }
        set { AnimatedCloseButtonGameObjectProperty.SetValue(value); }
    }

    private readonly EZData.Property<GameObject> _privateStaticCloseButtonGameObjectProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> StaticCloseButtonGameObjectProperty
    {
        get { return _privateStaticCloseButtonGameObjectProperty; }
    }

    public GameObject StaticCloseButtonGameObject
    {
        get { return StaticCloseButtonGameObjectProperty.GetValue(); }
        set { StaticCloseButtonGameObjectProperty.SetValue(value); }
    }

    private readonly EZData.Property<int> _privateLevelNumberProperty = new EZData.Property<int>();
    public EZData.Property<int> LevelNumberProperty
    {
        get { return _privateLevelNumberProperty; }
    }

    public int LevelNumber
    {
        get { return LevelNumberProperty.GetValue(); }
        set { LevelNumberProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateHeroImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> HeroImageProperty
    {
        get { return _privateHeroImageProperty; }
    }

    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsAnimationProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsAnimationProperty
    {
        get { return _privateIsAnimationProperty; }
    }

    public bool IsAnimation
    {
        get { return IsAnimationProperty.GetValue(); }
        set { IsAnimationProperty.SetValue(value); }
    }
    #endregion
    
    #region bindable functions
    /// <summary>
    /// Plays the click sound, then asks PanelManager to go back from this panel.
    /// </summary>
    public void OnCloseClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Back();
    }

    /// <summary>
    /// Plays the click sound and opens the hero panel on its PalaceWarriorPlan section.
    /// </summary>
    public void GoToClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.OpenHeroPanel(HeroSectionType.PalaceWarriorPlan);
    }

    /// <summary>
    /// Evaluated on every read, so it follows the current IsAnimation value and the two button
    /// objects as they are at that moment.
    /// </summary>
    public GameObject CloseButtonGameObject
    {
        get
        {
            return IsAnimation
                ? AnimatedCloseButtonGameObject
                : StaticCloseButtonGameObject;
        }
    }
    #endregion
    
    protected override void CreateControls()
    {
        base.CreateControls();

        //достаем данные
        var hero = CoreBase.Game.User.CurrentCity.Hero;
        // The set dictionary is read below with setsCount + 1 as its key, so entries are treated
        // as keyed by slot number starting at 1.
        var heroSetDict = CoreBase.Game.Dictionary.HeroSets;
        int setsCount = hero.Sets.Count;
        //заполняем тексты
        SetTexts(setsCount);

        //зарабатываемых очков сета для следующего слота
        if (setsCount < heroSetDict.Count)
        {
            // Points still missing for the next slot. For example, with 2 sets, entry 3 requiring
            // 5000 points and the hero holding 3200, the result is 1800.
            float valueToNextSlot = heroSetDict[setsCount + 1].RequeredPoints - hero.SetsPoints;
            // If the hero already has more points than the next entry needs, the shortfall is
            // clamped to 0 rather than shown as negative.
            if (valueToNextSlot < 0)
            {
                valueToNextSlot = 0;
            }
            SetDescriptionText(valueToNextSlot);
        }
        else
        {
            // When the hero's set count has reached the dictionary's entry count, there is no next
            // entry to read, so the maximum-reached text is shown instead.
            DescriptionText = Language.SetHero.ReachedMaximumNumberOfSlotsForSetHero;
        }
       
        //звук
        Helper.WaitFrame(50, () => SoundManager.Instance.PlaySoundByName("crown"));

        //загружаем иконку героя I шага с соответствующим скином
        string iconURL = DataHelper.GetHeroSkinIcon(CoreBase.Game.User.CurrentCity.Hero);

        // The texture is loaded without preloading. HeroImage keeps its previous value until the
        // callback runs.
        Bundles.Textures.Load(new LoadWaiter<Texture2D>
        {
            Preload = false,
            sender = this,
            Callback = texture =>
            {
                HeroImage = texture;
            }
        }, iconURL);
    }

    /// <summary>
    /// SlotsText puts the current set count into the localized slots template.
    /// </summary>
    protected virtual void SetTexts(int setsCount)
    {
        CongratulationsText = Language.SetHero.CongratulationsEarl;
        YouReachedText = Language.SetHero.CongratulationsEarl_Available;
        SlotsText = string.Format(Language.SetHero.CongratulationsEarl_SlotsSet, setsCount);
    }

    /// <summary>
    /// The point count is formatted with thousands separators before being placed in the
    /// description template.
    /// </summary>
    protected virtual void SetDescriptionText(float points)
    {
        DescriptionText = string.Format(Language.SetHero.CongratulationsEarl_Text, Helper.FormatNumberWithSeparator(points));
    }
}
