/*
 * Tests for the client's handling of server pushes: a shared base class boots the game inside the
 * engine stub, and each test class sends one or more event frames through Receive, then checks the
 * User's collections and the events the manager raised. The base constructor's order matters:
 * reset the engine, hook the log, load the scene, run one frame so the managers exist, drive
 * StartGame until the User is set, and only then parse the dictionary. Every test class is in the
 * xUnit collection "engine", so they run one at a time, since they share the static engine state
 * that EngineHost.Reset clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;

/// <summary>
/// Starts the client as the scene does (Game.InitStage1 creates the managers) up to the point where
/// Game.StartGame has made the User, with the shipped dictionary and without connecting; then hands
/// the server's events to ServerController as an incoming frame's JSON. Handler failures that
/// ServerController logs fail the test. Dispose clears the engine.
/// </summary>
public abstract class ManagerTest : IDisposable
{
	/// <summary>
	/// Looked up once by reflection because MessageHandler is private. It is an instance method, so
	/// Receive invokes it on CoreBase.Server. If the name no longer matches, this is null and every
	/// Receive throws.
	/// </summary>
	private static readonly MethodInfo Incoming =
		typeof(ServerController).GetMethod("MessageHandler", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>
	/// Filled by Logged, including during start-up. Receive asserts that it is empty after each
	/// frame, so an error logged earlier is still reported at the first Receive.
	/// </summary>
	private readonly List<string> _errors = new List<string>();
	/// <summary>
	/// A new folder under the temp path for each test instance, named by a GUID so concurrent or
	/// leftover runs don't collide. Dispose deletes it with its contents.
	/// </summary>
	private readonly string _folder = Path.Combine(Path.GetTempPath(), "client-managers-" + Guid.NewGuid().ToString("N"));

	protected readonly Game game;

	protected ManagerTest()
	{
		EngineHost.Reset();
		// The console is silenced and Logged is subscribed before the scene loads, so messages
		// from start-up are collected too. Dispose undoes both.
		Debug.WriteToConsole = false;
		Debug.MessageLogged += Logged;
		Directory.CreateDirectory(_folder);
		game = MainScene.Load(MainScene.FindResources(), _folder, 9);
		// CoreBase.Start runs Game.InitStage1 in the first frame; Game.StartGame then creates the User.
		EngineHost.RunFrame();
		// Confirms that the first frame ran InitStage1 before StartGame is started.
		Assert.NotNull(game.NewsManager);
		// StartGame is a coroutine, so it advances only as frames run. Up to 10 frames are given
		// for it to set User; the assertion after the loop fails the test if it never does.
		game.StartCoroutine(game.StartGame());
		for (int i = 0; i < 10 && game.User == null; i++)
		{
			EngineHost.RunFrame();
		}
		Assert.NotNull(game.User);
		// What the dictionary download would give: the dictionary that ships with the program.
		// The game's dictionary is in place before it is parsed, as BundlesPreloader does: the boost
		// types look their categories up in it.
		game.Dictionary = new DictionaryInfo.Dictionary();
		game.Dictionary.Parse(File.ReadAllBytes(Path.Combine(MainScene.FindResources(), "dictionary", "game.dictionary.export")));
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Debug.MessageLogged -= Logged;
		Debug.WriteToConsole = true;
		Directory.Delete(_folder, true);
	}

	/// <summary>
	/// One incoming frame: a JSON array of events (single quotes stand for double ones).
	/// </summary>
	protected void Receive(string json)
	{
		// Only single quotes are swapped, so test JSON can't hold a literal quote inside a value.
		// An exception thrown by a handler arrives wrapped in TargetInvocationException and fails
		// the test as well.
		Incoming.Invoke(CoreBase.Server, new object[] { json.Replace('\'', '"') });
		Assert.Empty(_errors);
	}

	/// <summary>
	/// A message counts only if its text starts with "ServerController:", whatever its LogType.
	/// Everything else logged is ignored.
	/// </summary>
	private void Logged(LogType type, string message)
	{
		if (message.StartsWith("ServerController:"))
		{
			_errors.Add(message);
		}
	}
}

[Collection("engine")]
public class NewsManagerTests : ManagerTest
{
	[Fact]
	public void APageIsHandedOnNewestFirstAndOnlyAnUnreadNewsLowersTheUnreadCount()
	{
		// nop 2 is the unread count the later asserts start from.
		Receive("[{'e':'nws.add','cnt':3,'nop':2}]");
		List<NewsData> page = null;
		// Attached after nws.add, so only the page from nws.lst is captured. The list keeps the
		// manager's NewsData objects, which is how page[1] shows a later open.
		game.NewsManager.NewsList += list => page = list;

		Receive("[{'e':'nws.lst','nws':[{'nid':1,'d':100,'r':false},{'nid':2,'d':300,'r':true},{'nid':3,'d':200,'r':false}]}]");
		// Ordered by d, largest first: 300, 200, 100 gives ids 2, 3, 1.
		Assert.Equal(new[] { 2, 3, 1 }, page.ConvertAll(n => n.Id));

		// News 2 was already read (r true), so the count stays at 2. Opening news 3 twice lowers
		// it only once, to 1, and news 3 is page[1].
		Receive("[{'e':'nws.opn','nid':2}]");
		Assert.Equal(2, game.NewsStatusData.NotReadedCount);
		Receive("[{'e':'nws.opn','nid':3},{'e':'nws.opn','nid':3}]");
		Assert.Equal(1, game.NewsStatusData.NotReadedCount);
		Assert.True(page[1].Readed);
	}
}

[Collection("engine")]
public class ContactsManagerTests : ManagerTest
{
	[Fact]
	public void PushesAddMergeAndRemoveContactsAndReportTheirIds()
	{
		var reported = new List<string>();
		game.ContactsManager.ContactsChanged += (type, ids) => reported.Add(type + ":" + string.Join(",", ids));

		// Contacts 7 and 8 are added. The update merges only d into 7, so the name Ulf stays, and
		// it reports 9 without adding it. The delete removes 8, leaving only 7.
		Receive("[{'e':'cnt.add','cnt':[{'uid':7,'n':'Ulf','d':'old'},{'uid':8,'n':'Sven'}]}," +
			"{'e':'cnt.upd','cnt':[{'uid':7,'d':'new'},{'uid':9,'d':'unknown'}]},{'e':'cnt.del','cnt':[{'uid':8}]}]");

		var contacts = game.User.Contacts;
		Assert.Equal(new[] { 7 }, new List<int>(contacts.Keys));
		Assert.Equal("Ulf", contacts[7].Name);
		Assert.Equal("new", contacts[7].Description);
		Assert.Equal(new[] { "Add:7,8", "Update:7,9", "Remove:8" }, reported);
	}
}

[Collection("engine")]
public class ResearchManagerTests : ManagerTest
{
	[Fact]
	public void TheQueueHoldsAnEntryUntilItsDeleteAndTheResearchTakesTheLevelSent()
	{
		var user = game.User;

		// t and s are both 600; RemainingTime may be up to 10 below that to allow for time passing
		// before the check.
		Receive("[{'e':'rsq.add','rsq':[{'ekk':'q1','rid':3,'l':2,'t':600,'s':600}]}]");
		// The same object: the lookup by research type finds the entry stored under its ekk key
		// q1.
		Assert.Same(user.ResearchQueue["q1"], ResearchManager.FindResearchQueueByType((ResearchType)3));
		Assert.InRange(user.ResearchQueue["q1"].RemainingTime, 590f, 600f);

		// One frame holding three events: delete the queue entry, add research 3 at level 2, then
		// update it to 3. The final 3 (not 2 + 3 = 5) shows that an update replaces the level.
		Receive("[{'e':'rsq.del','rsq':[{'ekk':'q1'}]},{'e':'rsc.add','rsc':[{'rid':3,'l':2}]}," +
			"{'e':'rsc.upd','rsc':[{'rid':3,'l':3}]}]");
		Assert.Empty(user.ResearchQueue);
		Assert.Null(ResearchManager.FindResearchQueueByType((ResearchType)3));
		Assert.Equal(3, user.Research[(ResearchType)3]);
	}
}

[Collection("engine")]
public class HeroManagerTests : ManagerTest
{
	[Fact]
	public void AnUpdateRaisesOnlyThePartsThatChangedAndEachKindOfSetChange()
	{
		var heroes = game.HeroManager;
		// The starting hero of city 1 is sent before any handler is attached, so nothing from it
		// is recorded.
		Receive("[{'e':'hro.add','cid':1,'her':{'lvl':2,'xp':10,'set':[{'sid':1,'nm':'a'},{'sid':2,'nm':'b'}]}}]");

		var raised = new List<string>();
		heroes.HeroLevelChanged += level => raised.Add("level " + level);
		heroes.HeroXpChanged += () => raised.Add("xp");
		heroes.HeroSetChanged += (type, ids) => raised.Add(type + " " + string.Join(",", ids));
		heroes.HeroChanged += city => raised.Add("hero " + city);

		// lvl changes and set 2 changes (nm b to c), set 3 is new and set 1 is missing. There is
		// no xp, so HeroXpChanged must not fire and Xp stays 10. The assert fixes the order:
		// level, Add, Update, Remove, then the whole-hero event with city id 1.
		Receive("[{'e':'hro.upd','cid':1,'her':{'lvl':3,'set':[{'sid':2,'nm':'c'},{'sid':3,'nm':'d'}]}}]");

		Assert.Equal(new[] { "level 2", "Add 3", "Update 2", "Remove 1", "hero 1" }, raised);
		Assert.Equal(10f, game.User.GetCity(1).Hero.Xp);
	}
}

[Collection("engine")]
public class MarchManagerTests : ManagerTest
{
	[Fact]
	public void AnAddReplacesTheKnownEnemyMarchesAndUpdatesAndDeletesKeepThemInStep()
	{
		var marches = game.MarchManager.EnemyMarches;

		// The second add replaces a and b with c alone, and the update moves c to kid 2. The
		// update and delete of d, which was never added, leave the map unchanged and must log no
		// ServerController error.
		Receive("[{'e':'min.add','min':[{'mid':'a','kid':1},{'mid':'b','kid':1}]},{'e':'min.add','min':[{'mid':'c','kid':1}]}," +
			"{'e':'min.upd','mid':'c','kid':2},{'e':'min.upd','mid':'d','kid':1},{'e':'min.del','mid':'d'}]");

		Assert.Equal(new[] { "c" }, new List<string>(marches.Keys));
		Assert.Equal(2, marches["c"].KingdomId);
	}
}

[Collection("engine")]
public class QuestManagerTests : ManagerTest
{
	[Fact]
	public void AQuestTakenOffTheCompletedListIsActiveAgain()
	{
		var quests = game.User.Quests;

		// 5 and 6 go on the completed list and 7 on the qsd list. Taking 5 off the completed list
		// makes it Active again while 6 stays Completed.
		Receive("[{'e':'qsc.add','qsc':[{'qid':5},{'qid':6}]},{'e':'qsd.add','qsd':[{'qid':7}]},{'e':'qsc.del','qsc':[{'qid':5}]}]");

		Assert.Equal(QuestStatus.Active, quests.GetQuestStatus(5));
		Assert.Equal(QuestStatus.Completed, quests.GetQuestStatus(6));
		Assert.Equal(QuestStatus.Closed, quests.GetQuestStatus(7));
	}
}

[Collection("engine")]
public class CraftManagerTests : ManagerTest
{
	[Fact]
	public void MaterialUpdatesMergeTheirClassesAndARefreshReplacesAllMaterials()
	{
		var materials = game.User.Materials;

		Receive("[{'e':'mat.add','mat':[{'mid':1,'cls':[{'cid':1,'c':3}]},{'mid':2,'cls':[{'cid':1,'c':1}]}]}," +
			"{'e':'mat.upd','mat':[{'mid':1,'cls':[{'cid':2,'c':4}]}]},{'e':'mat.del','mat':[{'mid':2}]}]");
		Assert.Equal(new[] { 1 }, new List<int>(materials.Keys));
		Assert.Equal(3, materials[1].Classes[(MaterialClassType)1]);
		Assert.Equal(4, materials[1].Classes[(MaterialClassType)2]);

		Receive("[{'e':'mat.rfr','mat':[{'mid':9,'cls':[{'cid':1,'c':2}]}]}]");
		Assert.Equal(new[] { 9 }, new List<int>(materials.Keys));
	}
}

[Collection("engine")]
public class CompetitionsManagerTests : ManagerTest
{
	[Fact]
	public void BonusesCountOnlyTheCompetitionsUnderWayAsStatusesChangeAndCompetitionsGo()
	{
		var competitions = game.CompetitionsManager;
		// The expected sums use only the bid 1 entries, so the test takes bid 1 to be this bonus;
		// bid 2's 100 never counts.
		var bonus = BonusType.CityMeleeDmgBoost;

		// 4 Started, 3 WaitingForStart, 0 Ended; no time ("t" 0) runs until the server ends it.
		Receive("[{'e':'evn.add','evn':[" +
			"{'eid':1,'cst':4,'t':3600,'bns':[{'bid':1,'v':5},{'bid':2,'v':100}]}," +
			"{'eid':2,'cst':3,'t':7200,'bns':[{'bid':1,'v':7}]}," +
			"{'eid':3,'cst':0,'t':600,'bns':[{'bid':1,'v':11}]}," +
			"{'eid':4,'cst':4,'bns':[{'bid':1,'v':2}]}]}]");
		// Only competitions 1 and 4 have started: 5 + 2 = 7. Competition 2 is waiting and 3 has
		// ended, so their 7 and 11 are left out.
		Assert.Equal(7, competitions.GetCurrentAndEqualBonusesValue(bonus));
		// About 3600, competition 1's t, minus the time that has passed.
		Assert.InRange(competitions.GetNotCompletedCompetitions, 3590f, 3600f);

		Receive("[{'e':'evn.ups','eid':2,'cst':4},{'e':'evn.del','eid':1}]");
		// Competition 2 now counts (7), and competition 1's 5 leaves with its delete: 7 + 2 = 9.
		Assert.Equal(9, competitions.GetCurrentAndEqualBonusesValue(bonus));
		// With 1 gone and 2 started, the value follows 2's t of 7200.
		Assert.InRange(competitions.GetNotCompletedCompetitions, 7190f, 7200f);
		// The ended competition 3 stays in the list; only a delete removes one.
		Assert.Equal(new[] { 2, 3, 4 }, new List<int>(game.User.Competitions.Keys));
	}
}

[Collection("engine")]
public class DailyBonusManagerTests : ManagerTest
{
	[Fact]
	public void EachChestPushReplacesTheTimerAndOnlyAnOpenedChestHandsOnItsPresents()
	{
		var daily = game.DailyBonusManager;
		int presents = 0;
		daily.DailyBonusAdded += p => presents++;

		// A push with only lct sets the chest key and timer and raises no DailyBonusAdded.
		Receive("[{'e':'dbn.upd','lct':[{'lti':5,'cid':0,'t':3600}]}]");
		Assert.Equal(5, daily.DailyBonus.DailyBonusKey);
		Assert.Equal(0, presents);

		// The lcp part raises DailyBonusAdded once, even with an empty prs list.
		Receive("[{'e':'dbn.upd','lct':[{'lti':6,'cid':0,'t':60}],'lcp':[{'cid':0,'prs':[]}]}]");
		Assert.Equal(6, daily.DailyBonus.DailyBonusKey);
		// Near 60 rather than 3600: the second push's t replaced the first timer.
		Assert.InRange(daily.DailyBonus.RemainingTime, 50f, 60f);
		Assert.Equal(1, presents);
	}
}
