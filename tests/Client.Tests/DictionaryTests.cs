using System.IO;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using Xunit;

public class DictionaryTests
{
	static byte[] ShippedDictionary()
	{
		var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(dir.FullName, "Resources")))
			dir = dir.Parent;
		return File.ReadAllBytes(Path.Combine(dir.FullName, "Resources", "dictionary", "game.dictionary.export"));
	}

	[Fact]
	public void ParseFillsTheEntriesTheGameLooksUp()
	{
		var dictionary = new DictionaryInfo.Dictionary();
		dictionary.Parse(ShippedDictionary());

		Assert.Equal(1, dictionary.Version);
		Assert.Equal("Castle", dictionary.Buildings[1].Name);
		Assert.Equal(2, dictionary.Buildings[1].Levels.Count);
		Assert.Equal(2, dictionary.Buildings[1].MaxLevel);
		Assert.True(dictionary.Units.ContainsKey((UnitId)1));
		Assert.Equal(18, dictionary.BuildingsPlacement.Count);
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
