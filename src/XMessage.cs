/*
 * Exposes message texts by fixed key from the shared Language.listId lookup: each string property
 * returns one entry, and three list properties gather many entries into JSONArray objects. The
 * string properties look up their key on every read and keep nothing. The list properties build
 * their array on first read, store it in a private field and return that same object from then on.
 * Language.listId must be filled before any property is read, but not before construction, since
 * the constructor does no lookups.
 */
using System;
using SimpleJson;

/// <summary>
/// Instances hold only the three cached arrays, so two XMessage objects each build their own lists
/// and never share or reuse each other's cached arrays.
/// </summary>
public class XMessage : System.Object
{
    /// <summary>
    /// Null until Notifications is first read, then the one array that getter returns on every
    /// later read; nothing in the class clears or replaces it.
    /// </summary>
    private JSONArray _Notifications;
    /// <summary>
    /// Backing cache for Warnings with the same lifecycle: null at construction, set once by the
    /// getter and kept for the lifetime of the instance.
    /// </summary>
    private JSONArray _Warnings;
    /// <summary>
    /// Cache for PushNotifications; the null check in its getter is the only thing telling "not
    /// built yet" from "built".
    /// </summary>
    private JSONArray _PushNotifications;

    /// <summary>
    /// Leaves all three caches null and reads nothing from Language.listId, so an instance can be
    /// created before the lookup table is loaded, as long as no property is read until then.
    /// </summary>
    public XMessage()
    {
    }

