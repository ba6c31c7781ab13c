/// <summary>
/// Details statistics group whose only change is the military group layout path.
/// </summary>
public class MilitaryTownStatisticsGroup : DetailTownStatisticsGroup
{
    public MilitaryTownStatisticsGroup() : base("Military/MilitaryTownStatisticsGroup")
    {
    }
}
