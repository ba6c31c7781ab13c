/*
 * Bindable "load more" control: EZData properties hold a waiting flag and two captions, and Click
 * re-raises the parameterless Clicked event.
 */
using EZData;

public class LoadMoreControl : DynamicControl
{
    public event EmptyHandler Clicked;

    /// <summary>
    /// Each plain property reads and writes through its Property object, so bound views see every
    /// change.
    /// </summary>
    private readonly Property<bool> _privateIsWaitingProperty = new Property<bool>();
    public Property<bool> IsWaitingProperty
    {
        get { return _privateIsWaitingProperty; }
    }
    public bool IsWaiting
    {
        get { return this.IsWaitingProperty.GetValue(); }
        set { this.IsWaitingProperty.SetValue(value); }
    }    
    
    private readonly Property<string> _privateShowMoreTextProperty = new Property<string>();
    public Property<string> ShowMoreTextProperty
    {        
        get { return _privateShowMoreTextProperty; }
    }    
    public string ShowMoreText
    {
        get { return this.ShowMoreTextProperty.GetValue(); }
        set { this.ShowMoreTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateLoadingTextProperty = new Property<string>();
    public Property<string> LoadingTextProperty
    {
        get { return _privateLoadingTextProperty; }
    }
    public string LoadingText
    {
        get { return this.LoadingTextProperty.GetValue(); }
        set { this.LoadingTextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// A null or empty prefab falls back to "Common/LoadMoreControl".
    /// </summary>
    public LoadMoreControl(string showMoreText, string loadingText, string prefab = null)
    : base(!string.IsNullOrEmpty (prefab) ? prefab : "Common/LoadMoreControl")
    {
        ShowMoreText = showMoreText;
        LoadingText = loadingText;
    }

    public void Click()
    {
        // With no subscriber, a click does nothing.
        if (Clicked != null)
        {
            Clicked();
        }
    }
}
