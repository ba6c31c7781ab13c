/// <summary>
/// Nine string properties that look up a fixed Language.listId key on every read, plus three JSON
/// arrays. Each array is built on its first read, stored in its own field and returned as the same
/// instance afterwards. The arrays are independent: reading one does not build the others, and they
/// hold four, nine and six entries.
/// </summary>
public class XStronghold_Statistics_BonusesOfBuildings_Screen
{
	/// <summary>
	/// Each of these three fields is null until its property is first read.
	/// </summary>
	SimpleJson.JSONArray _Statistics_ConvoysBlock;
	SimpleJson.JSONArray _Statistic_MilitaryBlock;
	SimpleJson.JSONArray _Statistic_CommonBlock;
	public string AttackOfForces { get { return (string)Language.listId["id2548"]; } }
	public string CaravanStatistics { get { return (string)Language.listId["id7716"]; } }
	public string AdditionalInformationAboutAttack { get { return (string)Language.listId["id2682"]; } }
	public string SpeedOfResearchesImprovement { get { return (string)Language.listId["id2551"]; } }
	public string SpeedOfTrainingWarriors { get { return (string)Language.listId["id2550"]; } }
	public string ProtectionAgainstAttacks { get { return (string)Language.listId["id2681"]; } }
	public string SpeedOfMarches { get { return (string)Language.listId["id2552"]; } }
	public string DefenceOfCity { get { return (string)Language.listId["id2547"]; } }
	public string CapacityOfForces { get { return (string)Language.listId["id2549"]; } }
	public SimpleJson.JSONArray Statistics_ConvoysBlock
	{
		get
		{
			if ( _Statistics_ConvoysBlock != null )
				return _Statistics_ConvoysBlock;
			_Statistics_ConvoysBlock = new SimpleJson.JSONArray();
			// Convoy entries: position 0 is id8246 and position 3 is id8249.
			_Statistics_ConvoysBlock.Add( Language.listId["id8246"] );
			_Statistics_ConvoysBlock.Add( Language.listId["id8247"] );
			_Statistics_ConvoysBlock.Add( Language.listId["id8248"] );
			_Statistics_ConvoysBlock.Add( Language.listId["id8249"] );
			return _Statistics_ConvoysBlock;
		}
	}
	/// <summary>
	/// Nine entries, from id8237 at position 0 through id8245 at position 8; these keys come just
	/// before the convoy keys that start at id8246.
	/// </summary>
	public SimpleJson.JSONArray Statistic_MilitaryBlock
	{
		get
		{
			if ( _Statistic_MilitaryBlock != null )
				return _Statistic_MilitaryBlock;
			_Statistic_MilitaryBlock = new SimpleJson.JSONArray();
			_Statistic_MilitaryBlock.Add( Language.listId["id8237"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8238"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8239"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8240"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8241"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8242"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8243"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8244"] );
			_Statistic_MilitaryBlock.Add( Language.listId["id8245"] );
			return _Statistic_MilitaryBlock;
		}
	}
	public SimpleJson.JSONArray Statistic_CommonBlock
	{
		get
		{
			if ( _Statistic_CommonBlock != null )
				return _Statistic_CommonBlock;
			_Statistic_CommonBlock = new SimpleJson.JSONArray();
			// Positions 0 to 3 are id8250 to id8253, and positions 4 and 5 jump to id12529 and
			// id12530, so past index 3 a position cannot be derived from key arithmetic.
			_Statistic_CommonBlock.Add( Language.listId["id8250"] );
			_Statistic_CommonBlock.Add( Language.listId["id8251"] );
			_Statistic_CommonBlock.Add( Language.listId["id8252"] );
			_Statistic_CommonBlock.Add( Language.listId["id8253"] );
			_Statistic_CommonBlock.Add( Language.listId["id12529"] );
			_Statistic_CommonBlock.Add( Language.listId["id12530"] );
			return _Statistic_CommonBlock;
		}
	}
}
