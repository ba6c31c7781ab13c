/*
 * Holds the two progress views of a hospital queue and shows exactly one of them at a time.
 * Visibility notices from the over-progress block are forwarded through ChangeVisibility so the
 * owner can recompute which one to show.
 */
using EZData;

public class HospitalProgressContent : DynamicControl
{
    /// <summary>
    /// Raised by UpdateVisibility; when it is null, nothing happens.
    /// </summary>
    public EmptyHandler ChangeVisibility;
    
    protected HospitalUnderProgressBlock _hospitalUnderProgressBlock;

    private HospitalOverProgressBlock _hospitalOverProgressBlock;

    public HospitalProgressContent() : base("EmptyControl")
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _hospitalUnderProgressBlock = IoCSetup.Resolve<HospitalUnderProgressBlock>();
        AddChild(_hospitalUnderProgressBlock);

        _hospitalOverProgressBlock = new HospitalOverProgressBlock();
        _hospitalOverProgressBlock.VisibilityHandler += UpdateVisibility;
        AddChild(_hospitalOverProgressBlock);
    }

    public void UpdateVisibility()
    {
        if (ChangeVisibility != null)
        {
            ChangeVisibility();
        }
    }
    
    /// <summary>
    /// True shows the over-progress block, with its speed-up and cancel, in place of the under-progress block.
    /// </summary>
    public virtual void SetVisibility(bool value)
    {
        _hospitalUnderProgressBlock.Visible = !value;
        _hospitalOverProgressBlock.Visible = value;
    }
}
