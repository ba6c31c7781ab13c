using System;
using System.Linq;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the hero, forge, jewelry, item, boost, VIP, quest, task, bonus and news screens:
/// each screen opened as its button opens it, the tap's own handler called, the request the server
/// saw checked, and what the server sends back pushed through its stand-in.
/// </summary>
public class HeroJobTests : JobTest
{
	/// <summary>The first control of type T on the open screens, the top one first.</summary>
	private static T Control<T>() where T : DynamicControl
	{
		EngineHost.RunFrame();
		var found = PanelsFromTop().Select(p => p as T ?? p.GetChilds<T>(true).FirstOrDefault()).FirstOrDefault(c => c != null);
		if (found != null) return found;
		throw new Xunit.Sdk.XunitException("no " + typeof(T).Name + " on screen; the top panel is " + PanelManager.Instance.ActivePanel);
	}

	private static System.Collections.Generic.IEnumerable<DynamicPanel> PanelsFromTop()
	{
		for (var panel = PanelManager.Instance.ActivePanel; panel != null; panel = PanelManager.Instance.GetPrevSiblingPanel(panel))
			yield return panel;
	}

	/// <summary>The server stand-in writes the event; frames run until the client shows it.</summary>
	private void Push(string json, Func<bool> shown)
	{
		Server.Send(json);
		var end = DateTime.UtcNow + TimeSpan.FromSeconds(5);
		while (DateTime.UtcNow < end)
		{
			EngineHost.RunFrame();
			try
			{
				if (shown()) return;
			}
			catch (Xunit.Sdk.XunitException)
			{
			}
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(shown(), json);
	}

	/// <summary>The rows of type T on the top screen.</summary>
	private static System.Collections.Generic.List<T> Rows<T>() where T : DynamicControl
	{
		EngineHost.RunFrame();
		return PanelManager.Instance.ActivePanel.GetChilds<T>(true);
	}

	private static string News(int id, string caption)
	{
		return @"{""nid"":" + id + @",""d"":" + (1700000000 + id) + @",""r"":false,""cap"":[{""l"":""en"",""t"":""" + caption + @"""}],""sds"":[],""des"":[{""l"":""en"",""t"":""Text""}]}";
	}

	[Fact]
	public void ReadTheNews()
	{
		// Two unread news: the HUD's news button counts them.
		Push(@"{""e"":""nws.add"",""cnt"":2,""nop"":2}", () => Ngui.gui.Common.NewsCount == 2);

		Ngui.gui.Common.NewsButtonClick();
		Assert.Equal(0, (int)RunUntilRequest("act.lnw")["f"]);
		RunUntilAnswered();
		Push(@"{""e"":""nws.lst"",""nws"":[" + News(1, "Old") + "," + News(2, "New") + "]}", () => Rows<NewsItemBlock>().Count == 2);

		// The newest is read first: the server hears of it and the count follows.
		var newest = Rows<NewsItemBlock>()[0];
		Assert.Equal(2, newest.NewsData.Id);
		newest.Click();
		Assert.Equal(2, (int)RunUntilRequest("act.onw")["nid"]);
		RunUntilAnswered();
		Push(@"{""e"":""nws.opn"",""nid"":2}", () => Ngui.gui.Common.NewsCount == 1);
		Push(@"{""e"":""nws.all""}", () => Ngui.gui.Common.NewsCount == 0 && !Ngui.gui.Common.NewsButtonVisible);
	}
}
