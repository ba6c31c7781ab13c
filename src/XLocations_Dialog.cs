/*
 * Exposes the localized texts of the location dialog, mostly as string properties. Each of these
 * looks up its own key in Language.listId and casts the value to string on every read, so it
 * returns whatever the table holds at that moment. The one exception is Timing, which builds a
 * SimpleJson.JSONArray of six entries on its first read, stores it in a private field and returns
 * that same array afterwards. No property depends on another, so they can be read in any order.
 */
using SimpleJson;
/// <summary>
/// Окно локации «Место Силы»
/// </summary>
public class XLocations_Dialog
{
    public string CitiesOfOtherJarlsUsuallyAreGoodProtectedButInCaseOfSuccessfulAttackLootWillCompensateAllLosses { get { return (string)Language.listId["id2798"]; } }
    public string LocationNotCaptured { get { return (string)Language.listId["id1099"]; } }
    public string LocationCapturedByAnotherPlayer { get { return (string)Language.listId["id1113"]; } }
    public string SilverAmount { get { return (string)Language.listId["id1104"]; } }
    public string PlacePowerCapturedByAStrangerClansAndIsInProtectedAttackLocationIsNotPossible { get { return (string)Language.listId["id6450"]; } }
    public string InfoGoldMine_TextCaption { get { return (string)Language.listId["id7540"]; } }
    /// <summary>
    /// Invaders_Text_Part3 is one of three Invaders_Text_Part properties (Part1 id7866, Part2
    /// id7930, Part3 id7932), and there are also two captions. Each part is a separate entry and
    /// their keys are not contiguous, so a key number cannot be derived from the part number.
    /// </summary>
    public string Invaders_Text_Part3 { get { return (string)Language.listId["id7932"]; } }
    public string LocationIsNotCapturedTransferringCityCanNot { get { return (string)Language.listId["id6018"]; } }
    /// <summary>
    /// Level, LocationLevel and CityLevel read three different keys (id2797, id1102, id1101), so
    /// picking one of them by name alone changes which entry is shown.
    /// </summary>
    public string Level { get { return (string)Language.listId["id2797"]; } }
    public string NotOccupied { get { return (string)Language.listId["id13178"]; } }
	public string Invaders_Text_Caption2 { get { return (string)Language.listId["id7931"]; } }
    public string WoodAmount { get { return (string)Language.listId["id1103"]; } }
    public string UnderProtection { get { return (string)Language.listId["id6322"]; } }
    public string MetalAmount { get { return (string)Language.listId["id1106"]; } }
    public string YouCanPlaceYourTownHereButRememberIfAnEnemyAttackIsSuccessfulTownWillBeRelocatedToARandomSpotOnGlobalMap { get { return (string)Language.listId["id6811"]; } }
    public string Status { get { return (string)Language.listId["id6319"]; } }
    public string Connected_Win_Name_BeginningOfOnslaught { get { return (string)Language.listId["id6252"]; } }
    public string FoodAmount { get { return (string)Language.listId["id1105"]; } }
    public string ThisCityBelongsToYou { get { return (string)Language.listId["id2804"]; } }
    public string BonusLocation { get { return (string)Language.listId["id12642"]; } }
    public string InfoGoldMine_Text { get { return (string)Language.listId["id7539"]; } }
    public string Alliance { get { return (string)Language.listId["id2006"]; } }
    public string WhilePlaceOfPowerIsInStatusUnderProtectionYouCantAttackIt { get { return (string)Language.listId["id6323"]; } }
    public string Coordinates { get { return (string)Language.listId["id6325"]; } }
    public string YourForcesAreAttackingLocation { get { return (string)Language.listId["id1111"]; } }
    public string ThisLocationIsFree { get { return (string)Language.listId["id1100"]; } }
    public string City { get { return (string)Language.listId["id6324"]; } }
    public string StoneAmount { get { return (string)Language.listId["id1108"]; } }
    public string Open { get { return (string)Language.listId["id6320"]; } }
    public string Siege { get { return (string)Language.listId["id6321"]; } }
    public string MoreResourcesMoreMaterials { get { return (string)Language.listId["id12639"]; } }
    public string Title { get { return (string)Language.listId["id6326"]; } }
    public string LocationLevel { get { return (string)Language.listId["id1102"]; } }
    public string MovingCityIsImpossible { get { return (string)Language.listId["id2794"]; } }
	public string InfoGoldOfGodsMine_Text { get { return (string)Language.listId["id11499"]; } }
    public string RequiredItemsIsMissing { get { return (string)Language.listId["id7451"]; } }
    public string InfoBonuseMine_Revenge_Text { get { return (string)Language.listId["id12630"]; } }
    public string CannotAttackLocationCapturedByJarlOfYourClan { get { return (string)Language.listId["id1808"]; } }
    public string GoldOfTheGodsTimer_Text { get { return (string)Language.listId["id11480"]; } }
    public string PlayerHas { get { return (string)Language.listId["id2796"]; } }
    public string CityLevel { get { return (string)Language.listId["id1101"]; } }
    public string YourForcesAreInLocation { get { return (string)Language.listId["id1110"]; } }
    public string Invaders_Text_Caption1 { get { return (string)Language.listId["id7929"]; } }
    public string GoldAmount { get { return (string)Language.listId["id1107"]; } }
    public string IsMissing { get { return (string)Language.listId["id1792"]; } }
    public string ClansChief { get { return (string)Language.listId["id6402"]; } }
    public string InfoGoldOfGodsMine_SpeedText { get { return (string)Language.listId["id11516"]; } }
    public string GoldMineDisappear { get { return (string)Language.listId["id11531"]; } }
    public string YourForcesAreLeavingLocation { get { return (string)Language.listId["id1112"]; } }
    public string ChooseTimeTillBeginningOfJointOnslaughtOfTargetWithinAllForcesUnitedUnderYourBanners { get { return (string)Language.listId["id6253"]; } }
    public string CoordinatesChiefs { get { return (string)Language.listId["id6449"]; } }
    public string Kvk2Timer_Text { get { return (string)Language.listId["id13333"]; } }
    public string PlacePowerCapturedYourClanAndIsInProtectedYouCanSendItToTheirReinforcement { get { return (string)Language.listId["id6451"]; } }
    public string Invaders_Text_Part2 { get { return (string)Language.listId["id7930"]; } }
    public string OtherPlayerCityActiveShield { get { return (string)Language.listId["id7720"]; } }
    public string NotCapturedCantMoveTownTownLevelIsAbove5 { get { return (string)Language.listId["id7452"]; } }
    public string InfoBonuseMine_Revenge { get { return (string)Language.listId["id12629"]; } }
    public string LocationIsNotCapturedTransferringCityPossible { get { return (string)Language.listId["id6019"]; } }
    public string Power { get { return (string)Language.listId["id2007"]; } }
    public string InCityRunsPeaceTreatyAttackOrEspionageIsImpossible { get { return (string)Language.listId["id2799"]; } }
    public string MovingCityIsPossible { get { return (string)Language.listId["id2795"]; } }
    public string WithHelpOfItemYouAtAnyMomentCanMoveYourCity { get { return (string)Language.listId["id2808"]; } }
    public string Invaders_Text_Part1 { get { return (string)Language.listId["id7866"]; } }
    public string LocationCapturedByYourClansman { get { return (string)Language.listId["id1807"]; } }
    public string OhJarlGodsFavorYouByRevealingPlaceOfPower { get { return (string)Language.listId["id6417"]; } }
    public string ThisIsYourCity { get { return (string)Language.listId["id2004"]; } }
    public string MillennialForest { get { return (string)Language.listId["id6810"]; } }
    public string ResourceProductionInProgress { get { return (string)Language.listId["id1109"]; } }

