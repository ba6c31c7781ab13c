/*
 * Shows one stored hero set (free points, hero skin, armour slots) and offers activate, resave,
 * delete, characteristics and skills actions for it. CreateControls reads _setId from Data,
 * collects the HeroSetSlotItem children, initialises and fills them, computes the button states,
 * then subscribes to four hero and craft events. Each handler recomputes slots and buttons, and
 * Clean detaches all four. Activate and Resave are enabled only when a slot reports its marker or
 * the hero's current armour or skills differ from those stored in the set. Once a delete is
 * confirmed, _clickedDelete blocks the delete, activate and resave buttons.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSetInfoBlock : DynamicControl
{
	/// <summary>
	/// Read from Data "setId" in CreateControls and used as the key into Hero.Sets everywhere else.
	/// </summary>
	protected int _setId;
	/// <summary>
	/// Filled in CreateControls; InitSlots, UpdateSlots and UpdateButtons loop over it, so they
	/// need CreateControls to have run first.
	/// </summary>
	private HeroSetSlotItem[] _items;
	
	private readonly Property<Sprite> _privateHeroModelProperty = new Property<Sprite>();

	public Property<Sprite> HeroModelProperty { get { return _privateHeroModelProperty; } }

	public Sprite HeroModel
	{
		get
		{
			return HeroModelProperty.GetValue();
		}

		set
		{
			HeroModelProperty.SetValue(value);
		}
	}

	private readonly Property<int> _privateFreePointsMonsterProperty = new Property<int>();

	public Property<int> FreePointsMonsterProperty { get { return _privateFreePointsMonsterProperty; } }

	public int FreePointsMonster
	{
		get
		{
			return FreePointsMonsterProperty.GetValue();
		}

		set
		{
			FreePointsMonsterProperty.SetValue(value);
		}
	}

	private readonly Property<int> _privateFreePointsProperty = new Property<int>();

	public Property<int> FreePointsProperty { get { return _privateFreePointsProperty; } }

	public int FreePoints
	{
		get
		{
			return FreePointsProperty.GetValue();
		}

		set
		{
			FreePointsProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateActivateBtnIsEnabledProperty = new Property<bool>();

	public Property<bool> ActivateBtnIsEnabledProperty { get { return _privateActivateBtnIsEnabledProperty; } }

	public bool ActivateBtnIsEnabled
	{
		get
		{
			return ActivateBtnIsEnabledProperty.GetValue();
		}

		set
		{
			ActivateBtnIsEnabledProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateResaveBtnIsEnabledProperty = new Property<bool>();

	public Property<bool> ResaveBtnIsEnabledProperty { get { return _privateResaveBtnIsEnabledProperty; } }

	public bool ResaveBtnIsEnabled
	{
		get
		{
			return ResaveBtnIsEnabledProperty.GetValue();
		}

		set
		{
			ResaveBtnIsEnabledProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Set true when a delete is confirmed and false when it is cancelled; while true, the delete,
	/// activate and resave clicks return at once.
	/// </summary>
	protected bool _clickedDelete;

	#region Methods

	public HeroSetInfoBlock() : base("Hero/HeroSets/HeroSetInfoBlock")
	{
	}

	public void DeleteBtnClick()
	{
		if (_clickedDelete)
		{
			return;
		}
		// "renameDisabled" is cleared before the alert opens; only the confirm branch sets it true
		// again.
		this.Data.Set("renameDisabled", false);
		CreateDeleteSetAlert();
	}

	public void ActivateBtnClick()
	{
		if (_clickedDelete)
		{
			return;
		}
		Data.HeroData cityHero = CoreBase.Game.User.CurrentCity.Hero;
		// A hero on a march cannot switch sets, so an alert is shown instead of the activation
		// dialog.
		if (cityHero.State == HeroStateType.OnMarch)
		{
			CreateHeroMarchAlert();
			return;
		}
		PanelData panelData = new PanelData();
		panelData.Set("setId", _setId);
		PanelManager.Instance.OpenPanel(
				IoCSetup.ResolveType<HeroSetActivateDialog>(),
				panelData
				);
	}

	public void ResaveBtnClick()
	{
		if (_clickedDelete)
		{
			return;
		}
		CreateRewriteSetAlert();
	}

	public void CharacteristicsClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroSetCharacteristics(CoreBase.Game.User.CurrentCityId, _setId);
	}

	public void SkillsClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroSetSkillsCategoryPanel(CoreBase.Game.User.CurrentCityId, _setId);
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Game.HeroManager.HeroArmorChanged -= HeroArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorChanged -= ArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorsReseted -= ArmorsResetedHandler;
		CoreBase.Game.HeroManager.HeroSetChanged -= HeroSetChangedHandler;
	}

	protected virtual void CreateHeroMarchAlert()
	{
		PanelManager.OpenAlertDialog(
				Language.Message.Attention,
				Language.SetHero.YouCantAtivateSetUntilHeroOnMarch,
                PanelManager.Back,
				Language.Common.Close,
                null
                );
	}

	protected virtual void CreateDeleteSetAlert()
	{
		PanelManager.OpenAlertDialog(
				Language.Message.Attention,
				Language.SetHero.AreYouSureWantDeleteSetHero,
				() =>
				{
					// Flags are set before the delete request so later clicks are ignored, then
					// Back is called twice.
					this.Data.Set("renameDisabled", true);
					_clickedDelete = true;
					CoreBase.Server.Hero.DeleteSet(CoreBase.Game.User.CurrentCityId, _setId);
					PanelManager.Back();
					PanelManager.Back();
				},
				Language.Common.Delete,
				() =>
				{
					_clickedDelete = false;
					PanelManager.Back();
				},
				Language.Common.Cancel
				);
	}

	protected virtual void CreateRewriteSetAlert()
	{
		PanelManager.OpenAlertDialog(
				Language.Message.Attention,
				Language.SetHero.SetStoredThisSlotWillOverwrittenWithCurrentSetHero,
				() =>
				{
					CoreBase.Server.Hero.ResaveSet(CoreBase.Game.User.CurrentCityId, _setId);
					PanelManager.Back();
				},
				Language.Common.ReplaceBtn,
				PanelManager.Back,
				Language.Common.Cancel
				);
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_setId = this.Data.Get<int>("setId");
		Data.HeroSetData setData = CoreBase.Game.User.CurrentCity.Hero.Sets[_setId];

		FreePoints = setData.FreePoints;
		FreePointsMonster = setData.FreeMonsterPoints;

		SetImage(HeroModelProperty,
				 DataHelper.GetHeroSkinModel(CoreBase.Game.User.CurrentCity.Hero, 0), false);

		// Passing true also collects slot items on inactive children.
		_items = Instance.GetComponentsInChildren<HeroSetSlotItem>(true);
		InitSlots();
		UpdateSlots();
		UpdateButtons();

		CoreBase.Game.HeroManager.HeroArmorChanged += HeroArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorChanged += ArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorsReseted += ArmorsResetedHandler;
		CoreBase.Game.HeroManager.HeroSetChanged += HeroSetChangedHandler;
	}

	private void InitSlots()
	{
		for (int i = 0; i < _items.Length; ++i)
		{
			_items[i].Init(_setId);
		}
	}

	private void UpdateSlots()
	{
		Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
		// Each slot receives one combined list: every armour in User.Armor, followed by every
		// armour the hero has equipped.
		Dictionary<int, ArmorData> userArmors = CoreBase.Game.User.Armor;

		var armors = new List<ArmorData>();
		foreach (var pair in userArmors)
		{
			armors.Add(pair.Value);
		}
		for (int i = 0; i < hero.Armors.Count; ++i)
		{
			armors.Add(hero.Armors[i]);
		}

		for (int i = 0; i < _items.Length; ++i)
		{
			_items[i].UpdateData(armors);
		}
	}

	private void UpdateButtons()
	{
		ActivateBtnIsEnabled = false;
		ResaveBtnIsEnabled = false;

		// Theoreticaly sould be only one slot with thit set
		bool dataEquals = false;
		for (int i = 0; i < _items.Length; ++i)
		{
			// A true value for dataEquals here means the buttons will be enabled; any slot with
			// its marker on skips straight to that.
			if (_items[i].MarkerIsEnabled)
			{
				dataEquals = true;
				break;
			}
		}

		Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
		
		// Here we must to check weather we need to show resave button
		// If we changed some data, we must to show "Resave" button
		Data.ArrayData<Data.ArmorData> armors = hero.Sets[_setId].Armors;

		// Two armours match when both StringKey and StringKeyJewelries are equal. Example: hero
		// wears A and B, set stores A and C; B has no match, so dataEquals becomes true.
		for (int k = 0; k < hero.Armors.Count; k++)
		{
			Data.ArmorData hArmor = hero.Armors[k];
			bool inSet = false;
			for (int i = 0; i < armors.Count; ++i)
			{
				Data.ArmorData sArmor = armors[i];
				if (sArmor.StringKey.Equals(hArmor.StringKey) &&
					sArmor.StringKeyJewelries.Equals(hArmor.StringKeyJewelries))
				{
					inSet = true;
					break;
				}
			}
			if (!inSet)
			{
				dataEquals = true;
				break;
			}
		}
		
		// Vice versa
		if (!dataEquals)
		{
			// The reverse pass catches set items the hero is not wearing. Example: hero wears A,
			// set stores A and B; the first pass finds nothing, this pass flags B. Matching
			// ignores counts, so hero A,A against set A counts as equal.
			for (int k = 0; k < armors.Count; k++)
			{
				Data.ArmorData sArmor = armors[k];
				bool inHero = false;
				for (int i = 0; i < hero.Armors.Count; i++)
				{
					Data.ArmorData hArmor = hero.Armors[i];
					if (sArmor.StringKey.Equals(hArmor.StringKey) &&
						sArmor.StringKeyJewelries.Equals(hArmor.StringKeyJewelries))
					{
						inHero = true;
						break;
					}
				}
				if (!inHero)
				{
					dataEquals = true;
					break;
				}
			}
		}
		
		// Compare skills
		if (!dataEquals)
		{
			Dictionary<int, int> skills = hero.Sets[_setId].Skills;
			// Skills differ if the counts differ, or if any set key is missing from the hero or
			// has another level. Example: set {1:3}, hero {1:2} gives true.
			if (skills.Count != hero.Skills.Count)
			{
				dataEquals = true;
			}
			else
			{
				foreach (var pair in skills)
				{
					if (!hero.Skills.ContainsKey(pair.Key) || hero.Skills[pair.Key] != pair.Value)
					{
						dataEquals = true;
						break;
					}
				}
			}
		}

		// Both buttons always share the same result.
		ActivateBtnIsEnabled = ResaveBtnIsEnabled = dataEquals;
	}

	private void HeroArmorChangedHandler(int cityId, List<Data.ArmorData> armors)
	{
		// Armour changes for any other city are ignored.
		if (CoreBase.Game.User.CurrentCityId != cityId)
		{
			return;
		}

		UpdateSlots();
		UpdateButtons();
	}

	private void ArmorChangedHandler(UpdateTypes v1, Data.ArmorData v2)
	{
		UpdateSlots();
		UpdateButtons();
	}

	private void ArmorsResetedHandler()
	{
		UpdateSlots();
		UpdateButtons();
	}

	private void HeroSetChangedHandler(UpdateTypes v1, List<int> v2)
	{
		// The set itself may have changed, so free points are re-read before the slots and buttons
		// are refreshed.
		Data.HeroSetData setData = CoreBase.Game.User.CurrentCity.Hero.Sets[_setId];
		FreePoints = setData.FreePoints;
		FreePointsMonster = setData.FreeMonsterPoints;
		UpdateSlots();
		UpdateButtons();
	}

	#endregion

}
