/*
 * Opens the detail view of one assault: its head item, then a scroll of party rows. The rows are
 * built only when AssaultPartyAdd arrives, after CreateControls asks the server with AssaultOpen,
 * and each event rebuilds the whole list. An AssaultDelete for this assault closes the panel. Both
 * handlers are removed in Clean.
 */
using System.Collections.Generic;

/// <summary>
/// An assault in detail (Data "assaultData", else the city's first assault): its head, then one
/// row a troop that joined it, then its free slots. The troops come from the server once the
/// assault is opened. Subclasses draw the borders and spacing.
/// </summary>
public class AssaultDetailsPanel : CaptionPanel
{
	private AssaultData _assault;
	private Scroll _scroll;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;
		_assault = Data.Get<AssaultData>("assaultData");
		if (_assault == null)
		{
			// Without "assaultData", the first entry of the city's Assault map is taken; with
			// none, the panel shows only its borders.
			foreach (var assault in CoreBase.Game.User.CurrentCity.Assault.Values)
			{
				_assault = assault;
				break;
			}
		}
		var bg = AddChild(new BackgroundControl());
		AddTopBorder(bg);
		if (_assault == null)
		{
			AddBottomBorder(bg);
			return;
		}
		bg.AddChild(IoCSetup.Resolve<AssaultDetailsListTopItem>(_assault, true));
		AddSpacingAfterInfoBlock(bg);
		_scroll = bg.AddChild<Scroll>();
		AddScrollSpacing(_scroll);
		AddBottomBorder(bg);

		// Handlers are added before AssaultOpen is sent, so even a reply raised during that call
		// reaches them.
		CoreBase.Game.AssaultManager.AssaultPartyAdd += AssaultPartyAddHandler;
		CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
		CoreBase.Server.Assault.AssaultOpen(_assault.Id);
	}

	public override void Clean()
	{
		CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
		CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
		_scroll = null;
		base.Clean();
	}

	protected virtual void AddTopBorder(DynamicControl layout)
	{
	}

	protected virtual void AddMiddleSpacing(DynamicControl layout)
	{
		layout.AddChild(new VBorderSpacingControl(4));
	}

	protected virtual void AddBottomBorder(DynamicControl layout)
	{
	}

	protected virtual void AddScrollSpacing(DynamicControl layout)
	{
	}

	protected virtual void AddSpacingAfterInfoBlock(DynamicControl layout)
	{
	}

	private void AssaultPartyAddHandler(List<AssaultPartyData> parties)
	{
		if (_scroll == null)
		{
			return;
		}
		_scroll.CleanChilds();
		AddScrollSpacing(_scroll);
		var index = 0;
		var isUserInAssault = false;
		foreach (var party in parties)
		{
			// The first pass only decides whether the player already has a party in this assault;
			// every row receives that flag.
			if (party.AssauiltId == _assault.Id && party.User != null && party.User.Id == CoreBase.Game.User.Id)
			{
				isUserInAssault = true;
			}
		}
		foreach (var party in parties)
		{
			// Parties of other assaults in the list are skipped.
			if (party.AssauiltId != _assault.Id)
			{
				continue;
			}
			_scroll.AddChild(IoCSetup.Resolve<AssaultPartyListItem>(party, _assault, index++, AssaultPartyListItem.PartyItemState.Filled, isUserInAssault));
			AddMiddleSpacing(_scroll);
		}
		// Example: MaxMarches 5 with 2 matching parties adds filled rows 0 and 1 and free rows 2
		// to 4; more parties than MaxMarches add no free rows.
		for (; index < _assault.MaxMarches; index++)
		{
			_scroll.AddChild(IoCSetup.Resolve<AssaultPartyListItem>(null, _assault, index, AssaultPartyListItem.PartyItemState.Free, isUserInAssault));
			AddMiddleSpacing(_scroll);
		}
		Update();
	}

	private void AssaultDeleteHandler(string assaultId)
	{
		if (_assault != null && assaultId == _assault.Id)
		{
			PanelManager.Close(this);
		}
	}
}
