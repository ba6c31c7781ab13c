namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Kind of a bank offer; the group that the bank manager sorts and the swiped bank's carousel
    /// shows under another name is one value.
    /// </summary>
    public enum ProposalType
    {
        Shaman,
        Trigger,
        PremiumOffer,
        PackageOffer,
        Special,
        ExclusivePrice,
        ExpPack,
        Hero,
        Gold,
        Main,
        Sale,
        EventTrigger,
        TriggerOffer,
        EventTriggerOffer,
        SpecialOffer,
        SimpleOffer,
        ForSale,
        Free,
        WiseJarl,
        Cash = Special,
        Discount = ExclusivePrice,
        BigPack = ExpPack,
        Supplemental = Hero,
        Regular = Gold
    }
}
