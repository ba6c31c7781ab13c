/// <summary>
/// Plays the promo window sound and stacks the instructions block above the promo entry block, with
/// a spacing control of 20 before them and one of 10 between them.
/// </summary>
public class PromocodeContent : DynamicControl
{
    private InstructionsBlock _instructions;
    private EnterPromocodeBlock _enterPromoBlock;

    public PromocodeContent()
        :base(null)
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SoundManager.Instance.PlaySoundByName("promo_window");

        AddChild(new VBorderSpacingControl(20));

        _instructions = new InstructionsBlock();
        AddChild(_instructions);

        AddChild(new VBorderSpacingControl(10));

        _enterPromoBlock = new EnterPromocodeBlock();
        AddChild(_enterPromoBlock);
    }
}
