/// <summary>
/// Shows progress for an armor crafting timer. Speedup uses the timer key, free completion sends
/// the craft key for the current city, and clicking the icon opens the armor craft panel for the
/// Armors dictionary entry indexed by the craft's Id.
/// </summary>
public class CraftProgressItem : ProgressItem
{
    public Data.CraftData Data { get; private set; }

    public CraftProgressItem(Data.CraftData data) : base(data)
    {
        Data = data;
        _checkFreeAcceleration = true;
        ActionName = Language.City_Dialog.CreatingItem;
    }

    public override void Accelerate()
    {
        PanelManager.ShowCraftSpeedup(TimerData.TimerKey);
    }

    public override void FreeAccelerate()
    {
        CoreBase.Server.Craft.CompleteCraft(CoreBase.Game.User.CurrentCityId, Data.Key);
    }

    public override void IconClick()
    {
        if (Data != null)
        {
            PanelManager.OpenCraftArmorPanel(CoreBase.Game.Dictionary.Armors[Data.Id], true);
        }
    }
}