    /// <summary>
    /// Each string property performs a fresh indexer lookup on every read and stores no result, so
    /// its value follows whatever Language.listId holds at that moment; a missing key behaves
    /// however that indexer handles it, since no getter here catches or substitutes anything.
    /// </summary>
    public string CityRelocateConditionNoReinforcesOtherJarls { get { return Language.listId["id8297"]; } }
    public string ConditionsOfOnslaught { get { return Language.listId["id6218"]; } }
    public string GotoToBuyBookOfExp { get { return Language.listId["id8112"]; } }
    public string GoToSpeedUp { get { return Language.listId["id3462"]; } }
    /// <summary>
    /// Three separate keys back the skin texts: id11411 (YouveAlreadyActivatedSkin), id11412 here
    /// and id11413 (YouveAlreadyActivatedSkin2); the class does not choose among them, so the
    /// caller picks which one to show.
    /// </summary>
    public string YouveAlreadyActivatedSkin1 { get { return Language.listId["id11412"]; } }
    public string YouHaveToEnterFieldClanName { get { return Language.listId["id232"]; } }
    public string YouCanImproveStorageOrSelectOtherNumberOfForces { get { return Language.listId["id1182"]; } }
    public string YouCannotChooseUnitForRessurection { get { return Language.listId["id8113"]; } }
    public string YouHaveToIndicateSubjectOfMessage { get { return Language.listId["id3302"]; } }
    public string YouSureYouWantToDeleteYourProfile { get { return Language.listId["id2436"]; } }
    public string YouCanCancelOrRelocateClanCityQuestion { get { return Language.listId["id12880"]; } }
    public string YouSureYouWantToDismissTroopOfWarriors { get { return Language.listId["id1822"]; } }
    public string YouAlreadyUnlockedMaximumSlots { get { return Language.listId["id12526"]; } }
    /// <summary>
    /// Despite the number in the name, no length is measured here; the getter only returns text,
    /// and any limit on message length has to be enforced by the calling code.
    /// </summary>
    public string MaximumLengthOfMessageNoMoreThan500symbols { get { return Language.listId["id3309"]; } }
    public string YouveAlreadyActivatedSkin2 { get { return Language.listId["id11413"]; } }
    /// <summary>
    /// Caption half of a pair: this reads id12945, and the matching body
    /// OnslaughtCancelledKBattleFinished reads id12946; a dialog needing both must read both
    /// properties.
    /// </summary>
    public string OnslaughtCancelledKBattleFinished_Caption { get { return Language.listId["id12945"]; } }
    public string ProcessCompleted { get { return Language.listId["id3401"]; } }
    /// <summary>
    /// Second half of a two-part text (id8094); the first half is FantomItemDescriptionPart1
    /// (id8093). The class never joins them, so the caller decides order and separator.
    /// </summary>
    public string FantomItemDescriptionPart2 { get { return Language.listId["id8094"]; } }
    public string DueToChangesInListOfOnslaughtParticipantsThereAreNoMoreFreeSlotsForForcesHoweverYouCanOpenNewSlotAndPlaceThereYourTroop { get { return Language.listId["id6244"]; } }
    public string HeroHaveMaxEnergy { get { return Language.listId["id8105"]; } }
    public string YouSureYouWantToCancelSendingReinforcementsAndReturnTroopInCity { get { return Language.listId["id2841"]; } }
    public string YouSureYouWantToQuitGame { get { return Language.listId["id6265"]; } }
    public string YouAlreadyHaveSimilarProcessStronghold { get { return Language.listId["id13339"]; } }
    public string YouSureYouWantToGoToCoordinates { get { return Language.listId["id2815"]; } }
    public string YourTargetHasToBeInClanOrHasToHavePalaceOf15LevelOrAbove { get { return Language.listId["id6222"]; } }
    public string IfInterruptProcessOfRecoveryOfWarriorsSpentResourcesWontBeRefundedYouSureYouWantToDoThis { get { return Language.listId["id2267"]; } }
    public string FieldTagIsntFilled { get { return Language.listId["id2801"]; } }
    public string YouHaveToCreateClanEmblem { get { return Language.listId["id2811"]; } }
    public string YouHaveToIncludeInTroopAtLeastOneWarrior { get { return Language.listId["id3338"]; } }
    public string YouSureYouWantToExpelPlayerNFromClan { get { return Language.listId["id1958"]; } }
    public string FieldClanDescriptionIsntFilled { get { return Language.listId["id2809"]; } }
    public string IfYouWillSpyOrAttackEffectOfPeaceTreatyWillEndYouSureYouWantToContinue { get { return Language.listId["id2792"]; } }
    public string YouHaveToChooseAtLeast1Warrior { get { return Language.listId["id2318"]; } }
    public string BuyBookOfExpNoEffect { get { return Language.listId["id8111"]; } }
    /// <summary>
    /// Power, City and Name read the neighbouring keys id2164, id2165 and id2163; like every getter
    /// here they return the stored entry as is, with no trimming or formatting.
    /// </summary>
    public string Power { get { return Language.listId["id2164"]; } }
    public string CodeOfError { get { return Language.listId["id3307"]; } }
    public string YouSureYouWantToCancelUpgradingResearches { get { return Language.listId["id3408"]; } }
    /// <summary>
    /// Paired with AccountNotFound_Text (id11406); this one reads id11405, so a title and its body
    /// are two independent lookups.
    /// </summary>
    public string AccountNotFound { get { return Language.listId["id11405"]; } }
    public string YouSureYouWantToActivateNewBoost { get { return Language.listId["id2765"]; } }
    public string YouSureYouWantToReturnWarriorsToCity { get { return Language.listId["id210"]; } }
    /// <summary>
    /// The city-relocation texts are spread over keys id8294 (CityRelocateText), id8295, id8296
    /// (here), id8297 and id11408 (CityRelocateConditionNoOnslaughts); the last lies outside the
    /// run, so code that walks these keys numerically instead of by property would skip it.
    /// </summary>
    public string CityRelocateConditionNoGarrisons { get { return Language.listId["id8296"]; } }
    public string DeletingPlayerProfileMeansCompleteRemovalOfAllGameAchievementsAfterwardsYouHaveToStartDevelopmentAnewYouSureYouWantToDeleteProfile { get { return Language.listId["id231"]; } }
    public string ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess { get { return Language.listId["id2863"]; } }
    public string NotNow { get { return Language.listId["id6341"]; } }
    public string MessageToClanParticipantsBeenSent { get { return Language.listId["id3156"]; } }
    public string AtThisMomentIsRunningProcessOfDismantlingBuildingWantToSpeedUpIt { get { return Language.listId["id2842"]; } }
    public string FantomItemDescriptionPart1 { get { return Language.listId["id8093"]; } }
    /// <summary>
    /// Whatever placeholders texts like this one, UpgradingNToLevelN or ConstructingN contain are
    /// returned untouched; no getter in this class formats or substitutes values.
    /// </summary>
    public string NumberOfForcesInOnslaughtChangedAndNowYouCanSendNoMoreThanNWarriors { get { return Language.listId["id6245"]; } }
    public string CommentsLengthNoMoreLimits { get { return Language.listId["id8163"]; } }
    public string MessagesDeleted { get { return Language.listId["id3308"]; } }
    public string Connected_Win_Name_RateGame { get { return Language.listId["id6339"]; } }
    public string YouSureYouWantToDeleteMessage { get { return Language.listId["id2971"]; } }
    /// <summary>
    /// As with YouHaveToEnterFrom3To20Symbols, the count in the name is not checked here; only the
    /// text is supplied, and input validation lives with the caller.
    /// </summary>
    public string YouHaveToEnterAtLeast3Symbols { get { return Language.listId["id2856"]; } }
    public string YouSureYouWantToDeleteContact { get { return Language.listId["id2195"]; } }
    public string NotEnoughLoyaltyPointsForPurchase { get { return Language.listId["id6016"]; } }
    public string YouHaventMadeAnyChangesToHeroIcon { get { return Language.listId["id3339"]; } }
    public string NotEnoughGoldForHealingChosenWarriorsGoToBankToBuyGold { get { return Language.listId["id2495"]; } }
    public string YouHaveToEnterFieldClanNameAndTag { get { return Language.listId["id3310"]; } }
    public string YouHaventNoOneEquipmentInThisCategory { get { return Language.listId["id8203"]; } }
    public string AreYouSureWantUnlinkYourAccountFromService { get { return Language.listId["id11407"]; } }
    public string ImpossibleToDemolishBarracksDuringTrainingWarriorsSpeedUpTrainingProcess { get { return Language.listId["id2864"]; } }
    public string YourTitleWasDowngraded { get { return Language.listId["id12523"]; } }
    public string YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave { get { return Language.listId["id2217"]; } }
    public string AttackCityLvlLessSix { get { return Language.listId["id12537"]; } }
    public string YouHaveToEnterNewNameOfPlayer { get { return Language.listId["id2870"]; } }
    public string TownNotHaveRequiredBuilding { get { return Language.listId["id12516"]; } }
    public string TryToRestartItInAFewMinutesOrContactSupport { get { return Language.listId["id3306"]; } }
    public string UpgradingNToLevelN { get { return Language.listId["id3399"]; } }
    public string ConstructingN { get { return Language.listId["id3400"]; } }
    public string PopupScreenShotWeb { get { return Language.listId["id12821"]; } }
    public string NotEnoughEnergyForAttackInvaders { get { return Language.listId["id8081"]; } }
    public string YouAlreadyCreatedOnslaught { get { return Language.listId["id6300"]; } }
    public string OnslaughtCancelledKBattleFinished { get { return Language.listId["id12946"]; } }
    public string YouCanCancelOrRelocateClanCity { get { return Language.listId["id12879"]; } }
    public string YourForcesOnTheirWay { get { return Language.listId["id942"]; } }
    public string ThereWasErrorOfConnectingToServerUnfortunatelyGameCantFunctionWithoutActiveConnection { get { return Language.listId["id3305"]; } }
    public string ThisSlotWillAvailableAfterWorkshopMaxLevel { get { return Language.listId["id8261"]; } }
    public string YouCanSendNoMoreThanWarriors { get { return Language.listId["id2319"]; } }
    /// <summary>
    /// The account-linking texts use the adjacent keys id5324 (SelectAccount), id5325, id5326
    /// (LinkingProfile) and id5327 here, each exposed as its own property with no grouping.
    /// </summary>
    public string ThisAccountAlreadyConnectedToFBProfileWouldYouLikeToCreateNewAccountAndLinkItToYourProfile { get { return Language.listId["id5327"]; } }
    public string YouveAlreadyActivatedSkin { get { return Language.listId["id11411"]; } }
    public string YouSureYouWantToLeaveOnslaught { get { return Language.listId["id6316"]; } }
    public string NumberOfAvailableSlotsInInventorySuccessfullyExtendedForAnotherNowYouCanUseSlots { get { return Language.listId["id6448"]; } }
    public string NumberOfAvailableBookmarksIncreasedBy10NowYouCanSaveUpToNBookmarks { get { return Language.listId["id5340"]; } }
    public string YouSureYouWantToRejectPlayerApplicationToJoinClan { get { return Language.listId["id2148"]; } }
    public string IfYouDisconnectFBConnectOptionApplicationAccountRegisteredOnThisDeviceWillBeActivatedContinueDisablingOption { get { return Language.listId["id6294"]; } }
    public string YouMustAddHeroEnergy { get { return Language.listId["id12829"]; } }
    public string YouHaveRestrictedAccessFacebook { get { return Language.listId["id11410"]; } }
    public string AtThisMomentSomeItemIsAlreadyCreatingInForge { get { return Language.listId["id2009"]; } }
    public string NotEnoughMemoryOnDevice { get { return Language.listId["id8050"]; } }
    public string EnterNewNameOfCity { get { return Language.listId["id3152"]; } }
    public string InvaderInAnotherKingdomActionImpossible { get { return Language.listId["id11530"]; } }
    public string AbortCollectingResourcesAndReturnTroopToCity { get { return Language.listId["id212"]; } }
    public string DoYouWantContinue { get { return Language.listId["id12811"]; } }
    public string InYourCityHaveToBeBuiltWarBlock { get { return Language.listId["id6220"]; } }
    public string YouSureYouWantToOfferPlayerToJoinYourClan { get { return Language.listId["id2791"]; } }
    /// <summary>
    /// Part of the relocation-condition set, but reading id11408 rather than a key next to the
    /// other conditions.
    /// </summary>
    public string CityRelocateConditionNoOnslaughts { get { return Language.listId["id11408"]; } }
    public string YouCan { get { return Language.listId["id1823"]; } }
    public string IconOfHeroBeenChanged { get { return Language.listId["id3340"]; } }
    public string CombineGemsAbortProcess { get { return Language.listId["id8188"]; } }
    public string YouHaventMadeAnyChangesToNameOfCity { get { return Language.listId["id2922"]; } }
    public string NotEnoughVipPoints { get { return Language.listId["id2014"]; } }
    public string ForClanCreationPlayerMustHaveGold { get { return Language.listId["id8171"]; } }
    public string EnergyLevelIncreasedUnitsMeansArticlesTheEnergyHero { get { return Language.listId["id11992"]; } }
    public string ToApplyThisItemYouHaveToBeInClanAndBeItsLeader { get { return Language.listId["id5343"]; } }
    public string NotEnoughPointsOfValorForMakingOrder { get { return Language.listId["id6015"]; } }
    public string NecessaryPointAmountPurchasedItem { get { return Language.listId["id6017"]; } }
    public string LinkingProfile { get { return Language.listId["id5326"]; } }
    public string SuchClanTagIsAlreadyInUse { get { return Language.listId["id2813"]; } }
    /// <summary>
    /// Body text for the account-not-found case; reading this property does not read
    /// AccountNotFound, so the two can come from different table states if the table changes
    /// between reads.
    /// </summary>
    public string AccountNotFound_Text { get { return Language.listId["id11406"]; } }
    public string YouHaventMadeAnyChanges { get { return Language.listId["id5330"]; } }
    public string IfYouDisbandClanStrongholdResourcesConstructionWillLost { get { return Language.listId["id13306"]; } }
    public string SendingOnslaughtWillBePossibleIfAllConditionsArePerformed { get { return Language.listId["id6219"]; } }
    public string SpeedUpProcessOfTraining { get { return Language.listId["id4995"]; } }
    public string TillEndOfCollectingResourcesLeft { get { return Language.listId["id211"]; } }
    public string Attention { get { return Language.listId["id2045"]; } }
    public string YouSureYouWantToDestroyFinishedItemYouWillBeReturnedOnlyPartOfMaterialsUsedForCreatingItem { get { return Language.listId["id1712"]; } }
    public string YouSureYouWantToAppointPlayerAsNewClanLeader { get { return Language.listId["id2162"]; } }
    public string BuyEnergyItemWhatever { get { return Language.listId["id8107"]; } }
    public string YouHaventMadeAnyChangesToHeroName { get { return Language.listId["id3336"]; } }
    public string YouCantBuildClanCityNoConditions { get { return Language.listId["id12849"]; } }
    public string ThisSlotOnlyAvailableForTypeEquipment { get { return Language.listId["id8262"]; } }
    public string RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork { get { return Language.listId["id2871"]; } }
    public string YouAreAlreadyInThisClan { get { return Language.listId["id1738"]; } }
    public string DescriptionAlertMonster { get { return Language.listId["id7742"]; } }
    public string EnterTextOfMessage { get { return Language.listId["id2973"]; } }
    public string SuchHeroNameIsUnacceptable { get { return Language.listId["id3335"]; } }
    public string YouSureYouWantToWithdrawRequestForEntryIntoClan { get { return Language.listId["id2065"]; } }
    public string YouHaveToEnterFrom3To20Symbols { get { return Language.listId["id2919"]; } }
    public string RemovingBuilding { get { return Language.listId["id3403"]; } }
    public string WeAreLaunchingGameServers { get { return Language.listId["id12644"]; } }
    public string AtThisMomentThereAreAlreadyRunningProcessesYouCanPerformAnotherActionForGoldOrSpeedUpCurrentProcess { get { return Language.listId["id3402"]; } }
    public string YouSureYouWantToReturnWarriorsBackToCity { get { return Language.listId["id3301"]; } }
    public string YouSureYouWantToDeleteSelectedContacts { get { return Language.listId["id2256"]; } }
    public string NotEnoughResourcesUpgradeKnowledgeReplenishStronghold { get { return Language.listId["id13305"]; } }
    public string ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold { get { return Language.listId["id2585"]; } }
    public string FieldClanNameIsntFilled { get { return Language.listId["id2810"]; } }
    public string DismantleEquipmentInlaidGems { get { return Language.listId["id8258"]; } }
    public string CantResearchByDonateNotEnoughMoney { get { return Language.listId["id1033"]; } }
    public string AtThisMomentForcesAlreadyAreTrainedDoYouWantToSpeedUpProcess { get { return Language.listId["id2046"]; } }
    public string TimeOfOperationOfPeaceTreaty { get { return Language.listId["id2803"]; } }
    public string YouAlreadyHaveAccountWhereReachedNLevelOfCityYourCurrentLevelIsNWouldYouLikeToSwitchToAnotherAccount { get { return Language.listId["id5325"]; } }
    public string PlayerNotInClanButUseClanItem { get { return Language.listId["id7744"]; } }
    public string ImpossibleAction { get { return Language.listId["id2008"]; } }
    public string ImpossibleToTrainForcesFoodConsumptionExceedsItsProduction { get { return Language.listId["id2011"]; } }
    public string MessageDeleted { get { return Language.listId["id2972"]; } }
    public string JarlScoutsReportThatSoonHereWillAppearSomethingInterestingYouShouldHeedThem { get { return Language.listId["id6270"]; } }
    public string SuchClanNameIsAlreadyInUse { get { return Language.listId["id2812"]; } }
    public string InvaderHasAlreadyBeenKilled { get { return Language.listId["id11409"]; } }
    public string BuyEnergyItemCantHaveEffect { get { return Language.listId["id8106"]; } }
    public string NoAvailableForces { get { return Language.listId["id944"]; } }
    public string AtThisMomentAlreadyInProgressUpgradeOfResearchYouCanSpeedUpProcessUsingGoldOrHireProphet { get { return Language.listId["id1826"]; } }
    public string JarlsGodsWillSoonProveTheirKindnessAndRevealRunes { get { return Language.listId["id11356"]; } }
    public string SelectedNumberOfForcesMoreThanStorageCanAccommodate { get { return Language.listId["id1181"]; } }
    public string TroopLedByHeroGetsAdditionalBonusesToCharacteristicsYouWantToSendHeroOnThisMarch { get { return Language.listId["id3220"]; } }
    public string ErrorConnection { get { return Language.listId["id3304"]; } }
    public string ImpossibleToPerformActionMissingRequiredItem { get { return Language.listId["id6088"]; } }
    public string YouSureYouWantToCancelConstructionOfBuilding { get { return Language.listId["id2872"]; } }
    public string YouHaventChosenAnyWarriorToRecover { get { return Language.listId["id5329"]; } }
    public string YouSureYouWantToCancelTrainingOfWarriors { get { return Language.listId["id2814"]; } }
    public string ForCreateOnslaughtOrJoinNeedWarBloc { get { return Language.listId["id7498"]; } }
    public string NumberOfForcesInOnslaughtReachedItsMaxValueAndNowYouCantSendAnyMoreWarriors { get { return Language.listId["id6246"]; } }
    public string YouHaventMadeAnyChangesToNameOfPlayer { get { return Language.listId["id2869"]; } }
    public string NotEnoughGoldForRessurection { get { return Language.listId["id8108"]; } }
    public string YouSureYouWantToResetHeroSkills { get { return Language.listId["id5341"]; } }
    public string AreYouSureCancelTheOnslaught { get { return Language.listId["id6295"]; } }
    public string YouSureYouWantToDeleteSelectedMessages { get { return Language.listId["id2086"]; } }
    public string YouSureYouWantToCancelDemolitionOfBuilding { get { return Language.listId["id2874"]; } }
    public string YouSureYouWantToDisbandClan { get { return Language.listId["id2785"]; } }
    public string NotEnoughResourcesForHealingChosenWarriorsGoToItemStoreToBuyResources { get { return Language.listId["id2494"]; } }
    public string AtThisMomentAlreadyRunningProcessOfTrainingWarriors { get { return Language.listId["id4994"]; } }
    public string JarlChooseNumberOfStarsToRateGame { get { return Language.listId["id6340"]; } }
    public string YouHaventMadeAnyChangesToEmblemOfYourClan { get { return Language.listId["id2866"]; } }
    public string ToApplyThisItemHasRightOnlyClanLeader { get { return Language.listId["id5342"]; } }
    public string CityRelocateText { get { return Language.listId["id8294"]; } }
    public string AttackImpossibleCityIsUnderPeaceTreaty { get { return Language.listId["id1704"]; } }
    public string YouHaveToJoinClan { get { return Language.listId["id6221"]; } }
    public string AtThisMomentSomeItemIsAlreadyCreatingInForgeIfYouWantToCraftAnotherItemYouCanSpeedUpCurrentProcess { get { return Language.listId["id6087"]; } }
    public string SendUnitsInGoldMineWhenLessCapasity { get { return Language.listId["id7818"]; } }
    public string TroopWillReachTargetOfMarchWhithin { get { return Language.listId["id5515"]; } }
    public string YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost { get { return Language.listId["id2854"]; } }
    public string ProposalBankHasBeenUpdatedNecessaryToReturnToMenuOfBank { get { return Language.listId["id6020"]; } }
    public string ImpossibleActionPlaceOfPowerBeenCapturedByAnotherClan { get { return Language.listId["id7453"]; } }
    public string NotEnoughVipPointsForImprovementSkipToPurchaseVipPoints { get { return Language.listId["id2015"]; } }
    public string YouHaventMadeAnyChangesToTagOrClanName { get { return Language.listId["id2865"]; } }
    public string YouCannotSendTroopsOnMarch { get { return Language.listId["id12643"]; } }
    public string ToConductEspionageYouHaveToChooseAtLeastOneSpy { get { return Language.listId["id3337"]; } }
    public string YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack { get { return Language.listId["id1796"]; } }
    public string ReachedMaxNumberMarches { get { return Language.listId["id943"]; } }
    public string ImpossiblePutThingOnWhileHeroOnMarch { get { return Language.listId["id5682"]; } }
    public string YouSureYouWantToDismantleItemYouWillBeRefundedPartiallyOfMaterialsTakenForItemCreation { get { return Language.listId["id4996"]; } }
    public string FailedConnectionToFacebook { get { return Language.listId["id1818"]; } }
    public string ReachedLimitOnNumberOfTrainedTroops { get { return Language.listId["id6076"]; } }
    public string City { get { return Language.listId["id2165"]; } }
    public string YouSureYouWantToGoToTheseCoordinates { get { return Language.listId["id1800"]; } }
    public string YouCanPurchaseHeroEnergy { get { return Language.listId["id12830"]; } }
    public string CaptionAlertSoonInGame { get { return Language.listId["id7741"]; } }
    public string YourTownNotHaveRequiredBuilding { get { return Language.listId["id13197"]; } }
    public string YouHaventItemsSuitableForSlotNWouldYouLikeToGoToItemCreationInForge { get { return Language.listId["id228"]; } }
    public string ImpossibleRemoveItemOnWhileHeroOnMarch { get { return Language.listId["id5683"]; } }
    public string HireSecondConstructor { get { return Language.listId["id1824"]; } }
    public string OnlyJarlsConsistingClansCanAttackPlacesOfPower { get { return Language.listId["id6452"]; } }
    public string YouSureYouWantToCancelImprovementOfBuilding { get { return Language.listId["id2873"]; } }
    public string YouSureYouWantToReturnReinforcementTroopToCity { get { return Language.listId["id5514"]; } }
    public string Name { get { return Language.listId["id2163"]; } }
    public string ToSendMarchesYouHaveToBuildCommandCenter { get { return Language.listId["id5328"]; } }
    public string YouEnteredInvalidSymbol { get { return Language.listId["id7702"]; } }
    public string ToPerformThisActionYouHaveToConstructBuildingN { get { return Language.listId["id1736"]; } }
    public string ToPerformThisActionYouHaveToBuildForge { get { return Language.listId["id5513"]; } }
    public string DeletingPlayerProfileWillResetAllYourAchievementsAndYouWillHaveToStartYourVikingJourneyFromVeryBeginning { get { return Language.listId["id2437"]; } }
    public string YouSureYouWantToCancelCreationOfItem { get { return Language.listId["id1805"]; } }
    public string ChooseResourcesThatYouWantToSend { get { return Language.listId["id2923"]; } }
    public string DeleteProfileOfPlayer { get { return Language.listId["id2435"]; } }
    public string YouSureYouWantToCancelMarchAndReturnTroopInCity { get { return Language.listId["id2840"]; } }
    public string ToCreateClanYouMustHave1000GoldGoToBankToPurchaseGold { get { return Language.listId["id2038"]; } }
    /// <summary>
    /// Only a plain entry (id6271); no getter in this class falls back to it when a lookup fails.
    /// </summary>
    public string Unknown { get { return Language.listId["id6271"]; } }
    public string YouSureYouWantToQuitClan { get { return Language.listId["id2115"]; } }
    public string YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating { get { return Language.listId["id1737"]; } }
    public string IfYouWantToStartCreatingNewItemYouCanSpeedUpCurrentProcess { get { return Language.listId["id2010"]; } }
    public string SendingTradeCaravanIsImpossibleThisJarlIsNoLongerMemberInYourClan { get { return Language.listId["id1174"]; } }
    public string CityRelocateConditionNoMarches { get { return Language.listId["id8295"]; } }
    public string NecessarySelect1Warrior { get { return Language.listId["id6003"]; } }
    public string YouAreNotPermittedAccessGame { get { return Language.listId["id11922"]; } }
    public string YouCantQuitClanCauseYouAreItsLeaderToBeAbleToLeaveClanYouMustFirstDelegatePowerAnotherClanParticipantChooseNewClanLeader { get { return Language.listId["id2114"]; } }
    public string YouSureYouWantToExcludeThisJarlFromOnslaughtParticipantsList { get { return Language.listId["id6317"]; } }
    public string SelectAccount { get { return Language.listId["id5324"]; } }
    public string NoSlotsInYourTownToConstructClearSpaceForQuest { get { return Language.listId["id11334"]; } }
    /// <summary>
    /// Last single-text property; from here on the properties return cached lists instead of fresh
    /// lookups.
    /// </summary>
    public string YouSureYouWantToDeblockSelectedContacts { get { return Language.listId["id2419"]; } }

