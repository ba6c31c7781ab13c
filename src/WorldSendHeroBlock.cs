/*
 * Drives the world-map block where the player decides whether a city's hero, and its fantom when
 * one exists, goes along on a send. CreateControls resolves the city from Data.CityId into _city,
 * fills the name and image, derives the busy and send flags through UpdateHeroFantom, and
 * subscribes to hero-state and fantom changes that Clean removes again. Every route that changes
 * the choice ends in ToggleSendHero, which keeps SendHero and EffectEnable opposite and raises
 * Changed with the new value. Subclasses supply the concrete control and can override
 * UpdateHeroFantom.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;

public abstract class WorldSendHeroBlock : DynamicControl
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateLevelProperty = new Property<string>();
    private readonly Property<string> _privateLevelValueProperty = new Property<string>();
    private readonly Property<bool> _privateHeroBusyProperty = new Property<bool>();
    private readonly Property<bool> _privateSendHeroProperty = new Property<bool>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateHeroBusyTextProperty = new Property<string>();
    private readonly Property<bool> _privateEffectEnableProperty = new Property<bool>();
    private readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateHeroAndFantomPictogramVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateFantomActivatedProperty = new Property<bool>();
    private readonly Property<string> _privateFantomActivatedTextProperty = new Property<string>();
    private readonly Property<bool> _privateFantomBusyProperty = new Property<bool>();
    /// <summary>
    /// City whose hero is shown; assigned in CreateControls and read afterwards by
    /// UpdateHeroFantom, the hero-state handler and Clean.
    /// </summary>
    protected CityData _city;

    protected WorldSendHeroBlock()
        : base("World/SendHeroBlock")
    {
    }

    /// <summary>
    /// Raised with the current send choice on every ToggleSendHero call and once more at the end of
    /// CreateControls; Clean drops all subscribers.
    /// </summary>
    public event ParameterHandler<bool> Changed;

    #region Properties

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    
    public Property<string> LevelProperty
    {
        get { return _privateLevelProperty; }
    }

    public string Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }
    
    public Property<string> LevelValueProperty
    {
        get { return _privateLevelValueProperty; }
    }

    public string LevelValue
    {
        get { return LevelValueProperty.GetValue(); }
        set { LevelValueProperty.SetValue(value); }
    }

    public Property<bool> HeroBusyProperty
    {
        get { return _privateHeroBusyProperty; }
    }

    public bool HeroBusy
    {
        get { return HeroBusyProperty.GetValue(); }
        set { HeroBusyProperty.SetValue(value); }
    }
    
    public Property<bool> SendHeroProperty
    {
        get { return _privateSendHeroProperty; }
    }

    public bool SendHero
    {
        get { return SendHeroProperty.GetValue(); }
        set { SendHeroProperty.SetValue(value); }
    }
    
    public Property<string> DecriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DecriptionProperty.GetValue(); }
        set { DecriptionProperty.SetValue(value); }
    }
    
    public Property<string> HeroBusyTextProperty
    {
        get { return _privateHeroBusyTextProperty; }
    }

    public string HeroBusyText
    {
        get { return HeroBusyTextProperty.GetValue(); }
        set { HeroBusyTextProperty.SetValue(value); }
    }
    
    public Property<bool> EffectEnableProperty
    {
        get { return _privateEffectEnableProperty; }
    }

    public bool EffectEnable
    {
        get { return EffectEnableProperty.GetValue(); }
        set { EffectEnableProperty.SetValue(value); }
    }
    
    public Property<Texture2D> HeroImageProperty
    {
        get { return _privateHeroImageProperty; }
    }

    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }

    public Property<bool> HeroAndFantomPictogramVisibleProperty
    {
        get { return _privateHeroAndFantomPictogramVisibleProperty; }
    }

    public bool HeroAndFantomPictogramVisible
    {
        get { return HeroAndFantomPictogramVisibleProperty.GetValue(); }
        set { HeroAndFantomPictogramVisibleProperty.SetValue(value); }
    }
    
    public Property<bool> FantomActivatedProperty
    {
        get { return _privateFantomActivatedProperty; }
    }

    public bool FantomActivated
    {
        get { return FantomActivatedProperty.GetValue(); }
        set { FantomActivatedProperty.SetValue(value); }
    }
    
    public Property<string> FantomActivatedTextProperty
    {
        get { return _privateFantomActivatedTextProperty; }
    }

    public string FantomActivatedText
    {
        get { return FantomActivatedTextProperty.GetValue(); }
        set { FantomActivatedTextProperty.SetValue(value); }
    }
    
    public Property<bool> FantomBusyProperty
    {
        get { return _privateFantomBusyProperty; }
    }

    public bool FantomBusy
    {
        get { return FantomBusyProperty.GetValue(); }
        set { FantomBusyProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Ignored while HeroBusy is set; otherwise flips the choice through ToggleSendHero, so Changed
    /// fires, and then plays the click sound.
    /// </summary>
    public void SendClick()
    {
        if (HeroBusy)
        {
            return;
        }

        ToggleSendHero(!SendHero);
        SoundManager.Instance.PlaySoundByName("click_base", false);
    }

    #region Redefined methods
    protected override void CreateControls()
    {
        base.CreateControls();

        // _city has to be assigned first because UpdateHeroFantom and the subscriptions below read
        // it.
        _city = CoreBase.Game.User.GetCity(Data.CityId);
        Name = _city.Hero.Name;
        UpdateHeroFantom();
        SetImage(HeroImageProperty, DataHelper.GetHeroSkinIcon(CoreBase.Game.User.CurrentCity.Hero, 0));

        // UpdateHeroFantom has already raised Changed through ToggleSendHero, so listeners get the
        // starting value a second time here, once name and image are set.
        if (Changed != null)
        {
            Changed(SendHero);
        }

        // Both handlers end in UpdateHeroFantom; Clean removes these same subscriptions through
        // _city.
        _city.Hero.HeroStateChangeEvent += HeroOnHeroStateChangeHandler;
        CoreBase.Game.HeroManager.FantomChanged += HeroManagerOnFantomChanged;
    }

    protected virtual void UpdateHeroFantom()
    {
        // With FantomId 0 only the hero counts: busy when not Home, and sending is preselected
        // exactly when it is free; FantomBusy and HeroBusyText keep whatever values they already
        // had.
        if (_city.Hero.FantomId == 0)
        {
            HeroBusy = _city.Hero.State != HeroStateType.Home;
            ToggleSendHero(!HeroBusy);
            HeroAndFantomPictogramVisible = false;
            FantomActivated = false;
        }
        else
        {
            HeroAndFantomPictogramVisible = true;
            FantomActivated = true;
            FantomActivatedText = Language.Attack_Dialog.FantomItemActivated;

            // With a fantom the block is busy only when both are away; e.g. hero away and fantom
            // Home gives HeroBusy false and FantomBusy false.
            HeroBusy = _city.Hero.State != HeroStateType.Home &&
                       _city.Hero.FantomState != HeroStateType.Home;

            FantomBusy = _city.Hero.FantomState != HeroStateType.Home;

            // Sending is preselected unless both hero and fantom are away.
            ToggleSendHero(!HeroBusy || !FantomBusy);

            HeroBusyText = Language.Attack_Dialog.HeroOrFantomNotInTown;
        }
    }
    
    /// <summary>
    /// Switches every UISprite under the component, inactive ones included, to the "Unlit/BW"
    /// shader, or with make false sets each shader to null. When making BW, the loop stops at the
    /// first sprite already using a shader of that name, so sprites after it in the array are left
    /// as they are.
    /// </summary>
    protected static void MakeTransformBw(Component transform, bool make = true)
    {
        UISprite[] sprites = transform.GetComponentsInChildren<UISprite>(true);
        Shader bwShader = Shader.Find("Unlit/BW");
        for (int i = 0; i < sprites.Length; i++)
        {
            UISprite sprite = sprites[i];
            if (make)
            {
                if (sprite.shader != null &&
                    sprite.shader.name == bwShader.name)
                {
                    break;
                }
                sprites[i].shader = bwShader;
            }
            else
            {
                sprites[i].shader = null;
            }
        }
    }
    #endregion

    #region IDisposable Members
    /// <summary>
    /// Unsubscribes through the same _city used in CreateControls, then clears Changed after base
    /// cleanup so no listener outlives the control.
    /// </summary>
    public override void Clean()
    {
        _city.Hero.HeroStateChangeEvent -= HeroOnHeroStateChangeHandler;
        CoreBase.Game.HeroManager.FantomChanged -= HeroManagerOnFantomChanged;

        base.Clean();
        Changed = null;
    }
    #endregion

    /// <summary>
    /// SendHero and EffectEnable are always set opposite, and Changed fires even when the value is
    /// unchanged.
    /// </summary>
    public void ToggleSendHero(bool send)
    {
        SendHero = send;
        EffectEnable = !send;

        if (Changed != null)
        {
            Changed(send);
        }
    }
    
    /// <summary>
    /// The parameter is not used; state is read from _city.Hero. The hero-only result is applied
    /// first, then UpdateHeroFantom recomputes it, so with a fantom the first values are replaced
    /// and Changed fires twice.
    /// </summary>
    private void HeroOnHeroStateChangeHandler(HeroStateType heroStateType)
    {
        HeroBusy = _city.Hero.State != HeroStateType.Home;
        ToggleSendHero(!HeroBusy);

        UpdateHeroFantom();
    }
    
    /// <summary>
    /// A fantom change rebuilds the same flags as at start-up.
    /// </summary>
    private void HeroManagerOnFantomChanged()
    {
        UpdateHeroFantom();
    }
}
