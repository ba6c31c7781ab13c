/*
 * Trains units of one type from the block's Data "unitId", either for resources or for gold. A
 * slider picks the count. Its maximum comes from the barracks training capacity plus research and
 * hero bonuses. Each slider change recomputes the resource prices, the training time and the gold
 * price through UpdatePrices. Competition bonuses shorten the shown time and lower the gold price,
 * and hints show the values before those bonuses. CreateControls must run first, because it builds
 * the hint and the price holder, sets up the slider and subscribes to the events that Clean later
 * removes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EZData;

using Server;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using Dictionary = Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

using System.Linq;
using Data;

public class BarrackTrainBlock : ImproveBlock {

    private Property<string> _privateCaptionProperty = new Property<string>();
    public Property<string> CaptionProperty {
        get {
            return _privateCaptionProperty;
        }
    }
    public string Caption {
        get {
            return CaptionProperty.GetValue();
        }
        set {
            CaptionProperty.SetValue(value);
        }
    }

    private Property<string> _privateUnitsValueProperty = new Property<string>();
    public Property<string> UnitsValueProperty {
        get {
            return _privateUnitsValueProperty;
        }
    }
    public string UnitsValue {
        get {
            return UnitsValueProperty.GetValue();
        }
        set {
            UnitsValueProperty.SetValue(value);
        }
    }

    private Property<bool> _privateCompetitionTrainProperty = new Property<bool>();
    public Property<bool> CompetitionTrainProperty {
        get {
            return _privateCompetitionTrainProperty;
        }
    }
    public bool CompetitionTrain {
        get {
            return CompetitionTrainProperty.GetValue();
        }
        set {
            CompetitionTrainProperty.SetValue(value);
        }
    }

    private Property<string> _privateCompetitionTrainValueProperty = new Property<string>();
    public Property<string> CompetitionTrainValueProperty {
        get {
            return _privateCompetitionTrainValueProperty;
        }
    }
    public string CompetitionTrainValue {
        get {
            return CompetitionTrainValueProperty.GetValue();
        }
        set {
            CompetitionTrainValueProperty.SetValue(value);
        }
    }

    private Property<bool> _privateCompetitionTrainGoldPriceProperty = new Property<bool>();
    public Property<bool> CompetitionTrainGoldPriceProperty {
        get {
            return _privateCompetitionTrainGoldPriceProperty;
        }
    }
    public bool CompetitionTrainGoldPrice {
        get {
            return CompetitionTrainGoldPriceProperty.GetValue();
        }
        set {
            CompetitionTrainGoldPriceProperty.SetValue(value);
        }
    }

    private Property<string> _privateCompetitionTrainGoldPriceValueProperty = new Property<string>();
    public Property<string> CompetitionTrainGoldPriceValueProperty {
        get {
            return _privateCompetitionTrainGoldPriceValueProperty;
        }
    }
    public string CompetitionTrainGoldPriceValue {
        get {
            return CompetitionTrainGoldPriceValueProperty.GetValue();
        }
        set {
            CompetitionTrainGoldPriceValueProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Holds the count slider. UpdatePrices and both click handlers read SelectedCount from it, so
    /// it must be set up by UpdateSlider before those run.
    /// </summary>
    public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
    public SliderContext Slider {
        get {
            return SliderEzVariableContext.Value;
        }
        set {
            SliderEzVariableContext.Value = value;
        }
    }
    public BarrackTrainBlock() : 
            base("BuildingsPanel/Barrack/Unit/BarrackUnitTrainBlock") {
    }

    /// <summary>
    /// The running keyboard coroutine, kept so it can be stopped before a new one starts or when
    /// the block is cleaned.
    /// </summary>
    private IEnumerator _keyboardVisibleCoroutine = null;
    /// <summary>
    /// Cached "keyboardOffset" child of the input field; if there is none, the lookup runs again on
    /// later keyboard events.
    /// </summary>
    private Transform keyboardOffset;

    /// <summary>
    /// Set while CreateControls builds the block; UpdateControls, BuildingsUpdated and UnitsUpdated
    /// return early while it is true.
    /// </summary>
    private bool _ignoreUpdates = false;
    private UnitTrainBlockPriceHolder _priceHolder;
    private HintControl _hint;
    /// <summary>
    /// Training time for the selected count before the competition bonus; the time hint shows it.
    /// </summary>
    private float _upgradeTime;
    /// <summary>
    /// Training time after the competition bonus; it is shown as ImproveTime.
    /// </summary>
    private float _competitionUpgradeTime;
    /// <summary>
    /// Gold price for the selected count before the competition discount; the gold hint shows it.
    /// </summary>
    private long _donatePrice;

    /// <summary>
    /// Trains for resources. It rejects a zero selection and shows the busy dialog if the city
    /// already has a unit queue entry. If resources are missing, it opens the resource purchase
    /// panel; otherwise it sends the buy request and waits for the server's command.
    /// </summary>
    public override void ImproveClick() {
        if (this.Data == null) {
            return;
        }
        if (this.Slider.SelectedCount == 0) {
            PanelManager.OpenAlertDialog(Language.Barracks_Dialog.Tab_Training, Language.Message.YouHaveToChooseAtLeast1Warrior, () => PanelManager.Back(), Language.Common.Close);
            return;
        }
        CityData city = CoreBase.Game.User.GetCity(this.Data.CityId);
        // Only the first queue entry that belongs to this city is reported, and the method returns
        // there.
        if (city.UnitsQueue.Count >= 1){
            foreach (var unit in this.Data.City.UnitsQueue) {
                if (unit.Value.CityId != this.Data.CityId) {
                    continue;
                }
                PanelManager.OpenBarrackIsTrainingDialog(this.Data.CityId, unit.Key, unit.Value.Id, unit.Value.Count);
                return;
            }
        }
        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");
        if (unitId == (Dictionary.UnitId)0) {
            return;
        }
        DictionaryInfo.Unit unitData = CoreBase.Game.Dictionary.Units[unitId];
        float num = DataHelper.GetTrainCostBonus(unitData);
        DictionaryInfo.Condition upgradeProblems = DataHelper.GetUpgradeProblems(this.Data.CityId, unitData, this.Slider.SelectedCount, num);
        // A null condition or any missing price sends the player to buy resources. The selection
        // is saved in Data so that CreateControls can restore it when the block is rebuilt.
        if (upgradeProblems == null || upgradeProblems.Prices.Count != 0) {
            this.Data.Set("selectedUnits", this.Slider.SelectedCount);
            PanelManager.OpenResourceBuyPanel(this.Data.CityId, unitData.Obtains, this.Slider.SelectedCount, num);
            return;
        }
        CoreBase.Server.Unit.Buy(CoreBase.Game.User.CurrentCityId, unitData.Id, this.Slider.SelectedCount, (ObtainType)1);
        // CommandWaitingHandler removes this subscription on its first call, so each Buy handles
        // one waiting event.
        Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.CommandWaitingHandler);
    }

    /// <summary>
    /// Runs when the price holder raises OpenResource. It follows the same resource branch as
    /// ImproveClick but does nothing when no price is missing.
    /// </summary>
    private void OpenResourceHandler() {
        if (this.Data == null) {
            return;
        }
        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");
        if (unitId == (Dictionary.UnitId)0) {
            return;
        }
        DictionaryInfo.Unit unitData = CoreBase.Game.Dictionary.Units[unitId];
        float num = DataHelper.GetTrainCostBonus(unitData);
        DictionaryInfo.Condition upgradeProblems = DataHelper.GetUpgradeProblems(this.Data.CityId, unitData, this.Slider.SelectedCount, num);
        if (upgradeProblems != null && upgradeProblems.Prices.Count == 0) {
            return;
        }
        this.Data.Set("selectedUnits", this.Slider.SelectedCount);
        PanelManager.OpenResourceBuyPanel(this.Data.CityId, unitData.Obtains, this.Slider.SelectedCount, num);
    }

    /// <summary>
    /// On the first waiting event, it marks the previous panel's data with a training-success flag
    /// and unsubscribes. Only an End event goes back and switches the building panel to tab 2.
    /// </summary>
    protected virtual void CommandWaitingHandler(string cmd, CommandWaitingType type, int error) {
        if (PanelManager.Instance.PreviousData != null) {
            PanelManager.Instance.PreviousData.Set("unitsTrainingSuccess", true);
        }
        Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.CommandWaitingHandler);
        if (type != CommandWaitingType.End) {
            return;
        }
        PanelManager.Back();
        BuildingPanel panel = PanelManager.Instance.GetPanel<BuildingPanel>();
        if (panel != null) {
            panel.SetTab(2);
        }
    }

    /// <summary>
    /// Trains for gold. A negative money price means the unit cannot be bought this way. The total
    /// is the per-unit price times the count, reduced by the bonus-87 percentage and rounded up.
    /// </summary>
    public override void DonateImproveClick() {
        if (this.Data == null) {
            return;
        }
        if (this.Slider.SelectedCount == 0) {
            PanelManager.OpenAlertDialog(Language.Barracks_Dialog.Tab_Training, Language.Message.YouHaveToChooseAtLeast1Warrior, () => PanelManager.Back(), Language.Common.Close);
            return;
        }
        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");
        if (unitId == (Dictionary.UnitId)0) {
            return;
        }
        DictionaryInfo.Unit unitData = CoreBase.Game.Dictionary.Units[unitId];
        long num = DataHelper.GetUpgradeMoney(unitData.Obtains);
        if (num < 0L) {
            PanelManager.OpenAlertDialog(Language.Units_Dialog.ImpossibleAction, Language.Units_Dialog.CantTrainByDonateNotEnoughMoney, () => PanelManager.Back(), Language.Common.Close);
            return;
        }
        // Example: a price of 20 gold, 5 units and a 10 percent bonus give ceil(20 × 5 × 0.9) =
        // 90.
        double num2 = System.Math.Ceiling((double)((double)num * (double)((float)this.Slider.SelectedCount) * (1.0 - (double)((float)CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue((BonusType)87)) * 0.01)));
        if (CoreBase.Game.User.Money < num2) {
            // Records the unit id as the billing trigger before the not-enough-money dialog opens.
            BillingStatistics.SetTriggerType((TriggerType)6, new string[]
            {
                ((int)unitData.Id).ToString()
            });
            PanelManager.OpenNotEnoughtMoneyDialog(null, null, 0);
            return;
        }
        CoreBase.Server.Unit.Buy(CoreBase.Game.User.CurrentCityId, unitData.Id, this.Slider.SelectedCount, (ObtainType)2);
        SoundManager.Instance.PlaySoundByName("training_end", string.Empty);
        // The slider is reset to 0 and the prices are recomputed for the empty selection.
        this.UpdateSlider(0);
        this.UpdatePrices();
    }

    public override Transform ContentTransform {
        get {
            return Instance.transform.Find("Table");
        }
    }

    /// <summary>
    /// Undoes what CreateControls set up: the hint, the keyboard coroutine, the slider and both
    /// event subscriptions.
    /// </summary>
    public override void Clean() {
        base.Clean();
        this._hint.Clean();
        if (this._keyboardVisibleCoroutine != null) {
            PanelManager.Instance.StopCoroutine(this._keyboardVisibleCoroutine);
        }
        this._keyboardVisibleCoroutine = null;
        this.Slider.Dispose();
        CoreBase.Game.CompetitionsManager.Changed -= this.CompetitionsChangedHandler;
        KeyboardWrapper.Instance.VisibleChanged -= new ParameterHandler<bool>(this.KeyboardVisibleChangedHandler);
    }

    /// <summary>
    /// Shows the training time before the competition bonus, followed by that bonus percentage, in
    /// two colours. Each colour tag is closed by "[-]".
    /// </summary>
    public void TimeClickHandler() {
        int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue((BonusType)86);
        PanelData data = new PanelData();
        data.Set("text", this.GetHintFirstColor() + Helper.SecondsToString(this._upgradeTime, " ") + "[-]" + this.GetHintSecondColor() + " - " + Helper.FormatPercent(currentAndEqualBonusesValue.ToString()) + "[-]");
        this._hint.SetData(data);
    }

    /// <summary>
    /// Shows the gold price before the competition discount with thousands separators, followed by
    /// the discount percentage.
    /// </summary>
    public void GoldClickHandler() {
        int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue((BonusType)87);
        PanelData data = new PanelData();
        data.Set("text", this.GetHintFirstColor() + Helper.FormatNumberWithSeparator((double)this._donatePrice, ",", false) + "[-]" + this.GetHintSecondColor() + " - " + Helper.FormatPercent(currentAndEqualBonusesValue.ToString()) + "[-]");
        this._hint.SetData(data);
    }

    /// <summary>
    /// Colour tags for the hint text; subclasses may override them.
    /// </summary>
    protected virtual string GetHintFirstColor() {
        return "[FFE49C]";
    }

    protected virtual string GetHintSecondColor() {
        return "[FEDF03]";
    }

    /// <summary>
    /// The order matters here. The hint and price holder must exist before UpdatePrices and
    /// UpdateCompetitionBonus use them, and the slider must be set up before UpdatePrices reads its
    /// selection.
    /// </summary>
    protected override void CreateControls() {
        this._ignoreUpdates = true;
        base.CreateControls();
        this._hint = new HintControl(this.Parent.Instance.gameObject, 50);
        this._priceHolder = new UnitTrainBlockPriceHolder();
        this._priceHolder.OpenResource += new EmptyHandler(this.OpenResourceHandler);
        base.AddChild<UnitTrainBlockPriceHolder>(this._priceHolder, -1);
        this.Caption = Language.Units_Dialog.TrainCost;
        this.ImproveText = Language.Units_Dialog.TrainCost;
        this.LeftText = Language.Units_Dialog.TrainForResources;
        this.RightText = Language.Units_Dialog.SaveOnResourcesAndTime;
        this.ImproveButtonText = Language.Common.Train;
        this.DonateImproveButtonText = Language.Common.Train;
        // Restores a selection saved by ImproveClick or OpenResourceHandler before the resource
        // panel was opened.
        this.UpdateSlider((this.Data.Contain("selectedUnits") ? this.Data.Get<int>("selectedUnits") : 0));
        this._ignoreUpdates = false;
        this.UpdatePrices();
        this.UpdateCompetitionBonus();
        CoreBase.Game.CompetitionsManager.Changed += new EmptyHandler(this.CompetitionsChangedHandler);
        KeyboardWrapper.Instance.VisibleChanged += new ParameterHandler<bool>(this.KeyboardVisibleChangedHandler);
    }

    /// <summary>
    /// The maximum is the barracks capacity scaled by research 61 plus hero skill 33, in percent.
    /// For example, a capacity of 100 with bonuses of 10 and 5 gives round(100 × 1.15) = 115. The
    /// selection is clamped to the maximum, and the step is 0 when the maximum is 0.
    /// </summary>
    private void UpdateSlider(int selectedUnits = 0) {
        Slider = (Slider ?? new SliderContext());
        float num = DataHelper.GetUserResearchValue((ResearchType)61);
        float num2 = DataHelper.GetHeroBonusValue((HeroSkillsType)33, null);
        int num3 = Mathf.RoundToInt((float)BarrackTrainBlock.CalculateMaxTrainingUnitsNumber() * (1f + (num + num2) / 100f));
        Slider.Init(Mathf.Min(selectedUnits, num3), num3, (num3 > 0) ? 1 : 0, this, new System.Action(UpdatePrices), "{0}");
    }
    /// <summary>
    /// Same keyboard handling as for the list's other inputs, but the coroutine targets the input's
    /// "keyboardOffset" child when it exists and uses GetKeyboardOffset.
    /// </summary>
    private void KeyboardVisibleChangedHandler(bool v) {
        if (!Instance || !Instance.activeInHierarchy) {
            return;
        }
        UIInputEx inputEx = this.Instance.GetComponentInChildren<UIInputEx>();
        if (!(bool)inputEx) {
            CoreBase.LogWarning("Failed to fint UIInputEx");
            return;
        }
        if (UIInputBase.selection != inputEx) {
            return;
        }
        keyboardOffset = keyboardOffset ?? inputEx.transform.FindChild("keyboardOffset");
        Transform targetTransform = keyboardOffset ?? inputEx.transform;
        ListBox listBox = this.FindParent<ListBox>();
        if (listBox == null) {
            CoreBase.LogWarning("Failed to find parent ListBox");
            return;
        }
        listBox.AllowAnyScrollPosition = v;
        if (this._keyboardVisibleCoroutine != null) {
            PanelManager.Instance.StopCoroutine(this._keyboardVisibleCoroutine);
        }
        this._keyboardVisibleCoroutine = null;
        if (!v) {
            return;
        }
        PanelManager.Instance.StartCoroutine((this._keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, targetTransform.transform, GetKeyboardOffset())));
    }

    /// <summary>
    /// Extra offset passed to the keyboard coroutine; subclasses may override it.
    /// </summary>
    protected virtual int GetKeyboardOffset() {
        return 0;
    }

    protected override void UpdateControls() {
        base.UpdateControls();
        if (this._ignoreUpdates) {
            return;
        }
        if (this.Data == null) {
            return;
        }
        this.UnitsUpdated();
    }

    /// <summary>
    /// The competition badges show only after the forced tutorial has finished and when their bonus
    /// is positive. Each visible badge registers a hint keyed by its bonus number, and a hidden
    /// badge unregisters that hint. The four Find paths must exist in the prefab, because
    /// .gameObject is read on each result.
    /// </summary>
    private void UpdateCompetitionBonus() {
        int currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue((BonusType)86);
        this.CompetitionTrain = (TutorialManager.Instance.ForceTutorialFinished && currentAndEqualBonusesValue > 0);
        this.CompetitionTrainValue = string.Format("-{0}", Helper.FormatPercent(currentAndEqualBonusesValue.ToString()));
        int currentAndEqualBonusesValue2 = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue((BonusType)87);
        this.CompetitionTrainGoldPrice = (TutorialManager.Instance.ForceTutorialFinished && currentAndEqualBonusesValue2 > 0);
        this.CompetitionTrainGoldPriceValue = string.Format("-{0}", Helper.FormatPercent(currentAndEqualBonusesValue2.ToString()));
        GameObject gameObject = this.Instance.transform.Find("Buttons/BuildRegular/Time").gameObject;
        GameObject target = this.Instance.transform.Find("Buttons/BuildRegular/Time/CompetitionTrain").gameObject;
        GameObject gameObject2 = this.Instance.transform.Find("Buttons/BuildDonatorStyle/Gold").gameObject;
        GameObject target2 = this.Instance.transform.Find("Buttons/BuildDonatorStyle/Gold/CompetitionTrainGoldPrice").gameObject;
        if (this.CompetitionTrain) {
            this._hint.RegisterTarget(target, gameObject, this, new System.Action(this.TimeClickHandler), null, 5f, 86, -1);
        }
        else {
            this._hint.UnregisterTarget(86);
        }
        if (this.CompetitionTrainGoldPrice) {
            this._hint.RegisterTarget(target2, gameObject2, this, new System.Action(this.GoldClickHandler), null, 5f, 87, -1);
            return;
        }
        this._hint.UnregisterTarget(87);
    }

    /// <summary>
    /// Building changes can change the barracks capacity, so the slider maximum is recomputed while
    /// the selection is kept.
    /// </summary>
    protected override void BuildingsUpdated() {
        base.BuildingsUpdated();
        if (this._ignoreUpdates) {
            return;
        }
        this.UpdateSlider(this.Slider.SelectedCount);
    }
    /// <summary>
    /// Hides the block when the unit is unknown, when one unit's requirements are unmet, or when
    /// this unit is already queued in the city.
    /// </summary>
    protected override void UnitsUpdated() {
        base.UnitsUpdated();

        if (this._ignoreUpdates) {
            return;
        }
        if (this.Data == null) {
            return;
        }

        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");
        if (unitId == (Dictionary.UnitId)0) {
            return;
        }


        DictionaryInfo.Unit unitData;

        if (!CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out unitData)) {
            this.Visible = false;
            return;
        }
        DictionaryInfo.Condition upgradeProblems = DataHelper.GetUpgradeProblems(this.Data.CityId, unitData.Obtains, 1, 1f, false);
        if (upgradeProblems == null || upgradeProblems.Requirements.Count != 0 || DataHelper.GetUnitQueueData(this.Data.CityId, unitData.Id) != null) {
            this.Visible = false;
            return;
        }
        this.Visible = true;
    }



    /// <summary>
    /// Per-unit prices for five resource types decide which price items are shown. Each price is
    /// then multiplied by the count times the train cost bonus and truncated to an int.
    /// </summary>
    private void UpdatePrices() {
        if (this.Data == null) {
            return;
        }
        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");

        if (unitId == (Dictionary.UnitId)0) {
            return;
        }
        DictionaryInfo.Unit unitData = CoreBase.Game.Dictionary.Units[unitId];
        if (unitData == null) {
            return;
        }
        double upgradePrice = DataHelper.GetUpgradePrice(unitData, (ResourceType)4);
        double upgradePrice2 = DataHelper.GetUpgradePrice(unitData, (ResourceType)1);
        double upgradePrice3 = DataHelper.GetUpgradePrice(unitData, (ResourceType)3);
        double upgradePrice4 = DataHelper.GetUpgradePrice(unitData, (ResourceType)2);
        double upgradePrice5 = DataHelper.GetUpgradePrice(unitData, (ResourceType)5);
        this._priceHolder.SetPriceItems(upgradePrice > 0.0, upgradePrice2 > 0.0, upgradePrice3 > 0.0, upgradePrice4 > 0.0, upgradePrice5 > 0.0);
        float num = (float)this.Slider.SelectedCount * DataHelper.GetTrainCostBonus(unitData);
        upgradePrice *= (double)num;
        upgradePrice2 *= (double)num;
        upgradePrice3 *= (double)num;
        upgradePrice4 *= (double)num;
        upgradePrice5 *= (double)num;
        this._priceHolder.SetPrices((int)upgradePrice, (int)upgradePrice2, (int)upgradePrice3, (int)upgradePrice4, (int)upgradePrice5, null, 0L, 0L, 0L, 0L, 0L);
        // The speed-up percentage is the sum of the Manor bonus, three researches, a hero skill
        // and an armor bonus.
        float num2 = DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Manor, DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, this.Data.CityId) + DataHelper.GetUserResearchValue((ResearchType)10) + DataHelper.GetUserResearchValue((ResearchType)62) + DataHelper.GetUserResearchValue((ResearchType)89) + DataHelper.GetHeroBonusValue((HeroSkillsType)19, null) + (float)DataHelper.GetArmorBonus((CharacterType)22);
        int num3 = DataHelper.GetTrainTime(unitData) * this.Slider.SelectedCount;
        // The time divides by (1 + speed-up%) and then applies two boost reductions, each capped
        // at 100 percent. For example, 60 s × 10 units with a 50 percent speed-up and no boosts
        // gives 600 / 1.5 = 400 s.
        this._upgradeTime = (float)num3 / (1f + num2 * 0.01f) * (1f - System.Math.Min(100f, DataHelper.GetBoostBonus((BoostType)33) + DataHelper.GetCitySkinBoost((BoostType)57)) * 0.01f) * (1f - System.Math.Min(100f, -DataHelper.GetBoostBonus((BoostType)45)) * 0.01f);
        // A 25 percent bonus 86 would turn 400 s into 300 s, which is the value shown as
        // ImproveTime.
        this._competitionUpgradeTime = this._upgradeTime * (1f - System.Math.Min(100f, (float)CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue((BonusType)86)) * 0.01f);
        this._donatePrice = DataHelper.GetUpgradeMoney(unitData) * this.Slider.SelectedCount;
        this.ImproveTime = Helper.SecondsToString(this._competitionUpgradeTime, " ");

        // The same discount as DonateImproveClick applies, so the shown price matches the charged
        // one.
        double num5 = System.Math.Ceiling((double)((double)this._donatePrice * (1.0 - (double)((float)CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue((BonusType)87)) * 0.01)));
        
        this.DonatePrice = Helper.FormatNumberWithSeparator(System.Math.Ceiling(num5), ",", false);
    }

    /// <summary>
    /// Sums the units-in-training bonus over the barracks for which GetDestroyBuilding returns
    /// null; the other barracks add nothing.
    /// </summary>
    private static float CalculateMaxTrainingUnitsNumber() {
        float num = 0f;
        var barracks = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Barracks, 0);
        for (int i = 0; i < barracks.Count; i++) {
            Data.BuildingData buildingData = barracks[i];
            if (buildingData.Building.Type != DictionaryInfo.BuildingType.Barracks || DataHelper.GetDestroyBuilding(buildingData.Key, -1) != null) {
                continue;
            }
            num += (float)DataHelper.GetBuildingBonus(buildingData, DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining);
        }
        return num;
    }

    /// <summary>
    /// Binary search over 0 to the city's barracks training capacity. A count that has unmet
    /// requirements or missing prices lowers the upper bound; otherwise the lower bound rises. It
    /// returns the last midpoint it tested, or 0 for an unknown unit.
    /// </summary>
    private int PotentialMaxUnitHireNumber() {
        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");
        if (unitId == (Dictionary.UnitId)0) {
            return 0;
        }
        DictionaryInfo.Unit unitData;
        if (!CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out unitData)) {
            return 0;
        }
        int num = (int)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Barracks, DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, this.Data.CityId);
        int num2 = 0;
        int num3 = 0;
        int num4 = num;
        while (num3 <= num4) {
            num2 = num3 + (num4 - num3) / 2;
            DictionaryInfo.Condition upgradeProblems = DataHelper.GetUpgradeProblems(CoreBase.Game.User.CurrentCityId, unitData, num2, 1f);
            if (upgradeProblems.Requirements.Count > 0 || upgradeProblems.Prices.Count > 0) {
                num4 = num2 - 1;
            }
            else {
                num3 = num2 + 1;
            }
        }
        return num2;
    }
    private void CompetitionsChangedHandler() {
        UpdateCompetitionBonus();
    }

    /// <summary>
    /// Turns scrolling on or off only when the parent is a Scroll; any other parent is left alone.
    /// </summary>
    private void SwitchScrollAction(bool value) {
        if (!(base.Parent is Scroll)) {
            return;
        }
        Scroll scroll = (Scroll)base.Parent;
        scroll.AllowScroll = value;
    }

}
