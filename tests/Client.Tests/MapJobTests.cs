using System;
using System.Linq;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the kingdom map and the marches: the world view opened as the map button opens it,
/// the location or screen tapped as the player taps it, and what the server would send pushed
/// through the server stand-in.
/// </summary>
public class MapJobTests : JobTest
{
	private const int Kingdom = 7;

	// What the client logs as an error or exception while a job runs: the job broke somewhere.
	private readonly System.Collections.Generic.List<string> _errors = new System.Collections.Generic.List<string>();

	public MapJobTests()
	{
		Debug.MessageLogged += (type, message) =>
		{
			if (type == LogType.Error || type == LogType.Exception)
				_errors.Add(message);
		};
	}

	// Another player's town at 120,340 and the player, as the server describes them.
	private static readonly string Bjorn = Player(42, "Bjorn", 120);

	private static string Player(int id, string name, int x)
	{
		return "{'uid':" + id + ",'fn':'" + name + "','pwr':900,'aln':{'aid':5,'n':'Ravens'},'lcn':{'x':" + x + ",'y':340,'kid':7,'lt':5}}";
	}

	/// <summary>The server's loc.upd of that player's town.</summary>
	private static string Town(string player, int x)
	{
		return "{'e':'loc.upd','x':" + x + ",'y':340,'kid':7,'lt':5,'lvl':8,'cid':" + x + ",'usr':" + player + "}";
	}

	[Fact]
	public void InspectAnotherPlayer()
	{
		OpenTheMap();
		Send(Town(Bjorn, 120), () => CoreBase.Game.User.WorldLocations.Count == 1);
		var dialog = TapLocation(120, 340);

		dialog.GetChilds<WorldUserInfoBlock>(true).Single().DetailBtnClick();

		Assert.Equal(42, (int)RunUntilRequest("act.stt")["uid"]);
		var statistics = string.Join(",", Enum.GetValues(typeof(StatisticType)).Cast<int>().Select(t => "{'sid':" + t + ",'c':3}"));
		Send("{'e':'usr.stt','usr':" + Bjorn + ",'stt':[" + statistics + "],'vl':2,'lv':60,'rtn':[]}", () => PanelManager.Instance.ActivePanel is EnemyPlayerPanel);
		Assert.Equal("Bjorn", ((EnemyPlayerPanel)PanelManager.Instance.ActivePanel).Caption);
		Assert.Empty(_errors);
	}

	[Fact]
	public void GoToCoordinatesFindAKingdomAndGoToIt()
	{
		OpenTheMap();
		var world = (KingdomView_v2)ViewSwitcher.Instance.WorldView;

		// UpPanel's coordinates button, and the dialog's go button with what the player typed.
		Ngui.gui.UpPanel.ShowGoToPositionDialog();
		var goTo = Find<GoToPositionBlock>();
		goTo.PositionX = "600";
		goTo.PositionY = "340";
		goTo.RightBtnClick();
		Assert.False(goTo.WrongX);
		Assert.True(goTo.MessageIsVisible);
		Assert.Equal(Language.Bookmarks_Dialog.EnteredWrongCoordinates, goTo.MessageLabel);
		goTo.PositionX = "120";
		goTo.RightBtnClick();
		RunUntil(() => world.TargetLocationPoint == new Point(120, 340, Kingdom) && PanelManager.Instance.ActivePanel == null);

		// UpPanel's kingdom search: a number no kingdom has is refused, a known one is looked at.
		Ngui.gui.UpPanel.FindKingdom();
		var find = Find<KingdomFindControl>();
		find.KingdomNumber = "999";
		find.FindClick();
		Assert.Equal(Language.Kingdom_Dialog.YouEnteredWrongKingdomNumber, Find<AlertDialog>().Alert.Text);
		PanelManager.Back();
		find.KingdomNumber = " 8 ";
		find.FindClick();
		Assert.Null(PanelManager.Instance.ActivePanel);
		Assert.Empty(_errors);
	}

