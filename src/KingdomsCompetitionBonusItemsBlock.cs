/*
 * Offers the presents for taking part in the kingdom battle: up to two item icons, a coloured
 * message and a take button. CreateControls fills these only for a competition whose presents are
 * not yet received. The take button sends KingdomsBattleTakePresents, but the block changes
 * visibility only when an UpdatePresents or UpdateStatus event for the same timer arrives. After
 * such an event the parent lays out again.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Control containing bonus items and presents taking button
/// </summary>
public class KingdomsCompetitionBonusItemsBlock : DynamicControl
{
	#region Field

	/// <summary>
	/// NGUI colour tags; each coloured piece is closed with "[-]".
	/// </summary>
	protected const string ItemColor = "[FFD21F]";
	protected const string CountColor = "[ffe49c]";

	private CompetitionData _competition;
	private readonly Property<Texture2D> _privateItemIcon1Property = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateItemIcon2Property = new Property<Texture2D>();
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateTakeBtnClickTextProperty = new Property<string>();
	#endregion Field

	public KingdomsCompetitionBonusItemsBlock() : base("Competitions/Kingdom/KingdomsCompetitionBonusItemsBlock")
	{
	}

	public Property<Texture2D> ItemIcon1Property
	{
		get { return _privateItemIcon1Property; }
	}

	public Texture2D ItemIcon1
	{
		get { return ItemIcon1Property.GetValue(); }
		set { ItemIcon1Property.SetValue(value); }
	}

	public Property<Texture2D> ItemIcon2Property
	{
		get { return _privateItemIcon2Property; }
	}

	public Texture2D ItemIcon2
	{
		get { return ItemIcon2Property.GetValue(); }
		set { ItemIcon2Property.SetValue(value); }
	}

	public Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	public Property<string> TakeBtnClickTextProperty
	{
		get { return _privateTakeBtnClickTextProperty; }
	}

	public string TakeBtnClickText
	{
		get { return TakeBtnClickTextProperty.GetValue(); }
		set { TakeBtnClickTextProperty.SetValue(value); }
	}
	#region Commands

	public void TakeBtnClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);

		if (_competition != null)
		{
			CoreBase.Server.Competitions.KingdomsBattleTakePresents(_competition.TimerId);
		}
	}
	#endregion Commands

	#region Overrides of DynamicControl

	public override void Clean()
	{
		base.Clean();
		// Neither event is subscribed when no presents existed; removing a handler that was never
		// added does nothing.
		CoreBase.Game.CompetitionsManager.UpdatePresents -= CompetitionUpdateChangedHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus -= CompetitionUpdateChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_competition = CoreBase.Game.CompetitionsManager.KingdomBattleCompetition;

		// Icons, text and update handlers are set up only when unclaimed presents exist; otherwise
		// the block stays empty. The second icon and the text need a second entry.
		if (_competition != null && !_competition.ReceivedPresents && _competition.Presents != null && _competition.Presents.Count > 0)
		{
			var item0 = _competition.Presents[0];
			SetImage(ItemIcon1Property, CoreBase.Game.Dictionary.Items[item0.ItemId].IconURL);
			if (_competition.Presents.Count > 1)
			{
				var item1 = _competition.Presents[1];
				SetImage(ItemIcon2Property, CoreBase.Game.Dictionary.Items[item1.ItemId].IconURL);
				SetText(item0, item1);
			}

			TakeBtnClickText = Language.Common.Take;

			CoreBase.Game.CompetitionsManager.UpdatePresents += CompetitionUpdateChangedHandler;
			CoreBase.Game.CompetitionsManager.UpdateStatus += CompetitionUpdateChangedHandler;			
		}
	}

	protected virtual void SetText(Data.PresentData item0, Data.PresentData item1)
	{
		// The localized format gets four arguments: the first item's name, its count, the second
		// item's name and its count, each wrapped in its colour, so a count of 3 becomes
		// "[ffe49c]3[-]". The whole message sits inside its own colour tag.
		Text = string.Format("[dca563]" + Language.KingdomsWar.YouGetItemsForTakingPartInTheCompetition + "[-]",
			ItemColor + (string)Language.Items.Name[item0.ItemId] + "[-]",
			CountColor + item0.Value + "[-]",
			ItemColor + (string)Language.Items.Name[item1.ItemId] + "[-]",
			CountColor + item1.Value + "[-]");
	}
	#endregion

	private void CompetitionUpdateChangedHandler(CompetitionData data)
	{
		// Events for other competitions or with null data are ignored. Once the re-read
		// competition is null, every later event also returns here.
		if (_competition == null || data == null || _competition.TimerId != data.TimerId)
		{
			return;
		}

		_competition = CoreBase.Game.CompetitionsManager.KingdomBattleCompetition;

		// The block stays visible only while presents remain unreceived and the event's status is
		// not Ended.
		Visible = _competition != null && !_competition.ReceivedPresents && _competition.Presents != null && _competition.Presents.Count > 0 && data.CompetitionStatus != Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Ended;

		Parent.Update();
	}
}
