/// <summary>
/// Captioned panel for promo-code activation; it sets the localized caption and places the promo
/// content inside a background child.
/// </summary>
public class PromocodePanel : CaptionPanel
{
    private BackgroundControl _bg;
    private PromocodeContent _content;

    public PromocodePanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.PromoCode.ActivationPromoCodeCaption;

        _bg = new BackgroundControl();
        AddChild(_bg);

        _content = new PromocodeContent();
        _bg.AddChild(_content);
    }
}
