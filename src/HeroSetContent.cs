using System.Collections.Generic;

/// <summary>
/// The palace's sets tab: every set slot of the hero in order; a saved (named) set opens, a slot
/// the hero holds unsaved offers to create it, one it doesn't hold to unlock it.
/// </summary>
public class HeroSetContent : DynamicControl
{
	private Scroll _scroll;

	public HeroSetContent()
		: base("EmptyControl")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(new TopBorderControl(true));
		AddChild(IoCSetup.Resolve<CurrentHeroInfoBlock>());
		_scroll = AddChild<Scroll>();
		Fill();
		CoreBase.Game.HeroManager.HeroChanged += HeroChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.HeroManager.HeroChanged -= HeroChangedHandler;
		_scroll = null;
		base.Clean();
	}

	private void Fill()
	{
		_scroll.CleanChilds();
		var hero = CoreBase.Game.User.CurrentCity.Hero;
		var sets = new List<DictionaryInfo.HeroSet>(CoreBase.Game.Dictionary.HeroSets.Values);
		sets.Sort((a, b) => a.SetId.CompareTo(b.SetId));
		foreach (var set in sets)
		{
			Data.HeroSetData saved;
			if (hero != null && hero.Sets != null && hero.Sets.TryGetValue(set.SetId, out saved) && !string.IsNullOrEmpty(saved.Name))
			{
				_scroll.AddChild(new HeroSetListItem(set.SetId, saved.Name));
			}
			else
			{
				_scroll.AddChild(new HeroCreateUnblockSetBlock(set));
			}
			_scroll.AddChild(new VBorderSpacingControl(7));
		}
		Update();
	}

	private void HeroChangedHandler(int cityId)
	{
		if (_scroll != null)
		{
			Fill();
		}
	}
}
