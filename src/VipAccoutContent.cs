/*
 * Builds the VIP account screen as one scroll holding the description, levels and status blocks
 * separated by overridable spacing. It refreshes the levels and status blocks whenever
 * VipStatusManager reports a change.
 */
using UnityEngine;

public class VipAccoutContent : VerticalDynamicContent
{
    protected Scroll _scroll;
    protected VipDescriptionBlock _vipDescriptionBlock;
    protected VipLevelsBlock _vipLevelsBlock;
    protected VipStatusBlock _vipStatusBlock;

    public VipAccoutContent()
        : base("EmptyControl", 768)
    {
    }

    /// <summary>
    /// Returns a new Point with width 768 and zeros for the other values, whatever the content
    /// holds.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            Point p = new Point(768, 0, 0);
            return p;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Must run first, because it creates _scroll, which every later step adds to.
        AddScrollAndDescriptionBlock();

        AddAfterDescriptionBlockSpacing();

        _vipLevelsBlock = IoCSetup.Resolve<VipLevelsBlock>();
        _scroll.AddChild(_vipLevelsBlock);

        AddVipLevelsBlockSpacing();

        _vipStatusBlock = IoCSetup.Resolve<VipStatusBlock>();
        _scroll.AddChild(_vipStatusBlock);

        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    protected virtual void AddAfterDescriptionBlockSpacing()
    {
        _scroll.AddChild(new SpacingControl(0, 6));
    }

    protected virtual void AddVipLevelsBlockSpacing()
    {
        _scroll.AddChild(new SpacingControl(0, 6));
    }

    protected virtual void AddBeforeVipDescriptionSpacing()
    {
        _scroll.AddChild(new SpacingControl(0, 6));
    }

    protected virtual void AddScrollAndDescriptionBlock()
    {
        _scroll = new Scroll();
        this.AddChild(_scroll);

        _vipDescriptionBlock = new VipDescriptionBlock();
        AddBeforeVipDescriptionSpacing();
        _scroll.AddChild(_vipDescriptionBlock);
    }

    /// <summary>
    /// Both blocks refresh from the new status before the layout is updated.
    /// </summary>
    private void VipStatusChangedHandler(VipStatusData data)
    {
        _vipStatusBlock.UpdateBlock();
        _vipLevelsBlock.UpdateBlock();
        Update();
    }
}
