/// <summary>
/// Tab page that lays out borders and spacing around a scroll holding one WonderInfoPanelControl
/// resolved from IoCSetup. It rebuilds everything when the world location in its data changes.
/// </summary>
public class WonderInfoTabContent : DynamicControl
{
    private Scroll _scroll;

    public WonderInfoTabContent(string prefabName = "EmptyControlWithBackground")
        : base(prefabName)
    {
    }

    /// <summary>
    /// Empty by default. Subclasses override the border and spacing hooks, which CreateControls
    /// calls in layout order.
    /// </summary>
    protected virtual void AddTopBorder()
    {
    }

    protected virtual void AddTopSapcing()
    {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20));
    }

    protected virtual void AddScrollSapcing()
    {
        _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(50));
    }

    protected virtual void AddBottomSapcing()
    {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17));
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        this.IsFlexibleHeight = (this.IsFlexibleWidth = true);
        AddTopBorder();
        AddTopSapcing();
        // Scroll spacing is added after the panel, so _scroll must be assigned here before
        // AddScrollSapcing runs.
        this.AddChild<Scroll>(_scroll = new Scroll());
        _scroll.AddChild(IoCSetup.Resolve<WonderInfoPanelControl>());
        AddScrollSapcing();
        AddBottomSapcing();
        Data.WorldLocationChanged += WorldLocationChangedHandler;
    }

    private void WorldLocationChangedHandler(
        Data.WorldLocationData prev,
        Data.WorldLocationData next)
    {
        // Rebuilds under a lock: the children are cleared and the handler removed before
        // CreateControls subscribes it again, which keeps a single subscription.
        LockUpdate(true);
        CleanChilds();
        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
        CreateControls();
        LockUpdate(false);
    }

    public override void Clean()
    {
        base.Clean();
        if (this.Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
    }
}
