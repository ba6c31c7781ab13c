/// <summary>
/// Exposes the localized texts of the command center dialog as read-only string properties. Each
/// getter looks up its own key in Language.listId and casts the stored value to string on every
/// read, so nothing is cached and the class keeps no state of its own. Callers can create an
/// instance and read any property in any order, and each value comes from whatever Language.listId
/// holds at the moment of the read.
/// </summary>
public class XCommandCenter_Dialog
{
    /// <summary>
    /// Empty constructor: there are no fields to set, so an instance serves only as a handle for
    /// reading the properties below.
    /// </summary>
    public XCommandCenter_Dialog()
    { }
    public string YourForces { get { return (string)Language.listId["id2652"]; } }
    /// <summary>
    /// Tab_Info, Tab_ForcesInCity, Tab_Marches and Tab_Garrisons are the four Tab_ labels. They are
    /// declared out of order, but declaration order has no effect because each getter uses only its
    /// own key.
    /// </summary>
    public string Tab_Info { get { return (string)Language.listId["id2615"]; } }
    public string HereAreDisplayedReinforcementsSentToYouByOtherJarlsAtThisMomentNoReinforcement { get { return (string)Language.listId["id2852"]; } }
    /// <summary>
    /// CommonCountUnitsInGarrison and the next property use adjacent keys in reverse order (id8165
    /// here, id8164 below), so copying a key between them by position would swap the two texts.
    /// </summary>
    public string CommonCountUnitsInGarrison { get { return (string)Language.listId["id8165"]; } }
    public string CommonCountUnitsInMarch { get { return (string)Language.listId["id8164"]; } }
    public string YouSureYouWantToReturnWarriorsBackToCity { get { return (string)Language.listId["id3317"]; } }
    public string Connected_Win_Name_CancelMarch { get { return (string)Language.listId["id3312"]; } }
    public string YouSentReinforcementsToPlayer { get { return (string)Language.listId["id2657"]; } }
    public string Tab_Garrisons { get { return (string)Language.listId["id2618"]; } }
    public string NoMarches { get { return (string)Language.listId["id6314"]; } }
    public string NumberOfForces { get { return (string)Language.listId["id2749"]; } }
    public string ProductionIsPerformed { get { return (string)Language.listId["id2747"]; } }
    public string Tab_ForcesInCity { get { return (string)Language.listId["id2616"]; } }
    public string YouAreAttackedByPlayer { get { return (string)Language.listId["id2660"]; } }
    public string PlayerHas { get { return (string)Language.listId["id3315"]; } }
    public string Town { get { return (string)Language.listId["id6082"]; } }
    /// <summary>
    /// Its key id3314 differs from the key of WithHelpOfItemNYouAtAnyTimeCanCancelMarch (id8189)
    /// despite the near-identical name, so the two properties return separate entries.
    /// </summary>
    public string WithHelpOfItemNYouAtAnyMomentCanCancelMarch { get { return (string)Language.listId["id3314"]; } }
    public string YouSentResourcesToPlayer { get { return (string)Language.listId["id2656"]; } }
    public string YouCanRecallTroopsAsReinforcements { get { return (string)Language.listId["id12004"]; } }
    public string TroopReturnsFromCityOfPlayer { get { return (string)Language.listId["id2659"]; } }
    public string NoGarrisons { get { return (string)Language.listId["id6315"]; } }
    public string NoForces { get { return (string)Language.listId["id3311"]; } }
    public string OwnerOfCity { get { return (string)Language.listId["id2748"]; } }
    public string YouSentEspionageToCityOfPlayer { get { return (string)Language.listId["id2658"]; } }
    public string TabMarchesAllowsYouToLookThroughInformationAboutAllActiveMarches { get { return (string)Language.listId["id2654"]; } }
    public string WithHelpOfItemNYouAtAnyTimeCanCancelMarch { get { return (string)Language.listId["id8189"]; } }
    public string GarrisonsIsForcesEngagedInResourceProductionInLocationsOrSentInReinforcementToOtherPlayers { get { return (string)Language.listId["id2746"]; } }
    public string HereIsCompleteInformationOnNumberOfForcesInYourCityTakingIntoAccountReceivedReinforcements { get { return (string)Language.listId["id2619"]; } }
    public string PlayerAttackedInvaders { get { return (string)Language.listId["id7962"]; } }
    public string PlayerSentYouReinforcement { get { return (string)Language.listId["id2661"]; } }
    public string TroopWillReachTargetOfMarchWhithin { get { return (string)Language.listId["id3313"]; } }
    public string YouAttackCityOfPlayer { get { return (string)Language.listId["id2655"]; } }
    public string Tab_Marches { get { return (string)Language.listId["id2617"]; } }
    public string PlayerSentYouResources { get { return (string)Language.listId["id2662"]; } }
    public string OnslaughtOnTownOfJarlN { get { return (string)Language.listId["id6249"]; } }
    public string SentReinforcements { get { return (string)Language.listId["id1804"]; } }
    public string ReceivedReinforcements { get { return (string)Language.listId["id2653"]; } }
}
