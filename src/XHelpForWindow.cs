/// <summary>
/// Supplies localized text strings through read-only getters, each of which indexes the shared
/// Language.listId table with one fixed key string and returns that entry. The class keeps no
/// fields, so every read repeats the lookup and returns whatever listId holds at that moment. Every
/// instance therefore yields the same strings. The getters never call one another and need no
/// particular call order. Most keys fall between id12652 and id12758; only PalaceStatsCaravanBtn,
/// PalaceStatsGeneralBtn and ClanTabClan use keys outside that span.
/// </summary>
public class XHelpForWindow
{
    /// <summary>
    /// PlacePowerTitle, PlacePower and PlacePowerWorldmap read the neighbouring keys id12744,
    /// id12743 and id12742, so their texts sit together in the table even though the properties are
    /// spread through the class.
    /// </summary>
    public string PlacePowerTitle { get { return Language.listId["id12744"]; } }
    public string MapResStone { get { return Language.listId["id12749"]; } }
    public string MenuHelp { get { return Language.listId["id12709"]; } }
    /// <summary>
    /// ShrineOdinSpeedUpProccess (id12687) is one of four ShrineOdin properties on the consecutive
    /// keys id12687 to id12690. Renaming a property here changes only its C# name, never which
    /// table entry it returns.
    /// </summary>
    public string ShrineOdinSpeedUpProccess { get { return Language.listId["id12687"]; } }
    public string InvaidersLair { get { return Language.listId["id12712"]; } }
    public string Oracle { get { return Language.listId["id12718"]; } }
    public string MapWorld { get { return Language.listId["id12757"]; } }
    /// <summary>
    /// The MapRes properties use the consecutive keys id12745 through id12751, in the order Silver,
    /// Farm, Lumber, Mine, Stone, Gold and GodGold. MapCity, MapWorld and MapKingdom follow at
    /// id12756 to id12758.
    /// </summary>
    public string MapResMine { get { return Language.listId["id12748"]; } }
    public string News { get { return Language.listId["id12717"]; } }
    public string Palace { get { return Language.listId["id12720"]; } }
    /// <summary>
    /// ResBuildingsFarm opens the run id12737 to id12741 shared by the five ResBuildings
    /// properties. Their key order (Farm, Lumber, Mine, Stone, Silver) differs from the MapRes run,
    /// so reusing one block's key pattern for the other would pair names with the wrong texts.
    /// </summary>
    public string ResBuildingsFarm { get { return Language.listId["id12737"]; } }
    public string PlayerEnemy { get { return Language.listId["id12696"]; } }
    public string WarBlockOnslaughtMember { get { return Language.listId["id12734"]; } }
    public string BarracksUnitInfo { get { return Language.listId["id12684"]; } }
    public string HeroSetOpenSlot { get { return Language.listId["id12698"]; } }
    public string Clan { get { return Language.listId["id12654"]; } }
    public string PlacePowerWorldmap { get { return Language.listId["id12742"]; } }
    public string MassUseChoiceAmountItem { get { return Language.listId["id12716"]; } }
    public string ForgeListMaterial { get { return Language.listId["id12673"]; } }
    /// <summary>
    /// VipItems, VipLevelBonus and Vip read id12682, id12681 and id12680 respectively, the reverse
    /// of their order in the class.
    /// </summary>
    public string VipItems { get { return Language.listId["id12682"];  } }
    public string Barracks { get { return Language.listId["id12683"]; } }
    /// <summary>
    /// PalaceStatsCaravanBtn and PalaceStatsGeneralBtn take id13185 and id13186, outside the
    /// id12720 to id12725 range the other Palace properties use, so finding Palace texts by key
    /// range alone would miss these two.
    /// </summary>
    public string PalaceStatsCaravanBtn { get { return Language.listId["id13185"]; } }
    public string MenuBlackList { get { return Language.listId["id12710"]; } }
    public string Daily { get { return Language.listId["id12694"]; } }
    public string Vip { get { return Language.listId["id12680"]; } }
    /// <summary>
    /// Every Clan property except ClanTabClan reads a key from id12654 to id12667; ClanTabClan
    /// alone uses id13198.
    /// </summary>
    public string ClanAdmission { get { return Language.listId["id12662"]; } }
    public string MapKingdom { get { return Language.listId["id12758"]; } }
    public string ClanTitleMember { get { return Language.listId["id12661"]; } }
    public string Proccess { get { return Language.listId["id12727"]; } }
    public string PlacePower { get { return Language.listId["id12743"]; } }
    public string ClanChangeShield { get { return Language.listId["id12664"]; } }
    public string Settings { get { return Language.listId["id12732"]; } }
    public string PalaceMilitaryGeneralInfo { get { return Language.listId["id12723"]; } }
    public string Forge { get { return Language.listId["id12672"]; } }
    public string BuyResourcesBuy { get { return Language.listId["id12679"]; } }
    public string MeadHall { get { return Language.listId["id12652"]; } }
    public string Boosts { get { return Language.listId["id12676"]; } }
    public string ResBuildingsLumber { get { return Language.listId["id12738"]; } }
    public string Rating { get { return Language.listId["id12729"]; } }
    public string ForgeCreateItem { get { return Language.listId["id12671"]; } }
    public string ShrineOdinMarch { get { return Language.listId["id12688"]; } }
    public string InvaidersEnergy { get { return Language.listId["id12713"]; } }
    public string OracleTreeResearches { get { return Language.listId["id12719"]; } }
    public string ShrineOdin { get { return Language.listId["id12689"]; } }
    public string ClanChangeClanName { get { return Language.listId["id12663"]; } }
    public string WarBlock { get { return Language.listId["id12733"]; } }
    public string Tasks { get { return Language.listId["id12711"]; } }
    public string DailyFarmResoucesAll { get { return Language.listId["id12693"]; } }
    public string ForgeStoneInfoRemove { get { return Language.listId["id12674"]; } }
    public string ClanStore { get { return Language.listId["id12658"]; } }
    public string ClanItemBuy { get { return Language.listId["id12659"]; } }
    public string Lazaret { get { return Language.listId["id12699"]; } }
    public string Quests { get { return Language.listId["id12728"]; } }
    public string VipLevelBonus { get { return Language.listId["id12681"];  } }
    public string PalaceMilitaryArmy { get { return Language.listId["id12724"]; } }
    public string ResBuildingsSilver { get { return Language.listId["id12741"]; } }
	public string PalaceStatsGeneralBtn { get { return Language.listId["id13186"]; } }
    public string Market { get { return Language.listId["id12706"]; } }
    public string ResBuildingsStone { get { return Language.listId["id12740"]; } }
    public string MapCity { get { return Language.listId["id12756"]; } }
    public string ShrineOdinGarrisons { get { return Language.listId["id12690"]; } }
    public string Navigator { get { return Language.listId["id12704"]; } }
    public string NavigatorInfo { get { return Language.listId["id12731"]; } }
    public string ClanMenuMember { get { return Language.listId["id12660"]; } }
    public string ClanMenuMemberMakeLider { get { return Language.listId["id12666"]; } }
    public string CuponActivation { get { return Language.listId["id12691"]; } }
    public string ClanEnemyFromList { get { return Language.listId["id12667"]; } }
    public string BuildingConstructionMenu { get { return Language.listId["id12677"]; } }
    public string MapResLumber { get { return Language.listId["id12747"]; } }
    public string PalaceStatsResources { get { return Language.listId["id12721"]; } }
    public string BankLucrativeOffer { get { return Language.listId["id12669"]; } }
    public string PlayerEnemyArmorInfo { get { return Language.listId["id12695"]; } }
    public string ForgeStash { get { return Language.listId["id12675"]; } }
    public string Mail { get { return Language.listId["id12726"];  } }
    public string ItemShopItem { get { return Language.listId["id12700"]; } }
    public string Vault { get { return Language.listId["id12752"];  } }
    public string MarketResourcesHelp { get { return Language.listId["id12707"];  } }
    /// <summary>
    /// Jewellery, JewelleryChoiceStoneRune and JewelleryStash occupy the consecutive keys id12701
    /// to id12703.
    /// </summary>
    public string Jewellery { get { return Language.listId["id12701"]; } }
    public string MoreInfo { get { return Language.listId["id12670"]; } }
    public string HeroAbode { get { return Language.listId["id12736"]; } }
    /// <summary>
    /// The four Invaiders properties read id12712 to id12715, with the bare Invaiders text at
    /// id12714 in the middle of the run.
    /// </summary>
    public string Invaiders { get { return Language.listId["id12714"]; } }
    public string MapResGodGold { get { return Language.listId["id12751"]; } }
    public string Onslaught { get { return Language.listId["id12730"]; } }
    public string CuponAward { get { return Language.listId["id12692"]; } }
    public string HeroSetSave { get { return Language.listId["id12697"]; } }
    public string Wall { get { return Language.listId["id12735"]; } }
    public string ResBuildingsMine { get { return Language.listId["id12739"]; } }
    public string MapResSilver { get { return Language.listId["id12745"]; } }
    public string Chat { get { return Language.listId["id12685"]; } }
    public string MapResGold { get { return Language.listId["id12750"]; } }
    public string ClanCreateShield { get { return Language.listId["id12656"]; } }
    public string Menu { get { return Language.listId["id12708"]; } }
    public string JewelleryStash { get { return Language.listId["id12703"]; } }
    public string ClanHelpMembes { get { return Language.listId["id12657"]; } }
    public string ClanWriteMessage { get { return Language.listId["id12655"]; } }
    public string MeadHallReinforce { get { return Language.listId["id12653"]; } }
    public string Bank { get { return Language.listId["id12668"]; } }
    public string MapResFarm { get { return Language.listId["id12746"]; } }
    public string ChatPlayerInfo { get { return Language.listId["id12686"]; } }
    public string Landmarks { get { return Language.listId["id12705"]; } }
    public string InvaidersMoreInfo { get { return Language.listId["id12715"]; } }
    public string JewelleryChoiceStoneRune { get { return Language.listId["id12702"]; } }
    public string BuildingConstruction { get { return Language.listId["id12678"]; } }
    public string PalaceMilitaryHistory { get { return Language.listId["id12725"]; } }
	public string PalaceEconomResBtn { get { return Language.listId["id12722"];} }
    public string ClanTabClan { get { return Language.listId["id13198"]; } }
    /// <summary>
    /// A key absent from Language.listId shows up only when its own property is read, not when the
    /// class is created, because nothing here is evaluated ahead of use.
    /// </summary>
    public string ClanChangeDescription { get { return Language.listId["id12665"]; } }
}
