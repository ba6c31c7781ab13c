using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

/// <summary>
/// The looks a hero of the player's people can take, the current one selected, and the item that
/// changes it. Subclasses word the description, add placeholder tiles and scroll to the
/// selection.
/// </summary>
public class ChangeSkinContent : DynamicControl
{
	/// <summary>Index of the selected look in the list, which the icon scroll moves to.</summary>
	protected int _skinItemsScroll;

	private readonly List<DictionaryInfo.HeroSkin> _skins = new List<DictionaryInfo.HeroSkin>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateSelectedIconProperty = new Property<string>();

	public ChangeSkinContent()
		: base("Hero/ChangeSkinContent")
	{
	}

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<string> SelectedIconProperty { get { return _privateSelectedIconProperty; } }
	public string SelectedIcon { get { return SelectedIconProperty.GetValue(); } set { SelectedIconProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		SetDescriptionText();

		var fraction = CoreBase.Game.User.Fraction;
		var hero = CoreBase.Game.User.GetCity(Data.CityId).Hero;
		Dictionary<int, DictionaryInfo.HeroSkin> skins;
		_skins.Clear();
		if (CoreBase.Game.Dictionary.HeroSkins.TryGetValue(fraction, out skins))
		{
			_skins.AddRange(skins.Values);
		}
		AddEmptySkins();
		_skinItemsScroll = 0;
		for (int i = 0; i < _skins.Count; i++)
		{
			if (_skins[i] != null && hero != null && _skins[i].Id == hero.SkinId)
			{
				_skinItemsScroll = i;
			}
		}
		Select(_skinItemsScroll);

		var scroll = Instance ? Instance.GetComponentInChildren<UIScrollView>() : null;
		if (scroll != null)
		{
			ScrollIcons(scroll);
		}
	}

	protected virtual void SetDescriptionText()
	{
		Description = Language.Items.Name[(int)ItemType.ChangeHeroSkinCitizen];
	}

	/// <summary>Adds placeholder tiles (null entries) to the list.</summary>
	protected virtual void AddEmptySkins()
	{
	}

	protected virtual void ScrollIcons(UIScrollView scroll)
	{
	}

	public void Select(int index)
	{
		if (index < 0 || index >= _skins.Count || _skins[index] == null)
		{
			return;
		}
		_skinItemsScroll = index;
		SelectedIcon = _skins[index].Icon;
	}

	public void NextClick() { Select(_skinItemsScroll + 1); }

	public void PrevClick() { Select(_skinItemsScroll - 1); }

	/// <summary>
	/// Uses the player's look-changing item for the look chosen; without one, opens the shop for it.
	/// With no look chosen (none listed, or the hero's own still selected) it does nothing.
	/// </summary>
	public void ApplyClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var hero = CoreBase.Game.User.GetCity(Data.CityId).Hero;
		if (_skinItemsScroll >= _skins.Count || _skins[_skinItemsScroll] == null || hero != null && _skins[_skinItemsScroll].Id == hero.SkinId)
		{
			return;
		}
		foreach (var item in CoreBase.Game.Dictionary.Items.Values)
		{
			if (item.Type != ItemType.ChangeHeroSkinCitizen)
			{
				continue;
			}
			var userItem = DataHelper.GetUserItem(item.Id);
			if (userItem != null && userItem.Count > 0)
			{
				CoreBase.Server.Item.UseItem(Data.CityId, item.Id, 1, _skins[_skinItemsScroll].Id);
				PanelManager.Back();
			}
			else
			{
				PanelManager.OpenRequirementItemShop(item, 1);
			}
			return;
		}
	}
}
