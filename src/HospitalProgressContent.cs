using EZData;

public class HospitalProgressContent : DynamicControl
{
    public EmptyHandler ChangeVisibility;
    
    protected HospitalUnderProgressBlock _hospitalUnderProgressBlock;

    public HospitalProgressContent() : base("EmptyControl")
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _hospitalUnderProgressBlock = IoCSetup.Resolve<HospitalUnderProgressBlock>();
        AddChild(_hospitalUnderProgressBlock);
    }

    public void UpdateVisibility()
    {
        if (ChangeVisibility != null)
        {
            ChangeVisibility();
        }
    }
    
    /// <summary>
    /// Inverted: true hides the under-progress block.
    /// </summary>
    public virtual void SetVisibility(bool value)
    {
        _hospitalUnderProgressBlock.Visible = !value;
    }
}