    /// <summary>
    /// Builds the notification list on first read and caches it. Unlike the string properties,
    /// later changes to Language.listId do not show up here once the array exists, because the
    /// cached object is returned without any new lookup.
    /// </summary>
    public JSONArray Notifications
    {
        get
        {
            // Filling a local first and assigning the field only at the end means the cache never
            // holds a half-built array: if a lookup throws partway, _Notifications stays null and
            // the next read starts again from an empty array.
            JSONArray temp;
            
            // Fast path: after the first successful build, every later read returns here and skips
            // all 92 lookups below.
            if (_Notifications != null)
            {
                return _Notifications;
            }
            
            // A new array per build, so a failed earlier attempt leaves nothing behind in this
            // one.
            temp = new JSONArray();
            // Entries are appended in exactly this order, and a position is fixed by order, not by
            // key number: index equals how many Adds come before it, so id4997 is index 0 and
            // id5042 is index 45.
            temp.Add(Language.listId["id4997"]);
            temp.Add(Language.listId["id4998"]);
            temp.Add(Language.listId["id4999"]);
            temp.Add(Language.listId["id5000"]);
            temp.Add(Language.listId["id5001"]);
            temp.Add(Language.listId["id5002"]);
            temp.Add(Language.listId["id5003"]);
            temp.Add(Language.listId["id5004"]);
            temp.Add(Language.listId["id5005"]);
            temp.Add(Language.listId["id5006"]);
            temp.Add(Language.listId["id5007"]);
            temp.Add(Language.listId["id5008"]);
            temp.Add(Language.listId["id5009"]);
            temp.Add(Language.listId["id5010"]);
            temp.Add(Language.listId["id5011"]);
            temp.Add(Language.listId["id5012"]);
            temp.Add(Language.listId["id5013"]);
            temp.Add(Language.listId["id5014"]);
            temp.Add(Language.listId["id5015"]);
            temp.Add(Language.listId["id5016"]);
            temp.Add(Language.listId["id5017"]);
            temp.Add(Language.listId["id5018"]);
            temp.Add(Language.listId["id5019"]);
            temp.Add(Language.listId["id5020"]);
            temp.Add(Language.listId["id5021"]);
            temp.Add(Language.listId["id5022"]);
            temp.Add(Language.listId["id5023"]);
            temp.Add(Language.listId["id5024"]);
            temp.Add(Language.listId["id5025"]);
            temp.Add(Language.listId["id5026"]);
            temp.Add(Language.listId["id5027"]);
            temp.Add(Language.listId["id5028"]);
            temp.Add(Language.listId["id5029"]);
            temp.Add(Language.listId["id5030"]);
            temp.Add(Language.listId["id5031"]);
            temp.Add(Language.listId["id5032"]);
            temp.Add(Language.listId["id5033"]);
            temp.Add(Language.listId["id5034"]);
            temp.Add(Language.listId["id5035"]);
            temp.Add(Language.listId["id5036"]);
            temp.Add(Language.listId["id5037"]);
            temp.Add(Language.listId["id5038"]);
            temp.Add(Language.listId["id5039"]);
            temp.Add(Language.listId["id5040"]);
            temp.Add(Language.listId["id5041"]);
            temp.Add(Language.listId["id5042"]);
            // The sequence stops following key order here: id5319 becomes index 46 and id642 index
            // 47, so callers that pick entries by position must rely on these positions, not on
            // key values.
            temp.Add(Language.listId["id5319"]);
            temp.Add(Language.listId["id642"]);
            temp.Add(Language.listId["id643"]);
            temp.Add(Language.listId["id1705"]);
            temp.Add(Language.listId["id1730"]);
            temp.Add(Language.listId["id1817"]);
            temp.Add(Language.listId["id5684"]);
            temp.Add(Language.listId["id5685"]);
            temp.Add(Language.listId["id5686"]);
            temp.Add(Language.listId["id5687"]);
            temp.Add(Language.listId["id6012"]);
            temp.Add(Language.listId["id6013"]);
            temp.Add(Language.listId["id6014"]);
            temp.Add(Language.listId["id6081"]);
            temp.Add(Language.listId["id6391"]);
            temp.Add(Language.listId["id7500"]);
            temp.Add(Language.listId["id7501"]);
            temp.Add(Language.listId["id7502"]);
            temp.Add(Language.listId["id7724"]);
            temp.Add(Language.listId["id7959"]);
            temp.Add(Language.listId["id7960"]);
            temp.Add(Language.listId["id7961"]);
            // Another break in key order: id2921 follows id7961 and sits at index 68; inserting or
            // removing any Add above would shift this and every later index.
            temp.Add(Language.listId["id2921"]);
            temp.Add(Language.listId["id8086"]);
            temp.Add(Language.listId["id8256"]);
            temp.Add(Language.listId["id11335"]);
            temp.Add(Language.listId["id11354"]);
            temp.Add(Language.listId["id11355"]);
            temp.Add(Language.listId["id11365"]);
            temp.Add(Language.listId["id11366"]);
            temp.Add(Language.listId["id11367"]);
            temp.Add(Language.listId["id11527"]);
            temp.Add(Language.listId["id11528"]);
            temp.Add(Language.listId["id11529"]);
            temp.Add(Language.listId["id11765"]);
            temp.Add(Language.listId["id11766"]);
            temp.Add(Language.listId["id11985"]);
            temp.Add(Language.listId["id12327"]);
            temp.Add(Language.listId["id12328"]);
            temp.Add(Language.listId["id12329"]);
            temp.Add(Language.listId["id12330"]);
            temp.Add(Language.listId["id12331"]);
            temp.Add(Language.listId["id12332"]);
            temp.Add(Language.listId["id12333"]);
            temp.Add(Language.listId["id12334"]);
            // Final entry, index 91, giving 92 entries in total; any code choosing a random or
            // modular index over this list depends on that count.
            temp.Add(Language.listId["id12335"]);
            
            // Set only after all Adds succeed; from now on the null check above short-circuits.
            _Notifications = temp;
            
            // Returns the cached object itself, not a copy, so any caller that adds to or edits it
            // changes what every later reader of this instance sees.
            return _Notifications;
        }
    }