	[Fact]
	public void BookmarkTwoLocationsAndRemoveOne()
	{
		OpenTheMap();
		Send("[{'e':'bkq.upd','bq':10}," + Town(Bjorn, 120) + "," + Town(Player(43, "Sven", 122), 122) + "]", () => CoreBase.Game.User.WorldLocations.Count == 2);

		// The location dialog's caption star, a colour and a comment, and the save button, for
		// two towns.
		foreach (var x in new[] { 120, 122 })
		{
			TapLocation(x, 340).GetChilds<LocationCaptionControl>(true).Single().BookmarkClick();
			var edit = Find<LocationEditBookmarkBlock>();
			edit.PurpleTileSelected();
			edit.CommentaryText = "raid " + x;
			edit.SaveBookmark();

			var added = RunUntilRequest("act.bka");
			Assert.Equal(x, (int)added["x"]);
			Assert.Equal(3, (int)added["bt"]);
			Assert.Equal("raid " + x, (string)added["m"]);
			Server.Requests.Clear();
			Send("{'e':'bkm.add','bkm':[{'bkk':" + x + ",'bt':3,'n':'bookmark3','m':'raid " + x + "','usr':{'lcn':{'x':" + x + ",'y':340,'kid':7}}}]}",
				() => CoreBase.Game.User.BookmarksByPoint.ContainsKey(new Point(x, 340, Kingdom)));
		}

		// The town's bookmark again, and its remove button.
		TapLocation(120, 340).GetChilds<LocationCaptionControl>(true).Single().BookmarkClick();
		Find<LocationEditBookmarkBlock>().RemoveBookmark();

		Assert.Equal(120, (int)RunUntilRequest("act.bkd")["bkk"]);
		Send("{'e':'bkm.del','bkm':[{'bkk':120}]}", () => CoreBase.Game.User.Bookmarks.Count == 1);
		Assert.Empty(_errors);
	}

	/// <summary>
	/// The server's word on where the player's town stands and which kingdoms there are, then the
	/// world view as BottomPanel's city/world button opens it.
	/// </summary>
	private void OpenTheMap()
	{
		Send("[{'e':'cty.cod','cid':1,'x':100,'y':300,'kid':7},{'e':'knd.lst','knd':[{'kid':7,'x':1,'y':1,'sid':1,'n':'Seven'},{'kid':8,'x':2,'y':1,'sid':1,'n':'Eight'}]}]",
			() => CoreBase.Game.KingdomManager.KingdomsById.Count == 2);
		Ngui.gui.BottomPanel.CityWorldBtnClicked();
		RunUntil(() => ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.WorldView && !ViewSwitcher.Instance.IsSwitching);
	}

	/// <summary>The control of type T on the open panel.</summary>
	private static T Find<T>() where T : DynamicControl
	{
		EngineHost.RunFrame();
		var panel = PanelManager.Instance.ActivePanel;
		return panel as T ?? panel.GetChilds<T>(true).First();
	}

	/// <summary>What a tap on the location at x, y of the kingdom ends in; returns the dialog it opens.</summary>
	private static WorldLocationDialog TapLocation(int x, int y)
	{
		CoreBase.Game.KingdomManager.LocationClicked(new Point(x, y, Kingdom));
		return Assert.IsType<WorldLocationDialog>(PanelManager.Instance.ActivePanel);
	}

	/// <summary>The server sends json (single quotes for double); frames run until shown holds.</summary>
	private void Send(string json, Func<bool> shown)
	{
		Server.Send(json.Replace('\'', '"'));
		RunUntil(shown);
	}

	private static void RunUntil(Func<bool> condition)
	{
		var end = DateTime.UtcNow + TimeSpan.FromSeconds(5);
		while (!condition() && DateTime.UtcNow < end)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(condition(), "shown");
	}
}
