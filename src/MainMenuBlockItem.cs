/*
 * A single main-menu tile holding a label, an icon loaded from the MainMenu resources, a
 * pressed-state flag and, for id 2, an unread-news badge. Its id is fixed at construction and
 * handed to OnClickEvent on click. Press start and end toggle ClickEffectEnable, which starts off.
 */
using Data;
using EZData;
using UnityEngine;

public class MainMenuBlockItem : DynamicControl
{
    /// <summary>
    /// Takes the tile's id, which MainMenuBlock sets to the tile's position in its arrays.
    /// </summary>
    public delegate void OnClickDel(int id);

    private readonly int _id;

    /// <summary>
    /// MainMenuBlock adds its handler with += right after constructing the tile.
    /// </summary>
    public OnClickDel OnClickEvent;

    private readonly Property<string> _privateLabelProperty = new Property<string>();
    
    public Property<string> LabelProperty
    {
        get
        {
            return this._privateLabelProperty;
        }
    }
    
    public string Label
    {
        get
        {
            return this.LabelProperty.GetValue();
        }
        set
        {
            this.LabelProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateIconSourceProperty = new Property<Texture2D>();
    
    public Property<Texture2D> IconSourceProperty
    {
        get
        {
            return this._privateIconSourceProperty;
        }
    }
    
    public Texture2D IconSource
    {
        get
        {
            return this.IconSourceProperty.GetValue();
        }
        set
        {
            this.IconSourceProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    
    public Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return this._privateClickEffectEnableProperty;
        }
    }
    
    public bool ClickEffectEnable
    {
        get
        {
            return this.ClickEffectEnableProperty.GetValue();
        }
        set
        {
            this.ClickEffectEnableProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateNumIndicatorVisibleProperty = new Property<bool>();
    
    public Property<bool> NumIndicatorVisibleProperty
    {
        get
        {
            return this._privateNumIndicatorVisibleProperty;
        }
    }
    
    public bool NumIndicatorVisible
    {
        get
        {
            return this.NumIndicatorVisibleProperty.GetValue();
        }
        set
        {
            this.NumIndicatorVisibleProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateNewsCountProperty = new Property<int>();
    
    public Property<int> NewsCountProperty
    {
        get
        {
            return this._privateNewsCountProperty;
        }
    }
    
    public int NewsCount
    {
        get
        {
            return this.NewsCountProperty.GetValue();
        }
        set
        {
            this.NewsCountProperty.SetValue(value);
        }
    }
    
    public MainMenuBlockItem(int id, string text, string spriteName)
        : base("MainMenu/MainMenuBlockItem")
    {
        this._id = id;
        this.Label = text;
        // Sprite names are resource paths relative to the MainMenu folder.
        this.SetImageFromResource(this.IconSourceProperty, "MainMenu/" + spriteName);
        this.ClickEffectEnable = false;
        // Id 2 is the News entry in MainMenuBlock's arrays. The badge shows only when the unread
        // count read here is above zero, and this class sets it once without refreshing it later.
        if (id == 2)
        {
            // With no news status loaded, NewsCount is left as it was.
            if (CoreBase.Game.NewsStatusData != null)
            {
                this.NewsCount = CoreBase.Game.NewsStatusData.NotReadedCount;
            }
            this.NumIndicatorVisible = NewsCount > 0;
        }
    }

    /// <summary>
    /// Passes the stored id so one handler serves every tile.
    /// </summary>
    public void ClickHandler()
    {
        OnClickEvent(this._id);
    }

    /// <summary>
    /// PressStart and PressEnd bracket a press, showing the click effect only while it is held.
    /// </summary>
    public void PressStart()
    {
        this.ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        this.ClickEffectEnable = false;
    }
}
