using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

/// <summary>
/// A competition (event) and the user's standing in it, timed until it ends. Keys: "eid" timer
/// id, "ctp" type, "cst" status, "lgt" league, "ik" a kingdoms' competition, "cap"/"des"
/// caption and description by language [{"l", "t"}], "irl"/"img" icon and image, "pts" the
/// user's points, "pv" the points counted, "plc" place ("-" when unranked), "mpl" places in all,
/// "tot" members in all, "ft"/"et" finish and end time (unix seconds, UTC), "rp" presents taken,
/// "prs" presents, "chp" check points (keyed from 1), "win" winners' presents, "bns" bonuses, "itm" bonus
/// items [{"k": BonusType, "v"}], "mmb"/"aln" users and alliances ranked, "ip"/"okp"/"otp" the
/// kingdom pairs, "rls" rules [{"rid", "v", "cnd"}], "t"/"s" the timer.
/// </summary>
public class CompetitionData : TimerData
{
    /// <summary>
    /// One scoring rule: what counts, how much, and where it counts.
    /// </summary>
    public class RuleData
    {
        public RuleData(JSONNode data)
        {
            Type = (CompetitionRuleType)data["rid"].AsInt;
            Value = data["v"].AsInt;
            ConditionType = (CompetitionConditionRuleType)data["cnd"].AsInt;
        }

        public CompetitionRuleType Type { get; private set; }

        public int Value { get; private set; }

        public CompetitionConditionRuleType ConditionType { get; private set; }
    }

    public readonly List<RuleData> Rules = new List<RuleData>();
    public readonly Dictionary<string, string> Description = new Dictionary<string, string>();
    public readonly Dictionary<int, CompetitionCheckPoint> CheckPoints = new Dictionary<int, CompetitionCheckPoint>();
    public readonly Dictionary<BonusType, double> ItemsList = new Dictionary<BonusType, double>();
    public readonly List<UserCompetitionMemberData> Members = new List<UserCompetitionMemberData>();
    public readonly List<AllianceCompetitionMemberData> Alliances = new List<AllianceCompetitionMemberData>();
    public readonly List<CompetitionKingdomsPair> OwnKingdomsPair = new List<CompetitionKingdomsPair>();
    public readonly List<CompetitionKingdomsPair> OtherKingdomsPairs = new List<CompetitionKingdomsPair>();

    public CompetitionData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
    {
        foreach (JSONNode node in Entries("rls"))
        {
            Rules.Add(new RuleData(node));
        }
        foreach (JSONNode node in Entries("des"))
        {
            Description[node["l"].Value] = node["t"].Value;
        }
        int index = 1;
        foreach (JSONNode node in Entries("chp"))
        {
            CheckPoints[index++] = new CompetitionCheckPoint(node);
        }
        foreach (JSONNode node in Entries("itm"))
        {
            ItemsList[(BonusType)node["k"].AsInt] = node["v"].AsDouble;
        }
        foreach (JSONNode node in Entries("mmb"))
        {
            Members.Add(new UserCompetitionMemberData(node));
        }
        foreach (JSONNode node in Entries("aln"))
        {
            Alliances.Add(new AllianceCompetitionMemberData(node));
        }
        foreach (JSONNode node in Entries("okp"))
        {
            OwnKingdomsPair.Add(new CompetitionKingdomsPair(node));
        }
        foreach (JSONNode node in Entries("otp"))
        {
            OtherKingdomsPairs.Add(new CompetitionKingdomsPair(node));
        }
    }

    public override string TimerKey
    {
        get { return TimerId.ToString(); }
    }

    public int TimerId
    {
        get { return GetCachedInt("eid"); }
    }

    public CompetitionsType CompetitionsType
    {
        get { return (CompetitionsType)GetCachedInt("ctp"); }
    }

    public CompetitionStatus CompetitionStatus
    {
        get { return (CompetitionStatus)GetCachedInt("cst"); }
    }

    public CompetitionLeagueType LeagueType
    {
        get { return (CompetitionLeagueType)GetCachedInt("lgt"); }
    }

    public bool IsKingdom
    {
        get { return GetCachedBool("ik"); }
    }

    public string IconUrl
    {
        get { return GetCachedString("irl"); }
    }

    public string ImageUrl
    {
        get { return GetCachedString("img"); }
    }

    public double Points
    {
        get { return GetCachedDouble("pts"); }
    }

    public double PointsValue
    {
        get { return GetCachedDouble("pv"); }
    }

    public string Place
    {
        get { return Contains("plc") ? GetCachedString("plc") : "-"; }
    }

    public int MaxPlaces
    {
        get { return GetCachedInt("mpl"); }
    }

    public int Total
    {
        get { return GetCachedInt("tot"); }
    }

    public DateTime FinishTime
    {
        get { return UnixTime.ToDate(GetCachedLong("ft")).ToLocalTime(); }
    }

    public DateTime EndTime
    {
        get { return UnixTime.ToDate(GetCachedLong("et")); }
    }

    public bool ReceivedPresents
    {
        get { return GetCachedBool("rp"); }
    }

    public ArrayData<PresentData> Presents
    {
        get { return GetCached<ArrayData<PresentData>>("prs"); }
    }

    public CompetitionBonusesData Bonuses
    {
        get { return GetCached<CompetitionBonusesData>("bns"); }
    }

    public CompetitionKingdomsPair InfoPair
    {
        get { return GetCached<CompetitionKingdomsPair>("ip"); }
    }

    /// <summary>
    /// The caption in the current language, or an empty string.
    /// </summary>
    public string GetCaption()
    {
        foreach (JSONNode node in Entries("cap"))
        {
            if (node["l"].Value == LanguageInitializer.currentLang)
            {
                return node["t"].Value;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// The winners' presents ordered by the first place each covers.
    /// </summary>
    public List<CompetitionWinnerData> WinnersSortedByPlaces()
    {
        var winners = new List<CompetitionWinnerData>();
        foreach (JSONNode node in Entries("win"))
        {
            winners.Add(new CompetitionWinnerData(node));
        }
        winners.Sort((x, y) => x.Min.CompareTo(y.Min));
        return winners;
    }

    private JSONArray Entries(string key)
    {
        JSONArray array = Contains(key) ? GetJsonNode(key).AsArray : null;
        return array ?? new JSONArray();
    }
}
