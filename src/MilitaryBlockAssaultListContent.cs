/*
 * Lists the current city's onslaughts in a scroll and rebuilds it whenever the assault manager
 * reports additions or deletions. The list is filled from the city's cached data first, and then a
 * fresh list is requested. ProgressStarted and ProgressFinished let the tab show progress
 * according to IsProgressActive.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The war block's onslaughts tab: the clan's onslaughts, one row each. Its tab shows progress
/// while one is under way.
/// </summary>
public class MilitaryBlockAssaultListContent : DynamicControl, ITabProgressContent
{
	private Scroll _scroll;

	public MilitaryBlockAssaultListContent()
		: base("EmptyControl")
	{
	}

	public event EmptyHandler ProgressStarted;

	public event EmptyHandler ProgressFinished;

	/// <summary>
	/// This is true when any onslaught has started or is active, and false when there are none.
	/// </summary>
	public bool IsProgressActive
	{
		get
		{
			foreach (var assault in CoreBase.Game.User.CurrentCity.Assault.Values)
			{
				if (assault.Status == AssaultStatus.AssaultStarted || assault.Status == AssaultStatus.Active) return true;
			}
			return false;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(new TopBorderControl(true));
		_scroll = AddChild<Scroll>();
		Fill();
		// Handlers are attached after the first fill and before the request, so the reply to the
		// request rebuilds the list.
		CoreBase.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
		CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
		CoreBase.Game.AssaultManager.RequestAssaultList();
	}

	public override void Clean()
	{
		CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
		CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
		_scroll = null;
		base.Clean();
	}

	private void Fill()
	{
		if (_scroll == null) return;
		_scroll.CleanChilds();
		foreach (var assault in CoreBase.Game.User.CurrentCity.Assault.Values)
		{
			_scroll.AddChild(IoCSetup.Resolve<AssaultListItem>(assault, "Assault/AssaultListItem"));
			// Every row is followed by a 7-unit spacer.
			_scroll.AddChild(new VBorderSpacingControl(7));
		}
		Update();
	}

	private void AssaultAddHandler(List<AssaultData> assaults)
	{
		if (_scroll == null) return;
		Fill();
		// This fires on every addition while an onslaught is under way, even when progress was
		// already shown.
		if (IsProgressActive && ProgressStarted != null) ProgressStarted();
	}

	private void AssaultDeleteHandler(string assaultId)
	{
		if (_scroll == null) return;
		// The list is rebuilt one frame later, but the progress check runs at once; if Clean runs
		// before that frame, Fill's own null check stops the rebuild.
		Helper.Wait1Frame(Fill);
		if (!IsProgressActive && ProgressFinished != null) ProgressFinished();
	}
}
