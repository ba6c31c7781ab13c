/*
 * Shows the resource cost, gold price, unit count and time of healing a selection of units, and
 * sends the heal request to the server. UpdateBlock takes unit ids with chosen counts, stores the
 * nonzero ones in _recoveredUnits, and totals their prices, money cost and time. The two click
 * handlers act on that stored selection, paying with resources or with money, and clear it after a
 * request is sent. UpdateBlock must therefore run again before the next heal.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HospitalHealBlock : ImproveBlock
{
    private UnitTrainBlockPriceHolder _priceHolder;

    /// <summary>
    /// Holds only the nonzero selections from the last UpdateBlock. _selectedUnitsNumber is their
    /// summed count and _donatePrice their summed money cost.
    /// </summary>
    private Dictionary<UnitId, int> _recoveredUnits;
    private int _selectedUnitsNumber;
    private long _donatePrice;

    public HospitalHealBlock()
        : base("BuildingsPanel/Hospital/HospitalImproveBlock")
    {
    }

    /// <summary>
    /// Looked up by name on every access. Unity's Find returns null if no child named Table exists.
    /// </summary>
    public override Transform ContentTransform
    {
        get { return Instance.transform.Find("Table"); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _recoveredUnits = new Dictionary<UnitId, int>();

        DonateImproveButtonText = Language.Common.Heal;
        ImproveButtonText = Language.Common.Heal;
        // Built from the counter, which is still zero here; UpdateBlock rebuilds the text later.
        ImproveText = string.Format("[909BB0]" + Language.Lazaret_Dialog.CostOfRecovery + "[-]",
            ("[C6C2C2]" + Helper.FormatNumberWithSeparator(_selectedUnitsNumber) + "[-]"));

        _priceHolder = new UnitTrainBlockPriceHolder();
        _priceHolder.OpenResource += OpenResourceHandler;
        AddChild(_priceHolder);
    }

    /// <summary>
    /// Adds up the resources every selected unit needs and opens the buy panel once if any resource
    /// exceeds the city's stock. With enough of everything it does nothing.
    /// </summary>
    private void OpenResourceHandler()
    {
        var recoveredUnits = new Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>();
        var units = new Dictionary<ResourceType, long>();
        foreach (KeyValuePair<UnitId, int> unitPair in _recoveredUnits)
        {
            var data = new DictionaryInfo.RecoveryUnitObtainsData(CoreBase.Game.Dictionary.Units[unitPair.Key],
                unitPair.Value);
            recoveredUnits.Add(unitPair.Key, data);
            foreach (KeyValuePair<ResourceType, long> pair in data.Resources)
            {
                if (units.ContainsKey(pair.Key))
                {
                    units[pair.Key] += pair.Value;
                }
                else
                {
                    units.Add(pair.Key, pair.Value);
                }
            }
        }

        foreach (KeyValuePair<ResourceType, long> resource in units)
        {
            if (resource.Value <= DataHelper.GetResourceCount(resource.Key, Data.CityId))
                continue;

            PanelManager.OpenResourceBuyPanel(Data.CityId, recoveredUnits);
            break;
        }
    }

    public override void Clean()
    {
        base.Clean();
        _recoveredUnits.Clear();
        _priceHolder.Clean();
    }
    
    /// <summary>
    /// A zero selection shows an alert. A resource shortfall opens the buy panel instead of sending
    /// anything. Otherwise a free recovery is requested and the stored selection is cleared.
    /// </summary>
    public override void ImproveClick()
    {
        base.ImproveClick();
        
        if(_selectedUnitsNumber == 0)
        {
            PanelManager.OpenAlertDialog(Language.Units_Dialog.ImpossibleAction, Language.Message.YouHaventChosenAnyWarriorToRecover, PanelManager.Back, Language.Common.Close);
            return;
        }

        var recoveredUnits = new Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>();
        var units = new Dictionary<ResourceType, long>();
        // Needs are summed per resource across units. Example: two units needing 100 and 50 food
        // give a food need of 150, which is compared with the city's food count.
        foreach (KeyValuePair<UnitId, int> unitPair in _recoveredUnits)
        {
            var data = new DictionaryInfo.RecoveryUnitObtainsData(CoreBase.Game.Dictionary.Units[unitPair.Key], unitPair.Value);
            recoveredUnits.Add(unitPair.Key, data);
            foreach (KeyValuePair<ResourceType, long> pair in data.Resources)
            {
                if (units.ContainsKey(pair.Key))
                {
                    units[pair.Key] += pair.Value;
                }
                else
                {
                    units.Add(pair.Key, pair.Value);
                }
            }
        }

        foreach (KeyValuePair<ResourceType, long> resource in units)
        {
            if (resource.Value <= DataHelper.GetResourceCount(resource.Key, Data.CityId))
                continue;

            PanelManager.OpenResourceBuyPanel(Data.CityId, recoveredUnits);
            return;
        }

        CoreBase.Server.Recovery.Recover(Data.CityId, _recoveredUnits, ObtainType.Free);

        _selectedUnitsNumber = 0;
        _recoveredUnits.Clear();
    }
    
    /// <summary>
    /// Does nothing while the user's recovery queue has entries. With too little money, it records
    /// a statistics trigger carrying the selected unit ids as strings and offers to open the bank.
    /// Otherwise it plays a sound and requests a paid recovery.
    /// </summary>
    public override void DonateImproveClick()
    {
        base.DonateImproveClick();
        
        if (CoreBase.Game.User.RecoveryQueue.Count > 0)
            return;
        
        if(_selectedUnitsNumber == 0)
        {
            PanelManager.OpenAlertDialog(Language.Units_Dialog.ImpossibleAction, Language.Message.YouHaventChosenAnyWarriorToRecover, PanelManager.Back, Language.Common.Close);
            return;
        }

        if (CoreBase.Game.User.Money < _donatePrice)
        {
            var results = new string[_recoveredUnits.Count];
            var ind = 0;
            foreach (KeyValuePair<UnitId, int> item in _recoveredUnits)
            {
                results[ind] = ((int)item.Key).ToString();
                ind++;
            }
            BillingStatistics.SetTriggerType(TriggerType.NotEnoughGoldTrainUnits, results);
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NotEnoughGoldForHealingChosenWarriorsGoToBankToBuyGold,
                    () => PanelManager.OpenBank(), Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
            
            return;
        }

        SoundManager.Instance.PlaySoundByName("treatment_complete");
        
        CoreBase.Server.Recovery.Recover(Data.CityId, _recoveredUnits, ObtainType.Money);

        _selectedUnitsNumber = 0;
        _recoveredUnits.Clear();
    }
    
    /// <summary>
    /// Recomputes everything from the given counts. Resource icons switch on for any unit in the
    /// map, even with a count of 0. Prices, money cost, time and the selection include only nonzero
    /// counts.
    /// </summary>
    public void UpdateBlock(Dictionary<UnitId, int> units)
    {
        long food = 0;
        long wood = 0;
        long stone = 0;
        long iron = 0;
        long gold = 0;

        bool isFoodPrice = false;
        bool isWoodPrice = false;
        bool isStonePrice = false;
        bool isIronPrice = false;
        bool isGoldPrice = false;

        float recoveryTime = 0;

        _selectedUnitsNumber = 0;
        _recoveredUnits.Clear();
        _donatePrice = 0;

        foreach (KeyValuePair<UnitId, int> unit in units)
        {
            Dictionary<ResourceType, long> prices = DictionaryInfo.RecoveryUnitObtainsData.GetResources(
                CoreBase.Game.Dictionary.Units[unit.Key].LazaretCosts.Virtual.Prices, unit.Value);

            if (isFoodPrice == false && prices.ContainsKey(ResourceType.Food))
            {
                isFoodPrice = true;
            }

            if (isWoodPrice == false && prices.ContainsKey(ResourceType.Wood))
            {
                isWoodPrice = true;
            }

            if (isStonePrice == false && prices.ContainsKey(ResourceType.Stone))
            {
                isStonePrice = true;
            }

            if (isIronPrice == false && prices.ContainsKey(ResourceType.Iron))
            {
                isIronPrice = true;
            }

            if (isGoldPrice == false && prices.ContainsKey(ResourceType.Gold))
            {
                isGoldPrice = true;
            }

            if (unit.Value == 0)
                continue;

            _recoveredUnits.Add(unit.Key, unit.Value);

            food += prices.ContainsKey(ResourceType.Food) ? prices[ResourceType.Food] : 0;
            wood += prices.ContainsKey(ResourceType.Wood) ? prices[ResourceType.Wood] : 0;
            stone += prices.ContainsKey(ResourceType.Stone) ? prices[ResourceType.Stone] : 0;
            iron += prices.ContainsKey(ResourceType.Iron) ? prices[ResourceType.Iron] : 0;
            gold += prices.ContainsKey(ResourceType.Gold) ? prices[ResourceType.Gold] : 0;
            // Money cost and time grow linearly with the count; 3 units at 20 each add 60.
            _donatePrice += unit.Value * DataHelper.GetUpgradeMoneyForHospital(CoreBase.Game.Dictionary.Units[unit.Key]);
            recoveryTime += unit.Value * DataHelper.GetTrainTimeForHospital(CoreBase.Game.Dictionary.Units[unit.Key]);
            _selectedUnitsNumber += unit.Value;
        }
        // Research shortens the time. A research value of 25 divides by 1.25, so 100 seconds
        // become 80.
        recoveryTime /= 1 + DataHelper.GetUserResearchValue(ResearchType.LazaretSpeed) * 0.01f;

        _priceHolder.SetPriceItems(isFoodPrice, isWoodPrice, isStonePrice, isIronPrice, isGoldPrice);
        _priceHolder.SetPrices(food, wood, stone, iron, gold);

        DonatePrice = Helper.FormatNumberWithSeparator(_donatePrice);
        ImproveText = string.Format("[909BB0]" + Language.Lazaret_Dialog.CostOfRecovery + "[-]",
            ("[C6C2C2]" + Helper.FormatNumberWithSeparator(_selectedUnitsNumber) + "[-]"));
        
        // A zero time is shown as 0 with the seconds label instead of being formatted.
        ImproveTime = recoveryTime == 0 ? "0" + Language.Common.Timer_Second : Helper.SecondsToString(recoveryTime, " ");
    }
}