    /// <summary>
    /// Same lazy build-once pattern as Notifications, over 120 keys; reads after the first return
    /// the stored array and ignore any later change to Language.listId.
    /// </summary>
    public JSONArray Warnings
    {
        get
        {
            // Local staging array, so _Warnings goes from null straight to a full list and never
            // exposes a partial one.
            JSONArray temp;
            
            // Any non-null value counts as built; the class never sets _Warnings back to null, so
            // the list is built at most once per instance after a successful run.
            if (_Warnings != null)
            {
                return _Warnings;
            }
            
            // A lookup exception anywhere below leaves this local to be discarded and the field
            // untouched.
            temp = new JSONArray();
            // Position is line order: id267 is index 0 and id289, the last of this first run, is
            // index 22.
            temp.Add(Language.listId["id267"]);
            temp.Add(Language.listId["id268"]);
            temp.Add(Language.listId["id269"]);
            temp.Add(Language.listId["id270"]);
            temp.Add(Language.listId["id271"]);
            temp.Add(Language.listId["id272"]);
            temp.Add(Language.listId["id273"]);
            temp.Add(Language.listId["id274"]);
            temp.Add(Language.listId["id275"]);
            temp.Add(Language.listId["id276"]);
            temp.Add(Language.listId["id277"]);
            temp.Add(Language.listId["id278"]);
            temp.Add(Language.listId["id279"]);
            temp.Add(Language.listId["id280"]);
            temp.Add(Language.listId["id281"]);
            temp.Add(Language.listId["id282"]);
            temp.Add(Language.listId["id283"]);
            temp.Add(Language.listId["id284"]);
            temp.Add(Language.listId["id285"]);
            temp.Add(Language.listId["id286"]);
            temp.Add(Language.listId["id287"]);
            temp.Add(Language.listId["id288"]);
            temp.Add(Language.listId["id289"]);
            // Run changes here: id1119 is index 23, and this second run ends with id1139 at index
            // 43.
            temp.Add(Language.listId["id1119"]);
            temp.Add(Language.listId["id1120"]);
            temp.Add(Language.listId["id1121"]);
            temp.Add(Language.listId["id1122"]);
            temp.Add(Language.listId["id1123"]);
            temp.Add(Language.listId["id1124"]);
            temp.Add(Language.listId["id1125"]);
            temp.Add(Language.listId["id1126"]);
            temp.Add(Language.listId["id1127"]);
            temp.Add(Language.listId["id1128"]);
            temp.Add(Language.listId["id1129"]);
            temp.Add(Language.listId["id1130"]);
            temp.Add(Language.listId["id1131"]);
            temp.Add(Language.listId["id1132"]);
            temp.Add(Language.listId["id1133"]);
            temp.Add(Language.listId["id1134"]);
            temp.Add(Language.listId["id1135"]);
            temp.Add(Language.listId["id1136"]);
            temp.Add(Language.listId["id1137"]);
            temp.Add(Language.listId["id1138"]);
            temp.Add(Language.listId["id1139"]);
            temp.Add(Language.listId["id1913"]);
            temp.Add(Language.listId["id1914"]);
            temp.Add(Language.listId["id1915"]);
            temp.Add(Language.listId["id1916"]);
            temp.Add(Language.listId["id1917"]);
            temp.Add(Language.listId["id1918"]);
            temp.Add(Language.listId["id1919"]);
            temp.Add(Language.listId["id2778"]);
            temp.Add(Language.listId["id2779"]);
            temp.Add(Language.listId["id2780"]);
            temp.Add(Language.listId["id2781"]);
            temp.Add(Language.listId["id2782"]);
            temp.Add(Language.listId["id2783"]);
            temp.Add(Language.listId["id2793"]);
            temp.Add(Language.listId["id2800"]);
            temp.Add(Language.listId["id2868"]);
            // Out of key order: id1955 sits at index 60, after id2868 and before id1731; code that
            // assumes ascending keys by index would misplace it.
            temp.Add(Language.listId["id1955"]);
            temp.Add(Language.listId["id1731"]);
            temp.Add(Language.listId["id1732"]);
            temp.Add(Language.listId["id1733"]);
            temp.Add(Language.listId["id1734"]);
            temp.Add(Language.listId["id1735"]);
            temp.Add(Language.listId["id1769"]);
            temp.Add(Language.listId["id6131"]);
            temp.Add(Language.listId["id6132"]);
            temp.Add(Language.listId["id6133"]);
            temp.Add(Language.listId["id6284"]);
            temp.Add(Language.listId["id6285"]);
            temp.Add(Language.listId["id6286"]);
            temp.Add(Language.listId["id6287"]);
            temp.Add(Language.listId["id6288"]);
            temp.Add(Language.listId["id6289"]);
            temp.Add(Language.listId["id6392"]);
            temp.Add(Language.listId["id6393"]);
            temp.Add(Language.listId["id6394"]);
            temp.Add(Language.listId["id6395"]);
            temp.Add(Language.listId["id6396"]);
            temp.Add(Language.listId["id6806"]);
            temp.Add(Language.listId["id6807"]);
            temp.Add(Language.listId["id6808"]);
            temp.Add(Language.listId["id6809"]);
            temp.Add(Language.listId["id7725"]);
            temp.Add(Language.listId["id7726"]);
            temp.Add(Language.listId["id7727"]);
            temp.Add(Language.listId["id7728"]);
            temp.Add(Language.listId["id8046"]);
            temp.Add(Language.listId["id8047"]);
            temp.Add(Language.listId["id8048"]);
            temp.Add(Language.listId["id8216"]);
            temp.Add(Language.listId["id8217"]);
            temp.Add(Language.listId["id8218"]);
            temp.Add(Language.listId["id8219"]);
            temp.Add(Language.listId["id8220"]);
            temp.Add(Language.listId["id8221"]);
            temp.Add(Language.listId["id11332"]);
            temp.Add(Language.listId["id11333"]);
            temp.Add(Language.listId["id11359"]);
            temp.Add(Language.listId["id11360"]);
            temp.Add(Language.listId["id11376"]);
            temp.Add(Language.listId["id11377"]);
            temp.Add(Language.listId["id11378"]);
            temp.Add(Language.listId["id11379"]);
            temp.Add(Language.listId["id11512"]);
            temp.Add(Language.listId["id11513"]);
            temp.Add(Language.listId["id11514"]);
            temp.Add(Language.listId["id11519"]);
            temp.Add(Language.listId["id11526"]);
            temp.Add(Language.listId["id11553"]);
            temp.Add(Language.listId["id11596"]);
            temp.Add(Language.listId["id11597"]);
            temp.Add(Language.listId["id11969"]);
            temp.Add(Language.listId["id12350"]);
            temp.Add(Language.listId["id12962"]);
            temp.Add(Language.listId["id12973"]);
            temp.Add(Language.listId["id12974"]);
            // Last entry, id13318 at index 119, for 120 entries; adding a key only at the end
            // keeps every earlier index stable.
            temp.Add(Language.listId["id13318"]);
            
            // Assigned only after the whole list is built, so later reads never repeat the 120
            // lookups.
            _Warnings = temp;
            
            // Hands out the shared cached reference; edits by one caller are visible to all later
            // readers on this instance.
            return _Warnings;
        }
    }

