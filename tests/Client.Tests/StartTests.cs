using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;

public class StartTests : JobTest
{
	private const string StartAccount = @"{
  ""profile"": { ""fn"": ""Astrid"", ""pwr"": 345 },
  ""money"": 777,
  ""city"": 1,
  ""resources"": [ { ""rid"": 1, ""g"": 1234, ""c"": 5000 }, { ""rid"": 3, ""g"": 56, ""c"": 4000 } ],
  ""buildings"": [ { ""bid"": 1, ""bkk"": ""castle"", ""l"": 2, ""pid"": 1 }, { ""bid"": 2, ""bkk"": ""farm"", ""l"": 1, ""pid"": 2 } ]
}";

	public StartTests() : base(StartAccount)
	{
	}

	[Fact]
	public void TheClientStartsAgainstTheServerAndHoldsTheAccountItSent()
	{
		// The start itself, up to GameStarted, is asserted by JobTest.
		Assert.Equal("scl.atn", (string)Server.Requests[0]["e"]);
		Assert.Contains(Server.Requests, r => (string)r["e"] == "act.gau");

		var user = CoreBase.Game.User;
		Assert.Equal("Astrid", user.Name);
		Assert.Equal(345.0, user.Power);
		Assert.Equal(777, user.Money);
		var city = user.GetCity(1);
		Assert.NotNull(city.Castle);
		Assert.Equal(2, city.Castle.Level);
		Assert.Equal(1, city.Buildings["farm"].Level);
		Assert.Equal(2, city.Buildings.Count);
		Assert.Equal(1234f, city.Resources[ResourceType.Wood].Gain);
		Assert.Equal(4000, city.Resources[ResourceType.Stone].Capacity);

		// The city's map art loaded and the load screen gave way to the city (JobTest's start waits for it).
		Assert.False(Ngui.gui.LoadScreenPanel.Visible);
		Assert.True(CityView_v2.Instance.IsSpritesExist);
		// No exception logged from the start on.
		var exceptions = Logged((type, message) => type == UnityEngine.LogType.Exception);
		Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
	}

	[Fact]
	public void AScreenAndADialogBuildTheirControls()
	{
		// The mail button's screen: its tabs, the open one's content made from its prefab.
		Ngui.gui.BottomPanel.MailBtnClicked();
		var tabs = PanelManager.Instance.GetPanel<MailPanel>().FindChild<TabControl>();
		Assert.NotEqual(0, tabs.TabsCount);
		Assert.NotNull(tabs.GetTab(tabs.SelectedIndex).Instance);

		// An alert over it: caption, text and the closing button.
		PanelManager.OpenAlertDialog("Caption", "Text", null, "Close");
		var alert = PanelManager.Instance.GetPanel<AlertDialog>();
		var content = alert.GetChilds<AlertContentElements>(true).Single();
		Assert.NotNull(content.Instance);
		Assert.Equal("Text", content.Text);
		Assert.False(content.YesVisible);

		content.NoClick();
		Assert.Null(PanelManager.Instance.GetPanel<AlertDialog>());
		Assert.NotNull(PanelManager.Instance.GetPanel<MailPanel>());
	}
}
