/// <summary>
/// Captioned panel that sets the localized gifts caption and hosts the promo reward content.
/// </summary>
public class PromocodeRewardPanel : CaptionPanel
{
    private PromocodeRewardContent _content;

    public PromocodeRewardPanel()
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.PromoCode.YouGotGiftsCaption;

        _content = new PromocodeRewardContent();
        AddChild(_content);
    }
}
