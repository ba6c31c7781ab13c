/*
 * Competition member entry that also carries its alliance, read lazily from the "aln" key.
 */
using Data;
using SimpleJson;

public class AllianceCompetitionMemberData : CompetitionMemberData
{
    public AllianceCompetitionMemberData(JSONNode data) : base(data)
    { }

    public AllianceData Alliance
    {
        get { return GetCached<AllianceData>("aln"); }
    }
}
