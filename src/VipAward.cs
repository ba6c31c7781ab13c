/// <summary>
/// An award of VIP points whose amount the base reads from vipPoints. It is shown with the bank
/// dialog's VIP text and the VIP points icon from client settings.
/// </summary>
public class VipAward : DictionaryInfo.AwardBase
{
    public VipAward(SimpleJson.JSONNode data)
        : base(data, "vipPoints")
    {
    }

    public override string GetLocalizedDescription()
    {
        return Language.Bank_Dialog.VipPoints;
    }

    public override string GetIconPath()
    {
        return CoreBase.Game.Dictionary.ClientSettings.VipPointsIconPath;
    }
}