    /// <summary>
    /// Thirteen push-notification texts, built once and cached like the other lists.
    /// </summary>
    public JSONArray PushNotifications
    {
        get
        {
            // Staging variable; the field stays null until every one of the 13 lookups has
            // succeeded.
            JSONArray temp;
            
            // After the first complete build this returns immediately, so the list reflects
            // Language.listId as it was at that first read.
            if (_PushNotifications != null)
            {
                return _PushNotifications;
            }
            
            // Fresh empty array for this build; nothing from earlier attempts carries over.
            temp = new JSONArray();
            // The keys here are contiguous, so index equals key number minus 5869: id5869 is index
            // 0, id5875 is index 6 and id5881 is index 12.
            temp.Add(Language.listId["id5869"]);
            temp.Add(Language.listId["id5870"]);
            temp.Add(Language.listId["id5871"]);
            temp.Add(Language.listId["id5872"]);
            temp.Add(Language.listId["id5873"]);
            temp.Add(Language.listId["id5874"]);
            temp.Add(Language.listId["id5875"]);
            temp.Add(Language.listId["id5876"]);
            temp.Add(Language.listId["id5877"]);
            temp.Add(Language.listId["id5878"]);
            temp.Add(Language.listId["id5879"]);
            temp.Add(Language.listId["id5880"]);
            temp.Add(Language.listId["id5881"]);
            
            // From here the null check above short-circuits for the life of the instance.
            _PushNotifications = temp;
            
            // Returns the stored array rather than a copy; callers that change it change the
            // cache.
            return _PushNotifications;
        }
    }
}
