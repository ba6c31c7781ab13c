/*
 * Defines an abstract progress panel, loaded from "Blocks/Progress" by default. Its icon, texts,
 * remaining-time string, scroll value, and cancel, boost, free-boost and help buttons are exposed
 * as bindable Property objects. The constructor fills in localized button texts and the title, and
 * turns free boost and help off. On each frame while visible, FrameUpdate calls the
 * UpdateProgressTime hook, where a subclass can refresh time and progress. The click methods are
 * empty hooks as well.
 */
using System;
using EZData;
using UnityEngine;
using static Language;

public abstract class ProgressBlock : BaseBlock
{
    protected ProgressBlock(string prefabName = "Blocks/Progress")
        : base(prefabName)
    {
        // These setters work inside the constructor because the Property fields come from field
        // initializers, which C# runs before the base constructor is called.
        CancelButtonText = Common.Cancel;
        BoostButtonText = Common.SpeedUp;
        FreeBoostButtonText = Common.FreeOfCharge;
        // This is the default title; a subclass can replace it after construction.
        Title = Language.SpeedUpProcess_Dialog.ProgressOfPerformance;
        FreeBoostEnabled = false;
        HelpEnabled = false;
    }
    
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty;}
    }
    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty;}
    }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty;}
    }
    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    public Property<string> TimeLeftProperty
    {
        get { return _privateTimeLeftProperty;}
    }
    public string TimeLeft
    {
        get { return TimeLeftProperty.GetValue(); }
        set { TimeLeftProperty.SetValue(value); }
    }
    
    private readonly Property<double> _privateTimeSecondsProperty = new Property<double>();
    public Property<double> TimeSecondsProperty
    {
        get { return _privateTimeSecondsProperty;}
    }
    /// <summary>
    /// The setter formats the seconds into TimeLeft first and then stores the raw value, so both
    /// bindings change together. Writing TimeSecondsProperty directly leaves TimeLeft unchanged.
    /// </summary>
    public double TimeSeconds
    {
        get { return TimeSecondsProperty.GetValue(); }
        set
        {
            TimeLeft = Helper.SecondsToString(value, " ");
            TimeSecondsProperty.SetValue(value);
        }
    }
    
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();
    public Property<float> ScrollValueProperty
    {
        get { return _privateScrollValueProperty;}
    }
    /// <summary>
    /// The value is stored exactly as given; this class does not derive it from TimeSeconds.
    /// </summary>
    public float ScrollValue
    {
        get { return ScrollValueProperty.GetValue(); }
        set { ScrollValueProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty;}
    }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();
    public Property<bool> FreeBoostEnabledProperty
    {
        get { return _privateFreeBoostEnabledProperty;}
    }
    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
    }
    
    /// <summary>
    /// This is the only flag here whose Property is created with the argument true, and the
    /// constructor does not change it. FreeBoostEnabled and HelpEnabled, by contrast, are set to
    /// false.
    /// </summary>
    private readonly Property<bool> _privateCancelEnabledProperty = new Property<bool>(true);
    public Property<bool> CancelEnabledProperty
    {
        get { return _privateCancelEnabledProperty;}
    }
    public bool CancelEnabled
    {
        get { return CancelEnabledProperty.GetValue(); }
        set { CancelEnabledProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    public Property<bool> HelpEnabledProperty
    {
        get { return _privateHelpEnabledProperty;}
    }
    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    public Property<string> CancelButtonTextProperty
    {
        get { return _privateCancelButtonTextProperty;}
    }
    public string CancelButtonText
    {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateBoostButtonTextProperty = new Property<string>();
    public Property<string> BoostButtonTextProperty
    {
        get { return _privateBoostButtonTextProperty;}
    }
    public string BoostButtonText
    {
        get { return BoostButtonTextProperty.GetValue(); }
        set { BoostButtonTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateFreeBoostButtonTextProperty = new Property<string>();
    public Property<string> FreeBoostButtonTextProperty
    {
        get { return _privateFreeBoostButtonTextProperty;}
    }
    public string FreeBoostButtonText
    {
        get { return FreeBoostButtonTextProperty.GetValue(); }
        set { FreeBoostButtonTextProperty.SetValue(value); }
    }
    
    private readonly Property<GameObject> _privateFreeBoostButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> FreeBoostButtonGameObjectProperty
    {
        get { return _privateFreeBoostButtonGameObjectProperty;}
    }
    /// <summary>
    /// Both boost buttons are exposed as GameObjects, so code can reach their scene objects as well
    /// as their texts.
    /// </summary>
    public GameObject FreeBoostButtonGameObject
    {
        get { return FreeBoostButtonGameObjectProperty.GetValue(); }
        set { FreeBoostButtonGameObjectProperty.SetValue(value); }
    }
    
    private readonly Property<GameObject> _privateBoostButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> BoostButtonGameObjectProperty
    {
        get { return _privateBoostButtonGameObjectProperty;}
    }
    public GameObject BoostButtonGameObject
    {
        get { return BoostButtonGameObjectProperty.GetValue(); }
        set { BoostButtonGameObjectProperty.SetValue(value); }
    }

    public virtual void CancelClick() { }
    public virtual void BoostClick() { }
    public virtual void FreeBoostClick() { }
    public virtual void HelpClick() { }
    /// <summary>
    /// Helpable is not virtual, so through this type it always reads false. IsHelpAvailable can be
    /// overridden.
    /// </summary>
    protected bool Helpable { get { return false; } }
    public virtual bool IsHelpAvailable { get { return false; } }
    
    /// <summary>
    /// Runs the base update first, then skips all progress work while the block is hidden.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        if (!Visible)
            return;

        UpdateProgressTime();
    }

    /// <summary>
    /// Empty here. An override runs once per visible frame and is the place to refresh TimeSeconds
    /// or ScrollValue.
    /// </summary>
    protected virtual void UpdateProgressTime() { }
}
