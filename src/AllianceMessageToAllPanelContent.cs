//Alliance/Windows/Panels/AllianceMessageToAllPanelContent.cs

using Data;

/// <summary>
/// Flexible-size container with a background, holding the message form resolved from the IoC
/// container.
/// </summary>
public class AllianceMessageToAllPanelContent : DynamicControl
{
    public AllianceMessageToAllPanelContent()
        : base("EmptyControlWithBackground")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        AddTopSpacing();
        AddChild(IoCSetup.Resolve<AllianceMessageToAllControl>());
    }

    /// <summary>
    /// Overridable hook that adds a 14-unit gap above the form; it runs before the form is added.
    /// </summary>
    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(14));
    }
}
