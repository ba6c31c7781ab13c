using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API.Dictionary;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the city, research, army, hero and forge screens. The controls under a screen come
/// from prefabs, which the engine's stand-in doesn't load, so a screen's blocks are not built: each
/// test opens the screen as the game does, then calls the entry its block's tap calls with the
/// values the screen holds.
/// </summary>
public class CityJobTests : JobTest
{
	private static T OpenedPanel<T>() where T : DynamicPanel
	{
		EngineHost.RunFrame();
		return Assert.IsType<T>(PanelManager.Instance.ActivePanel);
	}

	[Fact]
	public void UpgradeABuilding()
	{
		PanelManager.OpenBuildingPanel(CoreBase.Game.User.GetCity(1).Buildings["farm"]);
		var panel = OpenedPanel<BuildingPanel>();

		// BuildingImproveBlock.ImproveClick on a building that stands: the builder is free and the
		// next level lacks nothing, so the upgrade goes out.
		Assert.True(CoreBase.Game.BuildingManager.CheckBuildingTask(panel.Data.CityId));
		var problems = DataHelper.GetUpgradeProblems(panel.Data.CityId, panel.BuildingData.Level + 1, panel.BuildingData.Building);
		Assert.True(problems == null || problems.Prices.Count == 0);
		CoreBase.Server.Building.Upgrade(panel.Data.CityId, panel.BuildingData.Key, ObtainType.Money);

		var request = RunUntilRequest("act.bdu");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal("farm", (string)request["bkk"]);
		Assert.Equal((int)ObtainType.Money, (int)request["oid"]);
		RunUntilAnswered();
	}

	[Fact]
	public void BuildOnAnEmptyPlacement()
	{
		PanelManager.OpenPlacementPanel(1, 3);
		var panel = OpenedPanel<BuildingsStorePanel>();

		// BuildingImproveBlock.ImproveClick on a building the store chose, not built yet.
		var farm = CoreBase.Game.User.GetCity(1).Buildings["farm"].Building;
		CoreBase.Server.Building.Build(panel.Data.CityId, farm.Id, panel.Data.PlacementId, 1, ObtainType.Money);

		var request = RunUntilRequest("act.bda");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal(farm.Id, (int)request["bid"]);
		Assert.Equal(3, (int)request["pid"]);
		RunUntilAnswered();
	}

	[Fact]
	public void StartAResearch()
	{
		PanelManager.OpenResearches(1, ResearchType.Speed1);
		var panel = OpenedPanel<BuildingPanel>();
		Assert.Equal(DictionaryInfo.BuildingType.Academy, panel.GetBuildingType());

		// ResearchImproveBlock's improve tap on a research not learnt yet.
		CoreBase.Server.Research.Learn(panel.Data.ResearchType, ObtainType.Cost);

		var request = RunUntilRequest("act.rsa");
		Assert.Equal((int)ResearchType.Speed1, (int)request["rid"]);
		Assert.Equal((int)ObtainType.Cost, (int)request["oid"]);
		RunUntilAnswered();
	}

	[Fact]
	public void TrainUnitsInTheBarracks()
	{
		PanelManager.OpenBuildingPanel(CoreBase.Game.User.GetCity(1).Buildings["barracks"], 2);
		var panel = OpenedPanel<BuildingPanel>();
		Assert.Equal(DictionaryInfo.BuildingType.Barracks, panel.GetBuildingType());

		// BarrackTrainBlock's train tap with 5 on its slider.
		CoreBase.Server.Unit.Buy(CoreBase.Game.User.CurrentCityId, UnitId.Spearman, 5, (ObtainType)1);

		var request = RunUntilRequest("act.uta");
		Assert.Equal(1, (int)request["cid"]);
		Assert.Equal((int)UnitId.Spearman, (int)request["uid"]);
		Assert.Equal(5, (int)request["c"]);
		RunUntilAnswered();
	}
}
