/*
 * Runs the improve block of a research panel. On every research or building update, UpdateView
 * hides the block when the research is queued or blocked by requirements; otherwise it fills the
 * next level's resource prices, time and donation cost. The resource button first passes
 * CheckQueue, then either sends Learn/Upgrade or opens the resource purchase panel; the donate
 * button pays with money. Competition changes re-run UpdateCompetitionBonus through an event that
 * CreateControls subscribes and Clean unsubscribes.
 */
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class ResearchImproveBlock : ImproveBlock
{
    /// <summary>
    /// Hint popup for the competition time icon; it is created in CreateControls, and Clean and
    /// UpdateCompetitionBonus both use it.
    /// </summary>
    protected HintControl _hint;

    public ResearchImproveBlock(string prefab = "Blocks/Improve")
        : base(prefab)
    { }

    protected virtual ResearchImproveBlockPriceHolder PriceHolder { get; set; }
    protected virtual BuildingImproveBlockPriceItemsHolder ItemsHolder { get; set; }

    public override void Clean()
    {
        base.Clean();
        // Removes the handler added in CreateControls so competition changes stop reaching a
        // cleaned block.
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
        _hint.Clean();
    }

    protected override void CreateControls()
    {
        // The type is cached here once; the price, time, queue and learn helpers all use this copy
        // rather than Data.
        _researchType = Data.ResearchType;
        PriceHolder = new ResearchImproveBlockPriceHolder();
        // The price holder's OpenResource event leads to the same purchase path as an unaffordable
        // improve click.
        PriceHolder.OpenResource += OpenResourceHandler;
        AddPriceHolder();
        base.CreateControls();

        _hint = new HintControl(Parent.Instance.gameObject);

        // Initial sync; from here on the Changed subscription below keeps the bonus display
        // current.
        UpdateCompetitionBonus();
        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
    }

    private void CompetitionsChangedHandler()
    {
        UpdateCompetitionBonus();
    }

    /// <summary>
    /// Shows the time without the competition bonus (_upgradeTime from SetImproveTime) next to the
    /// bonus percent, wrapped in color tags for the label.
    /// </summary>
    public void TimeBonusClick()
    {
        var panelData = new PanelData();
        panelData.Set("text", "[C1C1BF]" + Helper.SecondsToString(_upgradeTime, " ") +
            "[-][909BB0] - " + Helper.FormatPercent(_competitionTimeBonus.ToString()) + "[-]");
        _hint.SetData(panelData);
    }

    protected virtual int GetCurrentResearchLevel()
    {
        return DataHelper.GetUserResearchLevel(_researchType);
    }

    protected virtual Condition GetUpgradeProblems(int level)
    {
        return DataHelper.GetUpgradeProblems(_researchType, level);
    }

    protected virtual void UpdateCompetitionBonus()
    {
        int bonusValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Bonus89);
        // The bonus marker shows only after the forced tutorial is finished and when the bonus
        // percent is positive.
        CompetitionBonusTime = TutorialManager.Instance.ForceTutorialFinished && bonusValue > 0;
        CompetitionBonusTimeValue = string.Format("-{0}", Helper.FormatPercent(bonusValue.ToString()));
        // Both lookups rely on the prefab's BuildRegular/Time hierarchy; the hint is registered on
        // the bonus image, with the time image passed alongside it.
        var mainImage = Instance.transform.Find("BuildRegular/Time").gameObject;
        var competitionBonusImage = Instance.transform.Find("BuildRegular/Time/CompetitionBonusTime").gameObject;
        if (CompetitionBonusTime)
        {
            _hint.RegisterTarget(competitionBonusImage, mainImage, this, TimeBonusClick, null, 5);
        }
        else
        {
            _hint.UnregisterTarget();
        }
    }

    public override void ImproveClick()
    {
        base.ImproveClick();
        // Click is ignored while a server command is pending, a panel is opening, or the parent
        // panel is being cleaned.
        if (BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening) return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning) return;
        if (!CheckQueue()) return;

        var level = GetCurrentResearchLevel();
        Condition condition = GetUpgradeProblems(level + 1);
        // A null condition or any remaining price opens the resource purchase panel; only an empty
        // price list sends the request.
        if (condition == null || condition.Prices.Count > 0)
        {
            OpenResourceHandler();
        }
        else
        {
            Learn(level);
        }
    }

    /// <summary>
    /// Returns true when a new research may start, and true at once for an empty queue. If the
    /// research-limit boost can be used or bought, an active boost allows exactly one queued entry
    /// and blocks from two; without an active boost, any entry blocks. Otherwise an alert offers to
    /// jump to the running research.
    /// </summary>
    protected virtual bool CheckQueue()
    {
        if (CoreBase.Game.User.ResearchQueue.Count != 0)
        {
            if (DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.ResearchLimit))
            {
                Data.BoostData boost;
                if (CoreBase.Game.User.Boosts.TryGetValue(BoostType.ResearchLimit, out boost))
                {
                    if (CoreBase.Game.User.ResearchQueue.Count > 1)
                    {
                        PanelManager.OpenResearchIsInProcessDialog();
                        return false;
                    }
                }
                else if (CoreBase.Game.User.ResearchQueue.Count > 0)
                {
                    PanelManager.OpenResearchIsInProcessDialog();
                    return false;
                }
            }
            else
            {
                PanelManager.OpenAlertDialog(Language.Researches_Dialog.ResearchInProgress,
                                              Language.Researches_Dialog.YouCantResearchNowAnotherOneIsInProgress,
                                              () =>
                                              {
                                                  DictionaryInfo.Research research = null;
                                                  // Only the first queue entry is taken; the loop
                                                  // breaks after one item.
                                                  foreach (var item in CoreBase.Game.User.ResearchQueue)
                                                  {
                                                      research = item.Value.Research;
                                                      break;
                                                  }

                                                  PanelManager.Back();
                                                  if (research != null)
                                                  {
                                                      PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, research.Type);
                                                  }
                                              },
                                              Language.Common.GoTo, PanelManager.Back, Language.Common.Close, false);
                return false;
            }
        }
        return true;
    }

    protected virtual void Learn(int level)
    {
        // level is the current level: 0 sends Learn, anything above sends Upgrade; ObtainType.Cost
        // pays in resources.
        if (level > 0)
        {
            CoreBase.Server.Research.Upgrade(_researchType, ObtainType.Cost);
        }
        else
        {
            CoreBase.Server.Research.Learn(_researchType, ObtainType.Cost);
        }
    }

    protected virtual void OpenResourceHandler()
    {
        // Repeats the ImproveClick guards because the price holder's OpenResource event calls this
        // directly.
        if (BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening) return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning) return;

        var level = GetCurrentResearchLevel();
        // Asks for the resources of the next level, one above the current.
        OpenResourceBuyPanel(_researchType, level + 1);
    }

    public override void DonateImproveClick()
    {
        base.DonateImproveClick();
        if (BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening) return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning) return;

        var researchType = Data.Get<ResearchType>("researchType");
        var level = GetCurrentResearchLevel();

        // A negative price and a price above the user's money both record a billing trigger keyed
        // by the research type's number and open the not-enough-money dialog.
        var donatePrice = DataHelper.GetUpgradeMoney(researchType, level + 1);
        if (donatePrice < 0)
        {
            BillingStatistics.SetTriggerType(TriggerType.ProductInMissingResources, ((int)researchType).ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
        }
        else if (CoreBase.Game.User.Money < donatePrice)
        {
            BillingStatistics.SetTriggerType(TriggerType.ProductInMissingResources, ((int)researchType).ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
        }
        else
        {
            if (level > 0)
            {
                CoreBase.Server.Research.Upgrade(researchType, ObtainType.Money);
            }
            else
            {
                CoreBase.Server.Research.Learn(researchType, ObtainType.Money);
            }

            // The sound plays as soon as the request is sent, without waiting for a server reply.
            SoundManager.Instance.PlaySoundByName("research_end");
        }
    }

    protected virtual void UpdateView()
    {
        if (Data == null) return;

        // A queued research hides this block; ResearchProgressBlock shows in that state instead.
        var researchData = FindResearchQueueByType();
        if (researchData != null)
        {
            Visible = false;
            return;
        }

        var currentLevel = GetCurrentResearchLevel();

        // requiredLevel comes from the panel data. With requiredLevel 3 and current level 3 the
        // panel closes; 0 turns the check off.
        var requiredLevel = Data.Get<int>("requiredLevel");
        if (requiredLevel > 0 && currentLevel >= requiredLevel)
        {
            PanelManager.Close(ParentPanel);
            return;
        }

        var nextLevel = currentLevel + 1;

        var conditions = GetUpgradeProblems(nextLevel);

        // Unmet requirements hide this block; ResearchRequirementBlock becomes visible in exactly
        // that case.
        if (conditions == null || conditions.Requirements.Count > 0)
        {
            Visible = false;
            return;
        }

        Visible = true;
        // Requirements is empty at this point, so CanImprove follows whether the research queue is
        // empty.
        CanImprove = conditions.Requirements.Count == 0 && CoreBase.Game.User.ResearchQueue.Count == 0;

        SetPriceHolder(nextLevel);
        SetItemsHolder(nextLevel);
        SetImproveTime(nextLevel);

        // Donation cost for the next level, with comma thousands separators.
        DonatePrice = Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoney(_researchType, nextLevel), ",");
        ImproveText = string.Format(Language.Researches_Dialog.CostOfResearch, nextLevel);
        LeftText = Language.Researches_Dialog.LearnForResources;
        RightText = Language.Researches_Dialog.SaveOnTimeAndResources;
        ImproveButtonText = Language.Common.Explore;
        DonateImproveButtonText = Language.Common.Explore;
    }

    protected virtual ResearchData FindResearchQueueByType()
    {
        return ResearchManager.FindResearchQueueByType(_researchType);
    }

    /// <summary>
    /// Each price is the base price times the research cost factor, truncated by the long cast. For
    /// example, 1000 × 0.85 = 850 and 999 × 0.85 = 849.15 → 849. The remaining SetPrices arguments
    /// are passed as null and zeros.
    /// </summary>
    protected virtual void SetPriceHolder(int level)
    {
        var researchCostBonus = DataHelper.GetResearchCostBonus();
        var priceFood = (long)(DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Food) * researchCostBonus);
        var priceWood = (long)(DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Wood) * researchCostBonus);
        var priceMetal = (long)(DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Iron) * researchCostBonus);
        var priceStone = (long)(DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Stone) * researchCostBonus);
        var priceSilver = (long)(DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Silver) * researchCostBonus);

        FoodPrice = GetPriceValue(ResourceType.Food, priceFood);
        WoodPrice = GetPriceValue(ResourceType.Wood, priceWood);
        MetalPrice = GetPriceValue(ResourceType.Iron, priceMetal);
        StonePrice = GetPriceValue(ResourceType.Stone, priceStone);
        SilverPrice = GetPriceValue(ResourceType.Silver, priceSilver);
        PriceHolder.SetPrices(priceFood, priceWood, priceMetal, priceStone, priceSilver, null, 0, 0, 0, 0, 0);
    }

    /// <summary>
    /// Intentionally empty here; subclasses can override it to show items.
    /// </summary>
    protected virtual void SetItemsHolder(int level)
    {
    }

    /// <summary>
    /// Armor, hero and academy percents are summed and divide the time, while each boost multiplies
    /// it down, capped at 100%. For example, 3600 s with a 20% sum gives 3000, and a 10% boost
    /// gives 2700. The competition percent is one more factor (20% → 2160), and only that result is
    /// displayed.
    /// </summary>
    protected virtual void SetImproveTime(int level)
    {
        var upgradeTime = DataHelper.GetUpgradeTime(_researchType, level);
        var armorBonus = DataHelper.GetArmorBonus(CharacterType.Blacksmith);
        var heroBonus = DataHelper.GetHeroBonusValue(HeroSkillsType.RankUpCost);
        var cityBonus = DataHelper.GetBuildingBonus(BuildingType.Academy, BuildingBonusType.ResearchSpeed,
            Data.CityId);
        var boostBonus = DataHelper.GetBoostBonuses(
            DataHelper.ItemTypeToBoostType(ItemType.Boost46),
            BoostType.ResearchSpeed);
        var boostBonus2 = DataHelper.GetBoostBonus(BoostType.GeneralTimeBonus);
        _upgradeTime = upgradeTime
                       / (1f + (armorBonus + heroBonus + cityBonus) * .01f)
                       * (1 - System.Math.Min(100, boostBonus) * .01f)
                       * (1 - System.Math.Min(100, boostBonus2) * .01f);

        // Re-read at each time refresh; TimeBonusClick shows this percent in the hint.
        _competitionTimeBonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Bonus89);

        _competitionUpgradeTime = upgradeTime
                       / (1f + (armorBonus + heroBonus + cityBonus) * .01f)
                       * (1 - System.Math.Min(100, _competitionTimeBonus) * .01f)
                       * (1 - System.Math.Min(100, boostBonus) * .01f)
                       * (1 - System.Math.Min(100, boostBonus2) * .01f);

        ImproveTime = Helper.SecondsToString(_competitionUpgradeTime, " ");
    }

    /// <summary>
    /// Passes the same research cost factor that SetPriceHolder applies, along with the next
    /// level's obtain list.
    /// </summary>
    private void OpenResourceBuyPanel(ResearchType researchType, int level)
    {
        PanelManager.OpenResourceBuyPanel(Data.CityId, DataHelper.GetUpgradeObtains(researchType, level), 1, DataHelper.GetResearchCostBonus());
    }

    /// <summary>
    /// Building changes re-run UpdateView as research changes do, so the block refreshes on either.
    /// </summary>
    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        UpdateView();
    }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();

        UpdateView();
    }

    protected virtual void AddPriceHolder()
    {
        AddChild(PriceHolder);
    }

    /// <summary>
    /// Research type cached from Data in CreateControls.
    /// </summary>
    private ResearchType _researchType;
    /// <summary>
    /// Time in seconds without the competition bonus; set by SetImproveTime.
    /// </summary>
    private float _upgradeTime;
    private float _competitionUpgradeTime;
    /// <summary>
    /// Competition time bonus in percent; set by SetImproveTime.
    /// </summary>
    private int _competitionTimeBonus;
}

/// <summary>
/// Adds nothing to the building price holder; ResearchImproveBlock uses this type for its
/// PriceHolder.
/// </summary>
public class ResearchImproveBlockPriceHolder : BuildingImproveBlockPriceHolder
{ }
