namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// What led to a purchase, for the billing statistics; NotEnoughGoldTrainUnits is the 6 the barracks
    /// sends by number.
    /// </summary>
    public enum TriggerType
    {
        ProposalDepositTriggerDisplayed,
        ProposalDepositTriggerClick,
        Items,
        BuyGoldToBuildBuilding,
        ShopBuy,
        ShopBuyAndUse,
        NotEnoughGoldTrainUnits,
        ChangePlayerAvatar,
        ToBuildProductionLimit,
        BuyItem,
        UnlockpremiumMaterialItemCanBeCrafted,
        OpenAlianceOfferPopup,
        BuyDestroyGodItem,
        DonateNotEnoughGoldForResurrection,
        Item,
        MoneyInsufficient,
        ProductInMissingResources,
        HardCurrency,
        CityTeleportRandom,
        WorldLocation
    }
}
