/// <summary>
/// Shop cell that loads the item's image but hides both its buy button and its price.
/// </summary>
public class BankOnlyItem : ShopItem
{
    public BankOnlyItem()
        : base("BankOnlyItem")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        LoadImage();
    }

    protected override void InitVisibility()
    {
        BuyButtonVisible = false;
        PriceVisible = false;
    }
}
