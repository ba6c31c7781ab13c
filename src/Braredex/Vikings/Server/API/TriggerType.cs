namespace Braredex.Vikings.Server.API
{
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
