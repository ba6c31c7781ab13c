/*
 * Binds a tutorial control to data. Each update copies "text" and "btnCaption" into two
 * data-binding properties and rewires ContinueClicked to the "action" taken from the data.
 * ContinueClick raises that event, so the bound action runs when the continue control is used.
 */
using EZDataBinding;
using UnityEngine;

public class TutorialContent : DynamicControl
{
    public event System.Action ContinueClicked;

    /// <summary>
    /// Remembers the action subscribed last, so the next update can remove it before adding the new
    /// one.
    /// </summary>
    private System.Action _boundAction;

    /// <summary>
    /// Backing store for the button caption; ContinueCaptionProperty exposes it for binding.
    /// </summary>
    private readonly EZData.Property<string> _privateContinueCaptionProperty = new EZData.Property<string>();

    public TutorialContent()
        : base("Tutorial/TutorialDialogControl")
    {
    }

    public EZData.Property<string> ContinueCaptionProperty
    {
        get { return _privateContinueCaptionProperty; }
    }

    public string ContinueCaption
    {
        get { return ContinueCaptionProperty.GetValue(); }
        set { ContinueCaptionProperty.SetValue(value); }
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

    public virtual void ContinueClick()
    {
        // With no action subscribed, a click does nothing.
        if (ContinueClicked != null)
        {
            ContinueClicked();
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        DescriptionText = Data.Get<string>("text");
        ContinueCaption = Data.Get<string>("btnCaption");

        // Replaces the handler bound by the previous update, so one click calls the action once.
        ContinueClicked -= _boundAction;
        // If the data holds no action, nothing gets subscribed, because adding null to an event
        // leaves it unchanged.
        _boundAction = Data.Get<System.Action>("action");
        ContinueClicked += _boundAction;
    }
}
