/*
 * An army block for one march. It gives the base ArmyBaseBlock the march's hero, units and counts,
 * and DataHelper.CanShowMarchValue decides how much of them is shown. For foreign FirAssault and
 * FirWar marches, CreateControls merges all battle parties into one unit list and total, which
 * then replace the march's own unit data. The constructor subscribes to queue changes and Clean
 * unsubscribes. An update naming the march's timer key redraws the units.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class MarchDetailsArmy : ArmyBaseBlock
{
	protected readonly MarchBaseData _marchBase;

	private List<UnitData> _assaultUnitList;

	private int _assaultUnitCount;

	/// <summary>
	/// True when the watchtower shows nothing of the march but its total (UpdateUnits' first tier).
	/// </summary>
	public bool NoInfo
	{
		get { return !DataHelper.CanShowMarchValue(_marchBase, CommandCenterMoreDetailedInfoType.HeroLocation); }
	}

	protected override bool CanShowHero
	{
		get
		{
			return DataHelper.CanShowMarchValue(_marchBase, CommandCenterMoreDetailedInfoType.HeroMorale);
		}
	}

	protected override BaseData ArmyData
	{
		get
		{
			return _marchBase;
		}
	}

	/// <summary>
	/// For the player's own march with Data bound, this is the march's phantom id, or 0 when it has
	/// no hero; otherwise it comes from the march's Hero.
	/// </summary>
	protected override int FantomId
	{
		get
		{
			MarchData marchData = _marchBase as MarchData;
			if (marchData != null && Data != null)
			{
				return _marchBase.HasHero ? _marchBase.FantomId : 0;
			}
			return _marchBase.Hero.FantomId;
		}
	}

	protected override HeroData Hero
	{
		// For the player's own march with Data bound, the hero is the bound city's hero, or null
		// when the march carries none; foreign marches use their own Hero.
		get
		{
			MarchData marchData = _marchBase as MarchData;
			if (marchData != null && Data != null)
			{
				return _marchBase.HasHero ? Data.City.Hero : null;
			}
			return _marchBase.Hero;
		}
	}

	protected override int UnitsCount
	{
		get
		{
			// The merged count applies only after AddBattlePartyUnits has built the list, which
			// happens only for foreign FirAssault or FirWar marches.
			if (_assaultUnitList != null && (_marchBase.Type == MarchType.FirAssault || _marchBase.Type == MarchType.FirWar))
			{
				return _assaultUnitCount;
			}
			return _marchBase.SurvivedUnitCount;
		}
	}

	protected override List<UnitData> Units
	{
		get
		{
			if (_assaultUnitList != null && (_marchBase.Type == MarchType.FirAssault || _marchBase.Type == MarchType.FirWar))
			{
				return _assaultUnitList;
			}
			List<UnitData> list = new List<UnitData>();
			if (_marchBase.UnitList == null)
			{
				return list;
			}
			// Each entry takes the unit's Survived value as its count, so losses are left out.
			_marchBase.UnitList.ForEach(delegate(global::Data.UnitData unit)
			{
				list.Add(new UnitData
				{
					Id = unit.Id,
					Count = unit.Survived
				});
			});
			return list;
		}
	}

	protected override bool IsMyMarch
	{
		get
		{
			return _marchBase is MarchData;
		}
	}

	protected override int UserId
	{
		get
		{
			return _marchBase.User.Id;
		}
	}

	public MarchDetailsArmy(MarchBaseData march)
		: base((march.Type == MarchType.Monster) ? "Common/ArmyHeroMonsterBlock" : string.Empty)
	{
		_marchBase = march;
		CoreBase.Game.MarchManager.QueueChanged += MarchChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (_marchBase is ForeignMarchData && (_marchBase.Type == MarchType.FirAssault || _marchBase.Type == MarchType.FirWar))
		{
			ForeignMarchData foreignMarchData = (ForeignMarchData)_marchBase;
			AddBattlePartyUnits(foreignMarchData.AttakersList, foreignMarchData.Party);
		}
		if (_marchBase.Type == MarchType.WatchTowerInside || _marchBase.Type == MarchType.WatchTowerOutside)
		{
			ArmyTitleText = (_marchBase is MarchData) ? Language.CommandCenter_MarchMoreDetailed_Screen.Troop : Language.CommandCenter_MarchMoreDetailed_Screen.TroopOfEnemy;
			ArmyCountText = Language.CommandCenter_MarchMoreDetailed_Screen.TotalNumberOfForces;
		}
	}

	private void AddBattlePartyUnits(List<BattlePartyData> battlePartyDatas, BattlePartyData mainPlayerData)
	{
		_assaultUnitList = new List<UnitData>();
		_assaultUnitCount = 0;
		// A copy of the list, so that adding the main party does not change AttakersList.
		List<BattlePartyData> list = new List<BattlePartyData>(battlePartyDatas);
		list.Add(mainPlayerData);
		for (int i = 0; i < list.Count; i++)
		{
			BattlePartyData battlePartyData = list[i];
			int j = 0;
			for (int count = battlePartyData.Units.List.Count; j < count; j++)
			{
				global::Data.UnitData unitData = battlePartyData.Units.List[j];
				bool flag = false;
				// Units are merged by Id. For example, attackers holding Id 3 with 10 survived and
				// Id 3 with 5, plus a main party holding Id 1 with 7, give [1:7, 3:15] after
				// sorting, with a total of 22.
				for (int k = 0; k < _assaultUnitList.Count; k++)
				{
					UnitData unitData2 = _assaultUnitList[k];
					if (unitData2.Id == unitData.Id)
					{
						flag = true;
						unitData2.Count += unitData.Survived;
						_assaultUnitCount += unitData.Survived;
						break;
					}
				}
				if (!flag)
				{
					_assaultUnitList.Add(new UnitData
					{
						Id = unitData.Id,
						Count = unitData.Survived
					});
					_assaultUnitCount += unitData.Survived;
				}
			}
		}
		_assaultUnitList.Sort((UnitData u1, UnitData u2) => (int)u1.Id - (int)u2.Id);
		UpdateHero();
		UpdateUnits();
	}

	public override void Clean()
	{
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		base.Clean();
	}

	private void MarchChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		// Matches on TimerKey, not Key, and only for Update events.
		if (base.Data != null && cityId == base.Data.CityId && list.Contains(_marchBase.TimerKey) && type == UpdateTypes.Update)
		{
			UpdateUnits();
		}
	}

	protected override void UpdateUnits()
	{
		// Detail comes in tiers. Without HeroLocation, only the total and a hint are shown, and
		// base.UpdateUnits is skipped. Without UnitCountTextFotInvisible, a hint is added and the
		// counter type becomes Invisible. Without UnitCountForNear it becomes Near. Otherwise it
		// is Default.
		if (!DataHelper.CanShowMarchValue(_marchBase, CommandCenterMoreDetailedInfoType.HeroLocation))
		{
			UnitCount = Helper.FormatNumberWithSeparator(UnitsCount, ",", false);
			AddChild<SimpleTextBlock>(new SimpleTextBlock(Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutEnemyTroopThatIsAttackingYou, 5), -1);
			return;
		}
		if (!DataHelper.CanShowMarchValue(_marchBase, CommandCenterMoreDetailedInfoType.UnitCountTextFotInvisible))
		{
			AddChild<SimpleTextBlock>(new SimpleTextBlock(Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutExactNumberOfTroopOfEnemyThatIsAttackingYou, 5), -1);
			_counterType = ArmyUnit.UnitCounterType.Invisible;
		}
		else if (!DataHelper.CanShowMarchValue(_marchBase, CommandCenterMoreDetailedInfoType.UnitCountForNear))
		{
			_counterType = ArmyUnit.UnitCounterType.Near;
		}
		else
		{
			_counterType = ArmyUnit.UnitCounterType.Default;
		}
		base.UpdateUnits();
	}
}
