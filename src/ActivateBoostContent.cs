/*
 * Shows the body of a dialog that asks to replace an already active boost of the same category. It
 * also shows a live countdown, a progress fraction and the boost icon. CreateControls reads the
 * boost type from the control's data and starts a one-second coroutine on PanelManager's instance.
 * That coroutine calls UpdateData, which pulls the user's current boost of that type and refreshes
 * the bound properties. Clean must run to stop the coroutine. Yes closes the panel and then raises
 * YesClicked, while No closes it and plays a cancel sound.
 */
using System;
using System.Collections;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

class ActivateBoostContent : DynamicControl
{
    /// <summary>
    /// Boost category read from data in CreateControls. UpdateData looks it up both in the user's
    /// boosts and in the boost-type dictionary.
    /// </summary>
    private BoostType _type;
    /// <summary>
    /// Held so Clean can pass the same enumerator to StopCoroutine; a newly created one would not
    /// stop the running loop.
    /// </summary>
    private IEnumerator _updateCoroutine;

    /// <summary>
    /// Raised by YesClick after the panel is closed. ActivateBoostDialog attaches the caller's
    /// action here.
    /// </summary>
    public event Action YesClicked; 

    private readonly Property<string> _privateTextProperty = new Property<string>();
    
    public Property<string> TextProperty
    {
        get
        {
            return this._privateTextProperty;
        }
    }
    
    public string Text
    {
        get
        {
            return this.TextProperty.GetValue();
        }
        set
        {
            this.TextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateQuestionTextProperty = new Property<string>();
    
    public Property<string> QuestionTextProperty
    {
        get
        {
            return this._privateQuestionTextProperty;
        }
    }
    
    public string QuestionText
    {
        get
        {
            return this.QuestionTextProperty.GetValue();
        }
        set
        {
            this.QuestionTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateYesButtonTextProperty = new Property<string>();
    
    public Property<string> YesButtonTextProperty
    {
        get
        {
            return this._privateYesButtonTextProperty;
        }
    }
    
    public string YesButtonText
    {
        get
        {
            return this.YesButtonTextProperty.GetValue();
        }
        set
        {
            this.YesButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateNoButtonTextProperty = new Property<string>();
    
    public Property<string> NoButtonTextProperty
    {
        get
        {
            return this._privateNoButtonTextProperty;
        }
    }
    
    public string NoButtonText
    {
        get
        {
            return this.NoButtonTextProperty.GetValue();
        }
        set
        {
            this.NoButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    
    public Property<string> RemainingTimeProperty
    {
        get
        {
            return this._privateRemainingTimeProperty;
        }
    }
    
    public string RemainingTime
    {
        get
        {
            return this.RemainingTimeProperty.GetValue();
        }
        set
        {
            this.RemainingTimeProperty.SetValue(value);
        }
    }

    private readonly Property<double> _privateTimeSecondsProperty = new Property<double>();
    
    public Property<double> TimeSecondsProperty
    {
        get
        {
            return this._privateTimeSecondsProperty;
        }
    }
    
    public double TimeSeconds
    {
        get
        {
            return this.TimeSecondsProperty.GetValue();
        }
        set
        {
            // Keeps the formatted RemainingTime text in step with the raw seconds, so callers set
            // only TimeSeconds.
            RemainingTime = Helper.SecondsToString(value, " ");
            this.TimeSecondsProperty.SetValue(value);
        }
    }

    private readonly Property<float> _privateProgressProperty = new Property<float>();
    
    public Property<float> ProgressProperty
    {
        get
        {
            return this._privateProgressProperty;
        }
    }
    
    public float Progress
    {
        get
        {
            return this.ProgressProperty.GetValue();
        }
        set
        {
            this.ProgressProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    
    public Property<Texture2D> IconTextureProperty
    {
        get
        {
            return this._privateIconTextureProperty;
        }
    }
    
    public Texture2D IconTexture
    {
        get
        {
            return this.IconTextureProperty.GetValue();
        }
        set
        {
            this.IconTextureProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Fills the fixed localized texts. The per-boost values arrive later through UpdateData.
    /// </summary>
    public ActivateBoostContent()
        : base("ActivateBoostContent")
    {
        Text = Language.Boosts.YouHaveActiveBoostOfThisCategory;
        QuestionText = Language.Boosts.YouSureYouWantToActivateNewBoost;
        YesButtonText = Language.Common.Yes;
        NoButtonText = Language.Common.Noo;
    }

    protected virtual void OnYesClicked()
    {
        var handler = YesClicked;
        if (handler != null) handler();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Data must carry a boostType entry before controls are created, because the coroutine
        // started below uses it on its first step.
        _type = Data.Get<BoostType>("boostType");
        _updateCoroutine = UpdateCoroutine();
        PanelManager.Instance.StartCoroutine(_updateCoroutine);
    }

    public override void Clean()
    {
        base.Clean();
        // Stops the coroutine started in CreateControls; without this, UpdateData would keep
        // running every second after the control is cleaned.
        PanelManager.Instance.StopCoroutine(_updateCoroutine);
        _updateCoroutine = null;
    }

    /// <summary>
    /// Loops until stopped, refreshing once at once and then every second of scaled game time.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            UpdateData();
            yield return new WaitForSeconds(1f);
        }
    }

    public void UpdateData()
    {
        BoostData boost;
        // If the user no longer has a boost of this type, the previous values stay on screen.
        if (!CoreBase.Game.User.Boosts.TryGetValue(_type, out boost)) return;
        TimeSeconds = boost.RemainingTime;
        // Fraction elapsed: remaining equal to total gives 0, and remaining zero gives 1. A zero
        // total yields 0 instead of dividing by zero.
        Progress = boost.TotalTime != 0 ? 1 - (boost.RemainingTime / boost.TotalTime) : 0;
        DictionaryInfo.Item boostItem;
        // Prefers the icon of the specific boost item. When that item id is not in the dictionary,
        // it falls back to the boost type's generic icon path.
        if (CoreBase.Game.Dictionary.Items.TryGetValue(boost.BoostItemId, out boostItem))
        {
            SetImage(IconTextureProperty, boostItem.IconURL);
        }
        else
        {
            string path = CoreBase.Game.Dictionary.BoostTypes[_type].IconPath;
            SetImage(IconTextureProperty, path);
        }
    }

    public void YesClick() 
    {
        // Back runs before the event, so YesClicked subscribers act with this panel already
        // closed.
        PanelManager.Back();
        OnYesClicked();
    }

    public void NoClick()
    {
        PanelManager.Back();
        SoundManager.Instance.PlaySoundByName("action_canceled", string.Empty);
    }
}
