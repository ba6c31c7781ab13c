/*
 * Competition member entry that also carries the user, read lazily from "usr".
 */
using Data;
using SimpleJson;

public class UserCompetitionMemberData : CompetitionMemberData
{
    public UserCompetitionMemberData(JSONNode data) : base(data)
    {}

    public UserData User
    {
        get { return GetCached<UserData>("usr"); }
    }
}
