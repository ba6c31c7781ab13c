/// <summary>
/// Shows progress for gem fusing. Speedup and free completion both target the current city, using
/// the timer key and the craft key respectively. Clicking the icon, when data exists, opens the
/// general jewelry craft panel rather than one for this item.
/// </summary>
public class JewelCraftProgressItem : ProgressItem
{
    public Data.JewelCraftData Data { get; private set; }

    public JewelCraftProgressItem(Data.JewelCraftData data) : base(data)
    {
        Data = data;
        _checkFreeAcceleration = true;
        ActionName = Language.City_Dialog.FusingGems;
    }

    public override void Accelerate()
    {
        PanelManager.JewelryCraftSpeedup(CoreBase.Game.User.CurrentCityId, TimerData.TimerKey);
    }

    public override void FreeAccelerate()
    {
        CoreBase.Server.Craft.CompleteJewelCraft(CoreBase.Game.User.CurrentCityId, Data.Key);
    }

    public override void IconClick()
    {
        if (Data != null)
        {
            PanelManager.OpenJewelryCraft();
        }
    }
}
