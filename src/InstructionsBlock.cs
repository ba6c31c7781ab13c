/*
 * Shows promo-code instructions as a title and body text, both set from localized strings in the
 * constructor and exposed as bindable properties for the "Promocode/InstructionsBlock" view.
 */
using EZData;

public class InstructionsBlock : DynamicControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateInstructionTextProperty = new Property<string>();

    public InstructionsBlock()
        : base("Promocode/InstructionsBlock")
    {
        // Both values are set only here; nothing else in the class changes them.
        Title = Language.PromoCode.ActivationPromoCodeInstructions;
        InstructionText = Language.PromoCode.ActivationPromoCodeInstructions_Text;
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    public Property<string> InstructionTextProperty
    {
        get { return _privateInstructionTextProperty; }
    }

    public string InstructionText
    {
        get
        {
            return InstructionTextProperty.GetValue();
        }
        set
        {
            InstructionTextProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

    }
}
