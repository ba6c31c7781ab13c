/*
 * Client-side model of the logged-in player. It holds plain properties for profile values, plus
 * dictionaries and lists for cities, world locations, bookmarks, items, research, boosts, queues,
 * contacts, mail counters and alliance data. Most collection fields are readonly, so their
 * references stay fixed and other code updates their contents in place. MailCounters and
 * AllianceMembers are plain fields and can be replaced. Cities are created on demand by GetCity,
 * and quest state lives in the owned CurrentQuests instance.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Model;

public class User
{
    public int Id { get; set; }
    public int Xp { get; set; }
    public double Power { get; set; }
    public double QuestPower { get; set; }
    public int Level { get; set; }
    public int Money { get; set; }
    public int LoyaltyPoints { get; set; }
    public int ValourPoints { get; set; }
    public VipStatusData VipStatusData { get; set; }
    public VipStatusType VipStatus { get; set; }
    public int VipPoints { get; set; }
    public string Name { get; set; }
    public int BookmarkQuantity { get; set; }
    public BankViewMode BankViewMode { get; set; }
    public bool UseFbAvatar { get; set; }
    public string Avatar { get; set; }
    public int AllianceMarketHistoryCount { get; set; }
    public int Fraction { get; set; }
    public DateTime ConnectTime { get; set; }
    public DateTime RegisterTime { get; set; }
    public AssaultCountData AssaultCount { get; set; }
    public DignityInfoData AssignedDignity { get; set; }
    
    /// <summary>
    /// Can only be set inside this class; the constructor starts it at 1.
    /// </summary>
    public int CurrentCityId { get; private set; }
    public CityData CurrentCity { get { return GetCity(CurrentCityId); } }

    /// <summary>
    /// Any id not yet known gets an empty CityData, which is stored in Cities. So merely reading a
    /// city adds an entry: GetCity(7) on a fresh User creates key 7. CurrentCity goes through this
    /// path as well.
    /// </summary>
    public CityData GetCity(int id)
    {
        if (!Cities.ContainsKey(id))
        {
            Cities[id] = new CityData(id);
        }
        return Cities[id];
    }

    /// <summary>
    /// Defaults before any server data arrives: current city id 1 and fraction 1.
    /// </summary>
    public User()
    {
        CurrentCityId = 1;
        Fraction = 1;
    }

    public readonly Dictionary<int, CityData> Cities = new Dictionary<int, CityData>();
    public readonly Dictionary<Point, WorldLocationData> WorldLocations = new Dictionary<Point, WorldLocationData>();
    public readonly Dictionary<int, AllianceCityWallInfo> AllianceCityWalls = new Dictionary<int, AllianceCityWallInfo>();
    public readonly Dictionary<Point, Dictionary<int, WallFlags>> AllianceCityWallPoints = new Dictionary<Point, Dictionary<int, WallFlags>>();
    public readonly Dictionary<int, BookmarkData> Bookmarks = new Dictionary<int, BookmarkData>();
    public readonly Dictionary<int, CompetitionData> Competitions = new Dictionary<int, CompetitionData>();
    /// <summary>
    /// Bookmarks are held in two dictionaries, one keyed by id and one keyed by map point. Nothing
    /// in this class keeps the two in step.
    /// </summary>
    public readonly Dictionary<Point, BookmarkData> BookmarksByPoint = new Dictionary<Point, BookmarkData>();
    public readonly Dictionary<int, ItemData> Items = new Dictionary<int, ItemData>();
    public readonly Dictionary<int, ItemData> AllianceMarketItems = new Dictionary<int, ItemData>();
    /// <summary>
    /// Research is keyed by research type. ResearchQueue and the other queues below are keyed by
    /// string.
    /// </summary>
    public readonly Dictionary<ResearchType, int> Research = new Dictionary<ResearchType, int>();
    public readonly Dictionary<string, ResearchData> ResearchQueue = new Dictionary<string, ResearchData>();
    public readonly Dictionary<BoostType, BoostData> Boosts = new Dictionary<BoostType, BoostData>();
    public readonly Dictionary<string, TaskData> Tasks = new Dictionary<string, TaskData>();
    public readonly Dictionary<int, AllianceGiftData> AllianceGifts = new Dictionary<int, AllianceGiftData>();
    public readonly List<ProposalData> Proposals = new List<ProposalData>();
    public readonly List<PresentData> PromoAwardPresents = new List<PresentData>();
    public readonly List<ProductData> BankProduct = new List<ProductData>();
    public AllianceData Alliance;
    public AllianceMemberRoleType AllianceRole;
    public int AllianceMembersCount;
    public AllianceShortRequestEventData Requests;
    public AllianceHelpPointsData HelpPointsData;
    public CompetitionData CompetitionOpened;
    public CompetitionData CompetitionRating;
    public readonly CurrentQuests Quests = new CurrentQuests();

    //Recovery and resurrection
    public readonly Dictionary<UnitId, int> RecoveryUnits = new Dictionary<UnitId, int>();
    public readonly Dictionary<string, RecoveryData> RecoveryQueue = new Dictionary<string, RecoveryData>();
    public readonly Dictionary<UnitId, int> ResurrectionUnits = new Dictionary<UnitId, int>();
    public readonly Dictionary<string, RecoveryData> ResurrectionQueue = new Dictionary<string, RecoveryData>();

    // Materials
    public readonly Dictionary<int, MaterialData> Materials = new Dictionary<int, MaterialData>();

    // Jewels
    public readonly Dictionary<int, JewelData> Jewels = new Dictionary<int, JewelData>();

    // Craft
    public readonly Dictionary<string, CraftData> CraftQueue = new Dictionary<string, CraftData>();
    public readonly Dictionary<string, JewelCraftData> JewelCraftQueue = new Dictionary<string, JewelCraftData>();

    // Armor
    public readonly Dictionary<int, ArmorData> Armor = new Dictionary<int, ArmorData>();

    // Contacts
    public readonly Dictionary<int, ContactData> Contacts = new Dictionary<int, ContactData>();
    public readonly Dictionary<int, BlacklistUserData> BlacklistUsers = new Dictionary<int, BlacklistUserData>();

    /// <summary>
    /// Mail groups with no entry read as zero through the count properties below.
    /// </summary>
    public Dictionary<MailGroup, MailCounterData> MailCounters = new Dictionary<MailGroup, MailCounterData>();

    public int ContactsCount
    {
        get { return Contacts.Count; }
    }
    public int PrivateCount
    {
        // Each count property checks for the group first; for example, with no Private entry, both
        // Private counts return 0.
        get { return MailCounters.ContainsKey(MailGroup.Private) ? MailCounters[MailGroup.Private].Count : 0; }
    }
    public int PrivateUnreadCount
    {
        get { return MailCounters.ContainsKey(MailGroup.Private) ? MailCounters[MailGroup.Private].Unread : 0; }
    }
    public int BattleCount
    {
        get { return MailCounters.ContainsKey(MailGroup.Battle) ? MailCounters[MailGroup.Battle].Count : 0; }
    }
    public int BattleUnreadCount
    {
        get { return MailCounters.ContainsKey(MailGroup.Battle) ? MailCounters[MailGroup.Battle].Unread : 0; }
    }
    public int SystemCount
    {
        get { return MailCounters.ContainsKey(MailGroup.System) ? MailCounters[MailGroup.System].Count : 0; }
    }
    public int SystemUnreadCount
    {
        get { return MailCounters.ContainsKey(MailGroup.System) ? MailCounters[MailGroup.System].Unread : 0; }
    }

    /// <summary>
    /// Starts from an empty JSON object, so the field has a value before any member data arrives.
    /// </summary>
    public AllianceMemberEventData AllianceMembers = new AllianceMemberEventData(new SimpleJson.JSONClass());
    public readonly List<AllianceHelpRequestData> UserHelpRequests = new List<AllianceHelpRequestData>();
    public readonly List<AllianceHelpRequestData> AllianceHelpRequests = new List<AllianceHelpRequestData>();

    /// <summary>
    /// If the current city has a phantom, the Z of the phantom's point is returned; otherwise the
    /// city's own KingdomId is used.
    /// </summary>
    public int GetUserBaseKingdomId()
    {
        if (CurrentCity.CityPhantom != null)
        {
            return CurrentCity.CityPhantom.Point.Z;
        }
        return CurrentCity.KingdomId;
    }

    /// <summary>
    /// A request matches on type and process key. For Recovery it must also match the city id. For
    /// example, a Recovery request for key "a" in city 2 is not found when cityId is left at its
    /// default of 0.
    /// </summary>
    public bool ContainsUserHelpRequest(HelpType type, string key, int cityId = 0)
    {
        for (int i = 0; i < UserHelpRequests.Count; i++)
        {
            AllianceHelpRequestData item = UserHelpRequests[i];

            if (item.Type != type)
            {
                continue;
            }
            if (item.ProcessKey != key)
            {
                continue;
            }
            if (type == HelpType.Recovery && cityId != item.CityId)
            {
                continue;
            }

            return true;
        }

        return false;
    }
}
