/*
 * Caption bar with a bindable title and close-button object. Back and close clicks play a sound
 * and then either raise a subscriber's event or fall back to PanelManager navigation. Clean and
 * Pooled clear the event subscribers so a reused instance keeps no old handlers.
 */
using EZData;
using UnityEngine;

// контрол, отображаемый всегда, на все панели, отображает заголовок и кнопки закрытия и назад
public class PanelCaptionControl : DynamicControl
{
    public event EmptyHandler BackClickEvent;
    public event EmptyHandler CloseClickEvent;

    public bool BackOnClose { get; set; } 

    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }
    public virtual string Text
    {
        get { return this.TextProperty.GetValue(); }
        set { this.TextProperty.SetValue(value); }
    }

    private readonly Property<GameObject> _privateCloseButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> CloseButtonGameObjectProperty
    {
        get { return _privateCloseButtonGameObjectProperty; }
    }
    public GameObject CloseButtonGameObject
    {
        get { return this.CloseButtonGameObjectProperty.GetValue(); }
        set { this.CloseButtonGameObjectProperty.SetValue(value); }
    }
    
    public PanelCaptionControl()
        : base("PanelCaption")
    {

        BackOnClose = false;
    }

    /// <summary>
    /// Without a subscriber, BackOnClose chooses Back over CloseAll. A subscriber replaces both.
    /// </summary>
    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");

        if (CloseClickEvent == null)
        {
            if(BackOnClose)
            {
                PanelManager.Back();
            }
            else 
            {
                PanelManager.CloseAll();
            }
        }
        else
        {
            CloseClickEvent();
        }        
    }

    public void Unclick()
    {
        SoundManager.Instance.PlaySoundByName("uniclick", string.Empty);
    }

    public void BackClick()
    {
        // Ignored, with no sound, while a panel is opening or this panel is being cleaned.
        if (PanelManager.Instance.IsPanelOpening || IsPanelCleaning) 
            return;
        
        SoundManager.Instance.PlaySoundByName("window_close");

        if (BackClickEvent == null)
        {
            PanelManager.Back();
        }
        else
        {
            BackClickEvent();
        }
    }

    public override void Clean()
    {
        base.Clean();

        BackClickEvent = null;
        CloseClickEvent = null;
    }

    /// <summary>
    /// Also resets BackOnClose to false, matching the constructor.
    /// </summary>
    public override void Pooled()
    {
        base.Pooled();

        BackClickEvent = null;
        CloseClickEvent = null;
        BackOnClose = false;
    }
}
