/*
 * Drives the build-or-upgrade block for one building: it shows the next level's resource and item
 * prices, its build time and its gold price, and it sends build or upgrade requests. The next
 * level is always the current level plus one, with a building that has no building data counted as
 * level 0. CreateControls builds the price holders and the hint and subscribes to item and
 * competition changes, and Clean removes those subscriptions. BuildingsUpdated recomputes
 * visibility, prices, time and captions. The click handlers check the same conditions in turn and
 * then either open a shop panel or call the server.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BuildingImproveBlock : ImproveBlock
{
    /// <summary>
    /// Created in CreateControls before anything that uses it, and cleaned and set to null in
    /// Clean. UpdateCompetitionBonus and TimeBonusClick both use it.
    /// </summary>
    protected HintControl Hint;
    /// <summary>
    /// Upgrade time in seconds with research, hero, armor and boost modifiers but without the
    /// competition bonus; the bonus hint shows this value.
    /// </summary>
    private float _upgradeTime;
    /// <summary>
    /// Same as the upgrade time above but also reduced by the competition bonus; this is what
    /// ImproveTime displays.
    /// </summary>
    private float _competitionUpgradeTime;

	/// <summary>
	/// By default the block loads the "Blocks/Improve" prefab.
	/// </summary>
	public BuildingImproveBlock(string prefab = "Blocks/Improve")
		: base(prefab)
	{

    }

    /// <summary>
    /// Set in CreateControls, where its OpenResource event is wired to OpenResourceHandler.
    /// </summary>
    protected virtual BuildingImproveBlockPriceHolder ResourceHolder { get; set; }

    /// <summary>
    /// Stays null unless the next level's price list holds at least one item price, so every use
    /// checks it for null first.
    /// </summary>
    protected virtual BuildingImproveBlockPriceItemsHolder ItemsHolder { get; set; }

    public override void Clean()
    {
        base.Clean();
        // Removing a handler that was never added does nothing, so ItemsChanged can be
        // unsubscribed even when CreateControls never subscribed it.
        CoreBase.Game.CompetitionsManager.Changed -= this.CompetitionsChangedHandler;
        CoreBase.Game.ItemManager.ItemsChanged -= this.ItemsChangedHandler;
        this.Hint.Clean();
        this.Hint = null;
    }

    public override void PriceHolderClick()
    {
        base.PriceHolderClick();
        // Nothing happens while the city's building-task check fails.
        if (!CoreBase.Game.BuildingManager.CheckBuildingTask(this.Data.CityId))
        {
            return;
        }
       

        var buildingData = this.Data.Get<BuildingData>("buildingData");
        var building = buildingData != null ? buildingData.Building : this.Data.Get<Building>("building");
        int level = buildingData != null ? buildingData.Level : 0;

        // The problems are checked for the next level, so for a building at level 3 this looks at
        // level 4.
        Condition conditions = DataHelper.GetUpgradeProblems(this.Data.CityId, level + 1, building);
        // The buy panel opens only when some resource price is still short.
        if (conditions.Prices.Count == 0)
        {
            return;
        }

        OpenResourceBuyPanel(building, level + 1);
    }

    public void TimeBonusClick()
    {
        int bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.IncreaseSpeedBuildingLevelUp);
        PanelData panelData = new PanelData();

        // Shows the time without the bonus and then the bonus percent, each wrapped in colour
        // markup closed by "[-]".
        panelData.Set("text", "[C1C1BF]" + Helper.SecondsToString(this._upgradeTime, " ") + "[-][" + "909BB0" + "] - " + Helper.FormatPercent(bonus.ToString()) + "[-]");
        this.Hint.SetData(panelData);
    }

    public override void ImproveClick()
    {
        base.ImproveClick();
        // Clicks are ignored while a server command is pending or a panel is opening, and also
        // once the parent panel is being cleaned.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        if (this.Data == null || this.ParentPanel == null || this.ParentPanel.IsCleaning)
        {
            return;
        }

        var buildingData = this.Data.Get<BuildingData>("buildingData");
        var building = buildingData != null ? buildingData.Building : this.Data.Get<Building>("building");
        if (!CheckBuildingTask())
        {
            return;
        }
        int level = buildingData != null ? buildingData.Level : 0;
        // A missing item takes priority over missing resources: the item shop opens and the
        // resource checks never run.
        var itemPrice = GetItemProblem(building, level + 1);
        if (itemPrice != null)
        {
            OpenRequirementItemShop(itemPrice);
            return;
        }
   
    
        Condition conditions = DataHelper.GetUpgradeProblems(this.Data.CityId, level + 1, building);
        // Shortage of resources sends the player to the buy panel through OpenResourceHandler,
        // which repeats this check before opening it.
        if (conditions != null && conditions.Prices.Count > 0)
        {
            OpenResourceHandler();
        }
        else
        {
            // An unbuilt building is placed at level 1 and all panels close; a built one is
            // upgraded for resources with ObtainType.Cost.
            if (!DataHelper.IsBuilded(buildingData))
            {
                Build(building);
                PanelManager.CloseAll();
            }
            else
            {
                if (buildingData != null)
                {
                    CoreBase.Server.Building.Upgrade(this.Data.CityId, buildingData.Key, ObtainType.Cost);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first item price the user cannot pay, or null when all are covered. Non-item
    /// prices are skipped. For example, a price of 5 of an item the user holds 3 of is returned, as
    /// is any price for an item the user does not hold at all.
    /// </summary>
    protected virtual ItemPrice GetItemProblem(Building building, int level)
    {
        var obtains = DataHelper.GetUpgradeObtains(building, level);
        if (obtains != null && obtains.Virtual.Prices.Count != 0)
        {
            var prices = obtains.Virtual.Prices;
            for (var i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type != PriceType.Item) continue;

                var itemPrice = prices[i] as ItemPrice;
                if (itemPrice == null) continue;

                var item = DataHelper.GetUserItem(itemPrice.ItemId);
                if (item == null || itemPrice.Value > item.Count)
                {
                    return itemPrice;
                }
            }
        }

        return null;
    }

    protected virtual void OpenRequirementItemShop(ItemPrice itemProblem)
    {
        PanelManager.OpenRequirementItemShop(itemProblem);
    }

    /// <summary>
    /// Runs on resource-holder clicks and from ImproveClick. It recomputes the next level's
    /// problems, so it does nothing when no resource price is short.
    /// </summary>
    private void OpenResourceHandler()
    {
        var buildingData = this.Data.Get<BuildingData>("buildingData");
        var building = buildingData != null ? buildingData.Building : this.Data.Get<Building>("building");
        int level = buildingData != null ? buildingData.Level : 0;

        Condition conditions = DataHelper.GetUpgradeProblems(this.Data.CityId, level + 1, building);
        if (conditions != null && conditions.Prices.Count != 0)
        {
            OpenResourceBuyPanel(building, level + 1);
        }
    }

    public override void DonateImproveClick()
    {
        base.DonateImproveClick();
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        if (this.Data == null || this.ParentPanel == null || this.ParentPanel.IsCleaning)
        {
            return;
        }

        var buildingData = this.Data.Get<BuildingData>("buildingData");
        var building = buildingData != null ? buildingData.Building : this.Data.Get<Building>("building");
        // Level comes from the building data only when the building counts as built, so building
        // data for an unbuilt building takes the Build path at level 1.
        bool isBuilded = buildingData != null && DataHelper.IsBuilded(buildingData);
        int level = isBuilded ? buildingData.Level : 0;

        var donatePrice = DataHelper.GetUpgradeMoney(building, level + 1);
        // A negative gold price means there is no donate data; the alert is shown and nothing is
        // sent.
        if (donatePrice < 0)
        {
            PanelManager.OpenAlertDialog("Problem", "Can't be upgraded by donate: no information", PanelManager.Back, Language.Common.Close);
            return;
        }

        if (CoreBase.Game.User.Money < donatePrice)
        {
            // Records the billing trigger with the building id before the not-enough-money dialog
            // opens.
            BillingStatistics.SetTriggerType(TriggerType.BuyGoldToBuildBuilding, building.Id.ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        if (!isBuilded)
        {
            CoreBase.Server.Building.Build(this.Data.CityId, building.Id, this.Data.PlacementId, 1, ObtainType.Donate);
            PanelManager.CloseAll();
        }
        else
        {
            CoreBase.Server.Building.Upgrade(this.Data.CityId, buildingData.Key, ObtainType.Donate);
        }

        // The sound plays after either request is sent, without waiting for a server reply.
        SoundManager.Instance.PlaySoundByName("construction_end");
    }

    protected override void CreateControls()
    {
        // The hint must exist before UpdateCompetitionBonus runs at the end of this method.
        this.Hint = new HintControl(this.Parent.Instance.gameObject);

        var buildingData = this.Data.Get<BuildingData>("buildingData");
        var building = buildingData != null ? buildingData.Building : this.Data.Get<Building>("building");

        ResourceHolder = new BuildingImproveBlockPriceHolder();
        ResourceHolder.OpenResource += OpenResourceHandler;
        AddResourceHolder();

        bool isBuilded = buildingData != null && DataHelper.IsBuilded(buildingData);
        int level = isBuilded ? buildingData.Level : 0;
        var obtains = DataHelper.GetUpgradeObtains(building, level + 1);
        // Collects item prices for the next level into a dictionary keyed by item id.
        // Dictionary.Add throws if the same item id appears twice.
        if (obtains != null && obtains.Virtual != null && obtains.Virtual.Prices.Count > 0)
        {
            var prices = obtains.Virtual.Prices;
            Dictionary<int, long> itemPriceList = new Dictionary<int, long>();
            for (int i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type != PriceType.Item)
                    continue;

                ItemPrice itemPrice = prices[i] as ItemPrice;
                if (itemPrice != null)
                {
                    itemPriceList.Add(itemPrice.ItemId, itemPrice.Value);
                }
            }

            if (itemPriceList.Count > 0)
            {
                // The items holder is resolved from the IoC container and added, and item changes
                // are subscribed to, only when at least one item price exists.
                ItemsHolder = IoCSetup.Resolve<BuildingImproveBlockPriceItemsHolder>();
                ItemsHolder.SetPrices(itemPriceList);
                AddItemHolder();
                CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
            }
        }

        // Prices and texts are filled before the base controls are created; the competition
        // subscription and the bonus update come after that.
        Update();
        base.CreateControls();
        CoreBase.Game.CompetitionsManager.Changed += this.CompetitionsChangedHandler;
        UpdateCompetitionBonus();
    }

    /// <summary>
    /// Rebuilds the items holder's prices when the user's items change, so the amounts are
    /// recoloured against the new counts. It stops when there is no holder or when the building is
    /// already at MaxLevel; for example, with MaxLevel 20 and level 20, level 21 is not looked up
    /// in Levels. If the list comes out empty, the holder keeps its previous prices.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        if (this.Data == null || ItemsHolder == null)
        {
            return;
        }

        var buildingData = this.Data.Get<BuildingData>("buildingData");
        var building = buildingData != null ? buildingData.Building : this.Data.Get<Building>("building");
        int level = buildingData != null ? buildingData.Level : 0;

        if (level + 1 > building.MaxLevel)
        {
            return;
        }

        var prices = building.Levels[level + 1].Obtains.Virtual.Prices;
        Dictionary<int, long> itemPriceList = new Dictionary<int, long>();
        for (int i = 0; i < prices.Count; i++)
        {
            if (prices[i].Type != PriceType.Item)
                continue;

            ItemPrice itemPrice = prices[i] as ItemPrice;
            if (itemPrice != null)
            {
                itemPriceList.Add(itemPrice.ItemId, itemPrice.Value);
            }
        }

        if (itemPriceList.Count > 0)
        {
            ItemsHolder.SetPrices(itemPriceList);
        }
    }

    /// <summary>
    /// Recomputes the whole block after building changes. The block hides when the building is
    /// queued or being destroyed, when it is unknown, when it is a singleton that exists elsewhere,
    /// or when requirements are unmet. The parent panel closes once the required level is reached.
    /// Otherwise the block refreshes prices, time, gold price and captions.
    /// </summary>
    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        if (this.Data == null || this.ParentPanel == null || this.ParentPanel.IsCleaning)
        {
            return;
        }
        var city = CoreBase.Game.User.GetCity(this.Data.CityId);
        var buildingData = this.Data.Get<BuildingData>("buildingData");
        if (buildingData != null)
        {
            int requiredLevel = this.Data.Get<int>("requiredLevel");
            // A positive requiredLevel stored in the data means the panel exists only to reach
            // that level; for example, with requiredLevel 5 and level 5 the panel closes.
            if (requiredLevel > 0 && buildingData.Level >= requiredLevel)
            {
                PanelManager.Close(this.ParentPanel);
                return;
            }

            var build = DataHelper.GetQueueBuilding(buildingData.Key, this.Data.CityId, buildingData.IsAllianceBuilding);
            var destroy = DataHelper.GetDestroyBuilding(buildingData.Key, this.Data.CityId);
            if (build != null || destroy != null)
            {
                this.Visible = false;
                return;
            }
        }

        var building = buildingData != null ? buildingData.Building : this.Data.Get<Building>("building");
        if (building == null)
        {
            this.Visible = false;
            return;
        }

        if (building.Singleton)
        {
            List<BuildingData> complete = DataHelper.GetBuildingsByType(building.Type, 0);
            // A singleton is hidden when this instance is not built and at least one building of
            // its type is already returned.
            if ((!DataHelper.IsBuilded(buildingData) && complete.Count >= 1))
            {
                this.Visible = false;
                return;
            }
        }

        int level = buildingData != null ? buildingData.Level : 0;
        Condition conditions = DataHelper.GetUpgradeProblems(this.Data.CityId, level + 1, building);
        if (conditions != null && conditions.Requirements.Count > 0)
        {
            if (conditions.Requirements.Count > 0)
            {
                this.Visible = false;
                return;
            }
        }
        else
        {
            // Improving is allowed only while the city's building queue is empty, and the block
            // stays visible only below MaxLevel.
            this.CanImprove = city.BuildingsQueue.Count == 0;
            this.Visible = level < building.MaxLevel;
        }

        SetPrices(building, level + 1);
        // The level + 1 <= MaxLevel bound keeps the Levels lookup within the building's defined
        // levels.
        if (ItemsHolder != null && level + 1 <= building.MaxLevel)
        {
            var prices = building.Levels[level + 1].Obtains.Virtual.Prices;
            Dictionary<int, long> itemPriceList = new Dictionary<int, long>();
            for (int i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type != PriceType.Item)
                    continue;

                ItemPrice itemPrice = prices[i] as ItemPrice;
                if (itemPrice != null)
                {
                    itemPriceList.Add(itemPrice.ItemId, itemPrice.Value);
                }
            }

            if (itemPriceList.Count > 0)
            {
                ItemsHolder.SetPrices(itemPriceList);
            }
        }

        SetImproveTime(building, level + 1);
        DonatePrice = Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoney(building, level + 1), ",", false);

        // Level 0 means the building is still to be built, so the build captions are used;
        // otherwise the improve caption is formatted with the next level number.
        if (level == 0)
        {
            ImproveText = Language.BuildingInfo.CostOfConstraction;
            LeftText = Language.BuildingInfo.BuildForResources;
            RightText = Language.BuildingInfo.BuildForGold;
            ImproveButtonText = Language.Common.Build;
            DonateImproveButtonText = Language.Common.BuildNow;
        }
        else
        {
            ImproveText = string.Format(Language.BuildingInfo.CostOfImprove, level + 1);
            LeftText = Language.BuildingInfo.ImproveForResources;
            RightText = Language.BuildingInfo.ImproveForGold;
            ImproveButtonText = Language.Common.Improve;
            DonateImproveButtonText = Language.Common.ImproveNow;
        }
    }

    private void CompetitionsChangedHandler()
    {
        UpdateCompetitionBonus();
    }

    /// <summary>
    /// Overridable; the base version adds the items holder as a direct child of this block.
    /// </summary>
    protected virtual void AddItemHolder()
    {
        this.AddChild(ItemsHolder);
    }

    protected virtual void AddResourceHolder()
    {
        this.AddChild(ResourceHolder);
    }

    protected virtual void OpenResourceBuyPanel(Building building, int level)
    {
        // Passes the next level's obtains, a count of 1 and the current building cost bonus.
        PanelManager.OpenResourceBuyPanel(this.Data.CityId, DataHelper.GetUpgradeObtains(building, level), 1, DataHelper.GetBuildingCostBonus());
    }

    protected virtual void UpdateCompetitionBonus()
    {
        int bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.IncreaseSpeedBuildingLevelUp);
        // The bonus badge shows only when the forced tutorial is finished and the bonus is
        // positive; the "-N%" text is set in every case.
        CompetitionBonusTime = TutorialManager.Instance.ForceTutorialFinished && bonus > 0;
        CompetitionBonusTimeValue = string.Format("-{0}", Helper.FormatPercent(bonus.ToString()));

        // Transform.Find returns null for a missing path, so reading gameObject needs both child
        // objects to exist in the prefab.
        GameObject controlObj = this.Instance.transform.Find("BuildRegular/Time").gameObject;
        GameObject hintObj = this.Instance.transform.Find("BuildRegular/Time/CompetitionBonusTime").gameObject;
        if (CompetitionBonusTime)
        {
            // Clicking the bonus object opens the hint filled by TimeBonusClick; when there is no
            // bonus the target is unregistered.
            this.Hint.RegisterTarget(hintObj, controlObj, this, TimeBonusClick);
        }
        else
        {
            this.Hint.UnregisterTarget();
        }
    }

    /// <summary>
    /// Base time is divided by 1 plus the summed research, hero and armor percents, then multiplied
    /// by each boost factor, with each boost capped at 100 percent. For example, 1000 s with 25% of
    /// speed bonuses gives 800; a 20% time boost gives 640; with no instant-cost boost that becomes
    /// _upgradeTime = 640. A 10% competition bonus then gives _competitionUpgradeTime = 576.
    /// </summary>
    protected virtual void SetImproveTime(Building building, int level)
    {
        int ImproveTimeValue = DataHelper.GetUpgradeTime(building, level);
        int bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.IncreaseSpeedBuildingLevelUp);
        float researchValue = DataHelper.GetUserResearchValue(ResearchType.IncreaseSpeedBuildingLevelUp);
        float heroBonusValue = DataHelper.GetHeroBonusValue(HeroSkillsType.IncreaseSpeedBuild);
        float armorBonusValue = DataHelper.GetArmorBonus(CharacterType.Garment_Build_Speed_Increase);
        float boostTime = DataHelper.GetBoostBonus(BoostType.DecreaseBuildingTime);
        // The city-skin boost is added into the same capped time-boost sum.
        boostTime += DataHelper.GetCitySkinBoost(BoostType.IncreaseSpeedLegislativeAssembly);
        // This is a difference of two boosts, so it can be negative, and then its factor is above
        // 1.
        float boostIncCost = DataHelper.GetBoostBonus(BoostType.IncreaseInstantBuildingCost) - DataHelper.GetBoostBonus(BoostType.IncreaseSpeedBuildingLevelUpDecreaseInstantBuildingCost);       
        _upgradeTime =
            Mathf.RoundToInt(
                ImproveTimeValue / (1 + (researchValue + heroBonusValue + armorBonusValue) * 0.01f) * (1 - Mathf.Min(100, boostTime) * 0.01f) * (1 - Mathf.Min(100, boostIncCost) * 0.01f));
        _competitionUpgradeTime =
            Mathf.RoundToInt(
                ImproveTimeValue / (1 + (researchValue + heroBonusValue + armorBonusValue) * 0.01f) * (1 - Mathf.Min(100, boostTime) * 0.01f)  * (1 - Mathf.Min(100, boostIncCost) * 0.01f) * (1 - bonus * 0.01f));
        ImproveTime = Helper.SecondsToString(_competitionUpgradeTime, " ");
    }



    /// <summary>
    /// Each resource price is scaled by the building cost bonus and truncated by the cast to long;
    /// for example, 1000 food at 0.9 gives 900. Silver is passed as 0, so the holder shows no
    /// silver line.
    /// </summary>
    protected virtual void SetPrices(Building building, int level)
    {
        float buildingCostBonus = DataHelper.GetBuildingCostBonus();
        long foodValue = (long)(DataHelper.GetUpgradePrice(building, ResourceType.Food, level) * buildingCostBonus);
        FoodPrice = GetPriceValue(ResourceType.Food, foodValue);

        long woodValue = (long)(DataHelper.GetUpgradePrice(building, ResourceType.Wood, level) * buildingCostBonus);
        WoodPrice = GetPriceValue(ResourceType.Wood, woodValue);

        long metalValue = (long)(DataHelper.GetUpgradePrice(building, ResourceType.Metal, level) * buildingCostBonus);
        MetalPrice = GetPriceValue(ResourceType.Metal, metalValue);

        long stoneValue = (long)(DataHelper.GetUpgradePrice(building, ResourceType.Stone, level) * buildingCostBonus);
        StonePrice = GetPriceValue(ResourceType.Stone, stoneValue);

        ResourceHolder.SetPrices(
            foodValue,
            woodValue,
            metalValue,
            stoneValue,
            0);
    }

    protected virtual bool CheckBuildingTask()
    {
        return CoreBase.Game.BuildingManager.CheckBuildingTask(this.Data.CityId);
    }

    /// <summary>
    /// Overridable; by default it sends a build request for level 1 paid with resources.
    /// </summary>
    protected virtual void Build(Building building)
    {
        CoreBase.Server.Building.Build(this.Data.CityId, building.Id, this.Data.PlacementId, 1, 
            ObtainType.Cost);
    }
}