    /// <summary>
    /// Backing field for Timing. It stays null until the first read of Timing and then holds the
    /// same array for the life of the instance.
    /// </summary>
    private SimpleJson.JSONArray _Timing = null;
    /// <summary>
    /// Timing is the only member here that caches. Its values are looked up once, so later reads
    /// return the entries fetched on first access rather than looking them up again.
    /// </summary>
    public SimpleJson.JSONArray Timing
    {
        get
        {
            // Fast path: once the array exists it is returned as is, so all callers share one
            // instance and any change one caller makes to it is seen by the rest.
            if (_Timing != null)
                return _Timing;

            // The array is built on the first read only and is not re-created afterwards, since
            // nothing in this class sets the field back to null.
            _Timing = new SimpleJson.JSONArray();
            // This is index 0. The six Add calls give indices 0 through 5 in call order; for
            // example, the entry for key id6258 lands at index 3. Callers that index into Timing
            // depend on this order.
            _Timing.Add(Language.listId["id6255"]);     //03:00
            _Timing.Add(Language.listId["id6256"]);     //06:00
            _Timing.Add(Language.listId["id6257"]);     //09:00
            _Timing.Add(Language.listId["id6258"]);     //12:00
            _Timing.Add(Language.listId["id6259"]);     //15:00
            // Last entry, at index 5, which makes Count 6. Adding or removing a line here shifts
            // the indices callers see.
            _Timing.Add(Language.listId["id6260"]);     //18:00

            // Returns the freshly filled array, which is now cached in _Timing for every later
            // read.
            return _Timing;
        }
    }
}
