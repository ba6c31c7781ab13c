using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using Xunit;

public class DictionaryTests : JobTest
{
	[Fact]
	public void ParseFillsTheEntriesTheGameLooksUp()
	{
		// The shipped dictionary as the started program loaded it through the bundle list.
		var dictionary = CoreBase.Game.Dictionary;

		Assert.Equal(1, dictionary.Version);
		Assert.Equal("Castle", dictionary.Buildings[1].Name);
		Assert.Equal(2, dictionary.Buildings[1].Levels.Count);
		Assert.Equal(2, dictionary.Buildings[1].MaxLevel);
		Assert.True(dictionary.Units.ContainsKey((UnitId)1));
		Assert.Equal(20, dictionary.BuildingsPlacement.Count);
		// A boost type takes its category from the boost categories read before it.
		Assert.Equal(BoostCategory.Permanent, dictionary.BoostTypes[BoostType.SpeedupProductionFood].Category);
	}

	[Fact]
	public void AMissingListLeavesItsCollectionEmptyAndAMissingConstantReadsZero()
	{
		var dictionary = new DictionaryInfo.Dictionary();
		dictionary.Parse(System.Text.Encoding.UTF8.GetBytes("{\"version\":7}"));

		Assert.Equal(7, dictionary.Version);
		Assert.Empty(dictionary.Buildings);
		Assert.Equal(0f, dictionary.GetConstant((CommonConstants)1));
	}
}
