/*
 * Previous and next navigation buttons for news. Two bindable flags let the view enable each
 * button, and the click methods play a click sound and raise PrevClicked or NextClicked.
 */
using EZData;

public class NewsNavigationBlock : DynamicControl
{
    private readonly Property<bool> _privateIsPrevEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateIsNextEnabledProperty = new Property<bool>();

    public NewsNavigationBlock()
        : base("News/NewsNavigation")
    {
    }

    public event EmptyHandler PrevClicked;

    public event EmptyHandler NextClicked;

    public Property<bool> IsPrevEnabledProperty
    {
        get { return _privateIsPrevEnabledProperty; }
    }

    /// <summary>
    /// Nothing in this class sets these flags; the owner of the block must update them.
    /// </summary>
    public bool IsPrevEnabled
    {
        get
        {
            return IsPrevEnabledProperty.GetValue();
        }
        set
        {
            IsPrevEnabledProperty.SetValue(value);
        }
    }

    public Property<bool> IsNextEnabledProperty
    {
        get { return _privateIsNextEnabledProperty; }
    }

    public bool IsNextEnabled
    {
        get
        {
            return IsNextEnabledProperty.GetValue();
        }
        set
        {
            IsNextEnabledProperty.SetValue(value);
        }
    }

    public void PrevClick()
    {
        // The sound plays only when a handler is subscribed; with no subscriber a click does
        // nothing at all.
        if (PrevClicked != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
            PrevClicked();
        }
    }

    public void NextClick()
    {
        // Same rule as PrevClick: no subscriber means no sound and no event.
        if (NextClicked != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
            NextClicked();
        }
    }
}
