/*
 * Binding context for one notification: its text, an optional list of presents with a flag, an id
 * and a sound name. The bound properties are private, and the public wrappers read and write
 * through them. DoExpired lets whoever holds the item tell its subscribers that the notification
 * has expired.
 */
using System;
using System.Collections.Generic;
using EZData;

public class NotificatonItem : Context
{
    /// <summary>
    /// Raised only through DoExpired.
    /// </summary>
    public event EmptyHandler Expired;

    #region TextProperty

    private readonly Property<String> _privateTextProperty = new Property<String>();

    private Property<String> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    #endregion

    #region PresentsListProperty

    /// <summary>
    /// Holds the present entries shown with the notification; IsPresent is stored separately and is
    /// not derived from this list.
    /// </summary>
    private readonly Property<List<Data.PresentData>> _privatePresentsList = new Property<List<Data.PresentData>>();

    private Property<List<Data.PresentData>> PresentsListProperty
    {
        get
        {
            return _privatePresentsList;
        }
    }

    #endregion

    #region IsPresentProperty

    private readonly Property<bool> _privateIsPresentProperty = new Property<bool>();

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }

        set
        {
            TextProperty.SetValue(value);
        }
    }

    public List<Data.PresentData> PresentsList
    {
        get
        {
            return PresentsListProperty.GetValue();
        }

        set
        {
            PresentsListProperty.SetValue(value);
        }
    }

    private Property<bool> IsPresentProperty
    {
        get
        {
            return _privateIsPresentProperty;
        }
    }

    public bool IsPresent
    {
        get
        {
            return IsPresentProperty.GetValue();
        }

        set
        {
            IsPresentProperty.SetValue(value);
        }
    }

    #endregion

    public Int32 Id { get; set; }

    public String Sound { get; set; }

    /// <summary>
    /// Does nothing when no handler is subscribed; otherwise it calls every Expired subscriber.
    /// </summary>
    public void DoExpired()
    {
        if (Expired != null)
        {
            Expired();
        }
    }
}
