/*
 * Feeds Language.initialize a small language file as JSON and checks that its ids and arrays land
 * in the static text tables.
 */
using Xunit;

public class LanguageTests
{
	[Fact]
	public void InitializeFillsTheTextTablesFromTheLanguageFile()
	{
		Language.initialize("{\"id3461\":\"For free\",\"id72\":\"Spearman\",\"Items.Name\":[\"Gold chest\",\"Wood crate\"]}");

		Assert.Equal("For free", Language.Bank_Dialog.ForFree);
		Assert.Equal("Spearman", (string)Language.Units.Name[0]);
		Assert.Equal("Wood crate", (string)Language.Items.Name[1]);
	}
}
