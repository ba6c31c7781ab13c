/*
 * Shows the crafting offer for one armor piece and starts the craft, either for the city's
 * resources or for premium money, and publishes the adjusted craft time and premium price through
 * bindable string properties. CreateControls builds a percentage block for the armor, computes the
 * sped-up time, subscribes to craft-change and server-error events and sets up a hint over the
 * block; Clean removes those subscriptions and disposes the hint. UpdatePercentage must supply the
 * selected material slots first, because both click handlers return at once while no selection is
 * stored. _craftStarted is raised by ImproveClick and by craft Add events and dropped by Remove
 * events or any server error, so a repeated ImproveClick sends no second request while one is
 * pending.
 */
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CraftArmorImproveBlock : DynamicControl
{
    /// <summary>
    /// Backing stores for the bindable properties below; each public pair of a Property getter and
    /// a plain string accessor wraps one of these.
    /// </summary>
    private readonly EZData.Property<string> _privateImproveTimeProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateImproveTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateDonateImproveButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateImproveButtonTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateDonatePriceProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateRightTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLeftTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Source of the Id, both prices, the base time and the material boosts used throughout this
    /// block.
    /// </summary>
    private readonly DictionaryInfo.Armor _armor;

    private CraftPercentageBlock _percentageBlock;

    /// <summary>
    /// Count of the armor's material boosts, set in CreateControls; it stays 0 until then, so an
    /// earlier PreferableSize call reports no materials.
    /// </summary>
    private int _materialsCount;

    /// <summary>
    /// Latest selection handed in by UpdatePercentage; while null, ImproveClick and
    /// DonateImproveClick do nothing.
    /// </summary>
    private Dictionary<MaterialSlot, CraftSelectedMaterial> _craftSelected;

    /// <summary>
    /// Guards ImproveClick against sending a second craft request before the server answers with a
    /// craft change or an error.
    /// </summary>
    private bool _craftStarted;

    private CraftHintControl _hint;

    /// <summary>
    /// Handed to the percentage block when it is resolved; this class itself never adds entries.
    /// </summary>
    private readonly Dictionary<MaterialClassType, int> _enabledMaterials = new Dictionary<MaterialClassType, int>();

    public EZData.Property<string> ImproveTimeProperty
    {
        get
        {
            return _privateImproveTimeProperty;
        }
    }

    public string ImproveTime
    {
        get
        {
            return ImproveTimeProperty.GetValue();
        }
        set
        {
            ImproveTimeProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ImproveTextProperty
    {
        get
        {
            return _privateImproveTextProperty;
        }
    }

    public string ImproveText
    {
        get
        {
            return ImproveTextProperty.GetValue();
        }
        set
        {
            ImproveTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> DonateImproveButtonTextProperty
    {
        get
        {
            return _privateDonateImproveButtonTextProperty;
        }
    }

    public string DonateImproveButtonText
    {
        get
        {
            return DonateImproveButtonTextProperty.GetValue();
        }
        set
        {
            DonateImproveButtonTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ImproveButtonTextProperty
    {
        get
        {
            return _privateImproveButtonTextProperty;
        }
    }

    public string ImproveButtonText
    {
        get
        {
            return ImproveButtonTextProperty.GetValue();
        }
        set
        {
            ImproveButtonTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> DonatePriceProperty
    {
        get
        {
            return _privateDonatePriceProperty;
        }
    }

    public string DonatePrice
    {
        get
        {
            return DonatePriceProperty.GetValue();
        }
        set
        {
            DonatePriceProperty.SetValue(value);
        }
    }

    public EZData.Property<string> RightTextProperty
    {
        get
        {
            return _privateRightTextProperty;
        }
    }

    public string RightText
    {
        get
        {
            return RightTextProperty.GetValue();
        }
        set
        {
            RightTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LeftTextProperty
    {
        get
        {
            return _privateLeftTextProperty;
        }
    }

    public string LeftText
    {
        get
        {
            return LeftTextProperty.GetValue();
        }
        set
        {
            LeftTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Pushes the material count into the size controller as "materialCount" before the base size
    /// is computed, so the layout can grow with the number of material rows; without a controller
    /// only the base size is returned.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            if (_preferableSizeController != null)
            {
                _preferableSizeController.SetParameter("materialCount", _materialsCount);
            }
            return base.PreferableSize;
        }
    }

    public CraftArmorImproveBlock(DictionaryInfo.Armor armor)
        : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftArmorImproiveBlock")
    {
        _armor = armor;
    }

    /// <summary>
    /// Removes the two handlers added in CreateControls, so a cleaned block no longer reacts to
    /// craft or error events, then cleans the hint and drops the reference.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CraftManager.CraftChanged -= CraftManagerOnCraftChanged;
        CoreBase.Server.Error.Error -= ErrorHandler;
        if (_hint != null)
        {
            _hint.Clean();
            _hint = null;
        }
    }

    /// <summary>
    /// Checks run in a fixed order: resource price, then every slot's presence, then a busy forge,
    /// then a full inventory, and only then the request.
    /// </summary>
    public void ImproveClick()
    {
        if (_craftSelected == null)
        {
            return;
        }
        // Compares the current city's stock against ResourcePrice; on a shortfall the buy panel
        // for the armor's Obtains opens instead of crafting.
        bool flag = DataHelper.IsResourcesEnough(ResourceType.Money, _armor.ResourcePrice.Value, CoreBase.Game.User.CurrentCityId);
        if (!flag)
        {
            PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, _armor.Obtains);
            return;
        }
        // Payload of one object per enabled slot with keys mid, clid and c; slots that are present
        // but not enabled are left out.
        JSONArray jSONArray = new JSONArray();
        foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> craftSelected in _craftSelected)
        {
            if (!craftSelected.Value.Present)
            {
                // Any slot without its material aborts the whole click and shows the material info
                // panel, discarding the partly built payload.
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>());
                return;
            }
            if (craftSelected.Value.Enabled)
            {
                JSONClass jSONClass = new JSONClass();
                jSONClass["mid"] = craftSelected.Value.MaterialId;
                jSONClass["clid"] = (int)craftSelected.Value.ClassType;
                jSONClass["c"] = craftSelected.Value.Count;
                jSONArray.Add(jSONClass);
            }
        }
        // Checked after the material loop, so a missing material wins over the busy-forge alert;
        // Yes runs SpeedupCurrentCraft, No just goes back.
        if (CoreBase.Game.User.CraftQueue.Count > 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.AtThisMomentSomeItemIsAlreadyCreatingInForgeIfYouWantToCraftAnotherItemYouCanSpeedUpCurrentProcess, SpeedupCurrentCraft, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
            return;
        }
        if (IsInventoryFull)
        {
            return;
        }
        // Sends the Crafting request and plays the start sound only once per pending attempt.
        if (!_craftStarted)
        {
            CoreBase.Game.CraftManager.CraftArmor(_armor.Id, CoreBase.Game.User.CurrentCityId, ObtainType.Crafting, jSONArray);
            SoundManager.Instance.PlaySoundByName("thing_create_start", string.Empty);
        }
        // Set even when the request was skipped; only a Remove craft event or a server error
        // clears it.
        _craftStarted = true;
    }

    /// <summary>
    /// Copies the six rarity percentages currently shown by the percentage block into the hint each
    /// time its target is clicked.
    /// </summary>
    private void OnClickTarget()
    {
        PanelData panelData = new PanelData();
        panelData.Set("epicPercent", _percentageBlock.EpicPercent);
        panelData.Set("legendaryPercent", _percentageBlock.LegendaryPercent);
        panelData.Set("magicPercent", _percentageBlock.Magic);
        panelData.Set("unusualPercent", _percentageBlock.UnusualPercent);
        panelData.Set("usualPercent", _percentageBlock.UsualPercen);
        panelData.Set("simplePercent", _percentageBlock.SimplePercent);
        _hint.SetData(panelData);
    }

    /// <summary>
    /// Premium-money path: unlike ImproveClick it skips the busy-forge check and the _craftStarted
    /// guard and sends ObtainType.Buying.
    /// </summary>
    public void DonateImproveClick()
    {
        if (_craftSelected == null)
        {
            return;
        }
        // Compared against the user's money with MoneyPrice, not against city resources.
        bool flag = IsMoneyEnough(_armor.MoneyPrice.Value);
        if (!flag)
        {
            // Records the armor Id as the billing trigger before the not-enough-money dialog
            // opens.
            BillingStatistics.SetTriggerType(TriggerType.UnlockpremiumMaterialItemCanBeCrafted, new string[]
				{
					_armor.Id.ToString()
				});
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }
        JSONArray jSONArray = new JSONArray();
        foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> craftSelected in _craftSelected)
        {
            if (!craftSelected.Value.Present)
            {
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>());
                return;
            }
            if (craftSelected.Value.Enabled)
            {
                JSONClass jSONClass = new JSONClass();
                jSONClass["mid"] = craftSelected.Value.MaterialId;
                jSONClass["clid"] = (int)craftSelected.Value.ClassType;
                jSONClass["c"] = craftSelected.Value.Count;
                jSONArray.Add(jSONClass);
            }
        }
        // Reached only after all slots are present; always false here unless a subclass overrides
        // it.
        if (IsInventoryFull)
        {
            return;
        }
        CoreBase.Game.CraftManager.CraftArmor(_armor.Id, CoreBase.Game.User.CurrentCityId, ObtainType.Buying, jSONArray);
    }

    /// <summary>
    /// Subclasses can return true to stop both craft paths silently after the payload is built.
    /// </summary>
    protected virtual bool IsInventoryFull
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Needs _percentageBlock already created, since both hint targets are looked up under its
    /// ItemHeader; that is why CreateControls calls this last.
    /// </summary>
    protected virtual void InitHint()
    {
        GameObject frameTop = _percentageBlock.Instance.transform.Find("ItemHeader/FrameTop").gameObject;
        GameObject frame = _percentageBlock.Instance.transform.Find("ItemHeader/Frame").gameObject;
        _hint = new CraftHintControl(Parent.Parent.Instance, 50);
        _hint.RegisterTarget(frameTop, frame, GetHintParent(), OnClickTarget, null, 5f, -1, -1);
        _hint.UpdateEvents();
    }

    /// <summary>
    /// Order matters: the percentage block must exist before InitHint and before its update loop
    /// starts.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        _percentageBlock = IoCSetup.Resolve<CraftPercentageBlock>(_armor, _enabledMaterials, true, string.Empty, true);
        AddBeforePercentageBlockSpacing();
        this.AddChild(_percentageBlock);
        _percentageBlock.StartUpdate();
        _materialsCount = _armor.MaterialBoosts.Count;
        // Craft speed bonus in percent, summed from the active boost, the hero skill and the
        // forge's building bonus for this control's city.
        float num2 = DataHelper.GetBoostBonus(BoostType.CraftingSpeedup) + DataHelper.GetHeroBonusValue(HeroSkillsType.CraftingSpeedup, null) + DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Forge, DictionaryInfo.BuildingBonusType.CraftSpeed, this.Data.CityId);
        num2 /= 100f;
        // Worked example: bonuses 20 + 10 + 20 give 50, so 0.5, and a 3600-second armor shows 3600
        // / 1.5 = 2400 seconds.
        string improveTime = Helper.SecondsToString(_armor.Time / (1f + num2));
        ImproveTime = improveTime;
        DonatePrice = Helper.FormatNumberWithSeparator(_armor.MoneyPrice.Value);
        // Paired with the unsubscriptions in Clean.
        CoreBase.Game.CraftManager.CraftChanged += CraftManagerOnCraftChanged;
        CoreBase.Server.Error.Error += ErrorHandler;
        InitHint();
    }

    /// <summary>
    /// Parent the hint is registered under; subclasses may return another control.
    /// </summary>
    protected virtual DynamicControl GetHintParent()
    {
        return _percentageBlock;
    }

    /// <summary>
    /// Hook for subclasses to change or drop the 15-unit gap above the percentage block.
    /// </summary>
    protected virtual void AddBeforePercentageBlockSpacing()
    {
        this.AddChild(new VBorderSpacingControl(15));
    }

    /// <summary>
    /// Any error code resets the flag, so the player can press the craft button again.
    /// </summary>
    private void ErrorHandler(int v)
    {
        _craftStarted = false;
    }

    /// <summary>
    /// Add marks a craft as running and Remove frees the button; other update types and the data
    /// string are ignored.
    /// </summary>
    private void CraftManagerOnCraftChanged(UpdateTypes type, string data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                _craftStarted = true;
                break;
            case UpdateTypes.Remove:
            {
                _craftStarted = false;
                break;
            }
        }
    }

    private bool IsMoneyEnough(long count)
    {
        // Inclusive comparison, so money exactly equal to the price is enough.
        return count <= CoreBase.Game.User.Money;
    }

    /// <summary>
    /// Stores the selection and counts slots per non-zero class type, e.g. two slots of class A and
    /// one of class B give {A: 2, B: 1}.
    /// </summary>
    internal void UpdatePercentage(Dictionary<MaterialSlot, CraftSelectedMaterial> selectedMaterials)
    {
        _craftSelected = selectedMaterials;
        Dictionary<MaterialClassType, int> dictionary = new Dictionary<MaterialClassType, int>();
        bool flag = true;
        foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> selectedMaterial in selectedMaterials)
        {
            // Slots with class 0 are not counted; if such a slot's material is also missing, the
            // flag sent to the percentage block becomes false.
            if (selectedMaterial.Value.ClassType != 0)
            {
                if (!dictionary.ContainsKey(selectedMaterial.Value.ClassType))
                {
                    dictionary.Add(selectedMaterial.Value.ClassType, 1);
                }
                else
                {
                    dictionary[selectedMaterial.Value.ClassType]++;
                }
            }
            else if (!selectedMaterial.Value.Present)
            {
                flag = false;
            }
        }
        _percentageBlock.UpdatePercentage(dictionary, flag);
    }

    /// <summary>
    /// Closes the alert with Back, then opens the speedup panel for the first queued craft in the
    /// current city; with an empty queue it only closes the alert.
    /// </summary>
    public void SpeedupCurrentCraft()
    {
        IEnumerable<Data.CraftData> source = CoreBase.Game.User.CraftQueue.Select((KeyValuePair<string, Data.CraftData> item) => item.Value);
        PanelManager.Back();
        if (source.FirstOrDefault() != null)
        {
            PanelManager.CraftSpeedup(CoreBase.Game.User.CurrentCityId, source.FirstOrDefault().Key);
        }
    }
}
