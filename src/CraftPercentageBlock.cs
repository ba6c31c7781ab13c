/*
 * Shows, for one armor, the share of each material class when crafting, plus one bonus row for
 * each material boost entry of that armor. UpdatePercentage turns the available material counts
 * into weighted class shares. ShowPercentegeValue writes those shares, scaled by a progress
 * percent, into the bound text properties. CreateControls builds a spacer, the bonus rows kept in
 * _bonusList, and a bottom line. StartUpdate and UpdateValues then push the same progress percent
 * into the block and into every row.
 */
using System.Collections.Generic;
using System.Collections;
using Braredex.Vikings.Server.API.Dictionary;

public class CraftPercentageBlock : DynamicControl
{
    protected readonly DictionaryInfo.Armor _armor;
    /// <summary>
    /// Number of boost entries on the armor, fixed at construction; PreferableSize hands it to the
    /// size controller.
    /// </summary>
    protected readonly int _bonusesCount;

    /// <summary>
    /// Elapsed time, duration and step of the animated fill are all zero until set, and StopUpdate
    /// resets them to zero.
    /// </summary>
    private float _currentUdateTime;
    private float _updateDuration;
    private float _updateInterval;
    protected List<CraftPercentageBonusItem> _bonusList;
    /// <summary>
    /// Class shares in whole percents from UpdatePercentage; they keep their previous values when
    /// not all materials are enabled, and ShowPercentegeValue then ignores them.
    /// </summary>
    private double _usualPecent;
    private double _unusualPecent;
    private double _simplePecent;
    private double _magicPecent;
    private double _legendaryPecent;
    private double _epicPecent;
    /// <summary>
    /// Set by StartUpdate and cleared by StopUpdate; while it is false, UpdateValues writes nothing
    /// and the coroutine does not advance.
    /// </summary>
    private bool _updateStarted;
    protected bool _allMaterialsEnabled;
    protected bool _extended;

    /// <summary>
    /// Map from material class to count, last passed to UpdatePercentage; the reference is kept,
    /// not copied.
    /// </summary>
    public Dictionary<MaterialClassType, int> EnabledMaterials;

    /// <summary>
    /// An empty or null prefab falls back to the default block prefab.
    /// </summary>
    public CraftPercentageBlock(DictionaryInfo.Armor armor, Dictionary<MaterialClassType, int> enabledMaterials, bool allMaterialEnabled, string prefab = "", bool extended = false) : base(string.IsNullOrEmpty(prefab) ? "BuildingsPanel/Blacksmith/Craft/CraftPercentageBlock" : prefab)
    {
        _armor = armor;
        _extended = extended;
        _bonusesCount = _armor.MaterialBoosts.Count;
        UpdatePercentage(enabledMaterials, allMaterialEnabled);
    }

    public EZData.Property<string> SimplePercentProperty => _privateSimplePercentProperty;

    private readonly EZData.Property<string> _privateSimplePercentProperty = new EZData.Property<string>();

    public string SimplePercent
    {
        get { return SimplePercentProperty.GetValue(); }
        set { SimplePercentProperty.SetValue(value); }
    }
    public EZData.Property<string> UsualPercenProperty => _privateUsualPercenProperty;

    private readonly EZData.Property<string> _privateUsualPercenProperty = new EZData.Property<string>();

    public string UsualPercen
    {
        get { return UsualPercenProperty.GetValue(); }
        set { UsualPercenProperty.SetValue(value); }
    }
    public EZData.Property<string> UnusualPercentProperty => _privateUnusualPercentProperty;

    private readonly EZData.Property<string> _privateUnusualPercentProperty = new EZData.Property<string>();

    public string UnusualPercent
    {
        get { return UnusualPercentProperty.GetValue(); }
        set { UnusualPercentProperty.SetValue(value); }
    }
    public EZData.Property<string> MagicProperty => _privateMagicProperty;

    private readonly EZData.Property<string> _privateMagicProperty = new EZData.Property<string>();

    public string Magic
    {
        get { return MagicProperty.GetValue(); }
        set { MagicProperty.SetValue(value); }
    }
    public EZData.Property<string> LegendaryPercentProperty => _privateLegendaryPercentProperty;

    private readonly EZData.Property<string> _privateLegendaryPercentProperty = new EZData.Property<string>();

    public string LegendaryPercent
    {
        get { return LegendaryPercentProperty.GetValue(); }
        set { LegendaryPercentProperty.SetValue(value); }
    }
    public EZData.Property<string> EpicPercentProperty => _privateEpicPercentProperty;

    private readonly EZData.Property<string> _privateEpicPercentProperty = new EZData.Property<string>();

    public string EpicPercent
    {
        get { return EpicPercentProperty.GetValue(); }
        set { EpicPercentProperty.SetValue(value); }
    }
    public override Point PreferableSize
    {
        get
        {
            // The bonus count is set on the size controller before the base size is read, so the
            // computed size can depend on how many bonus rows there are.
            _preferableSizeController.SetParameter("bonusCount", _bonusesCount);
            return base.PreferableSize;
        }
    }

    public void UpdatePercentage(Dictionary<MaterialClassType, int> enabledMaterials, bool allMaterialEnabled)
    {
        EnabledMaterials = enabledMaterials;
        _allMaterialsEnabled = allMaterialEnabled;
        // An empty map zeroes all six shares and returns before ShowPercentegeValue, so the labels
        // keep whatever they showed before.
        if (EnabledMaterials.Count == 0)
        {
            _simplePecent = 0;
            _usualPecent = 0;
            _unusualPecent = 0;
            _magicPecent = 0;
            _legendaryPecent = 0;
            _epicPecent = 0;
            return;
        }
        // Shares are recomputed only when all materials are enabled; otherwise the old shares stay
        // and ShowPercentegeValue prints zeros.
        if (_allMaterialsEnabled)
        {
            double simpleCount = 0;
            double usualCount = 0;
            double unusualCount = 0;
            double magicCount = 0;
            double Epic = 0;
            double Legendary = 0;
            if (EnabledMaterials.ContainsKey(MaterialClassType.Simple))
                simpleCount = EnabledMaterials[MaterialClassType.Simple];
            if (EnabledMaterials.ContainsKey(MaterialClassType.Usual))
                usualCount = EnabledMaterials[MaterialClassType.Usual];
            if (EnabledMaterials.ContainsKey(MaterialClassType.Unusual))
                unusualCount = EnabledMaterials[MaterialClassType.Unusual];
            if (EnabledMaterials.ContainsKey(MaterialClassType.Magic))
                magicCount = EnabledMaterials[MaterialClassType.Magic];
            if (EnabledMaterials.ContainsKey(MaterialClassType.Epic))
                Epic = EnabledMaterials[MaterialClassType.Epic];
            if (EnabledMaterials.ContainsKey(MaterialClassType.Legendary))
                Legendary = EnabledMaterials[MaterialClassType.Legendary];

            // Each class count is weighted, halving from Simple 32 through Usual, Unusual, Magic
            // and Epic down to Legendary 1, and its share of the weighted total is rounded to a
            // whole percent. For 1 Simple and 1 Magic the total is 32 + 4 = 36, giving Simple 88.9
            // → 89 and Magic 11.1 → 11. Because each share is rounded on its own, the six need not
            // sum to exactly 100.
            _simplePecent = (System.Math.Round(100f * ((simpleCount * 32f) / (simpleCount * 32f + usualCount * 16 + unusualCount * 8 + magicCount * 4f + Epic * 2 + Legendary * 1f))));
            _usualPecent = (System.Math.Round(100f * ((usualCount * 16f) / (simpleCount * 32f + usualCount * 16 + unusualCount * 8 + magicCount * 4f + Epic * 2 + Legendary * 1f))));
            _unusualPecent = (System.Math.Round(100f * ((unusualCount * 8f) / (simpleCount * 32f + usualCount * 16 + unusualCount * 8 + magicCount * 4f + Epic * 2 + Legendary * 1f))));
            _magicPecent = (System.Math.Round(100f * ((magicCount * 4f) / (simpleCount * 32f + usualCount * 16 + unusualCount * 8 + magicCount * 4f + Epic * 2 + Legendary * 1f))));
            _epicPecent = (System.Math.Round(100f * ((Epic * 2f) / (simpleCount * 32f + usualCount * 16 + unusualCount * 8 + magicCount * 4f + Epic * 2 + Legendary * 1f))));
            _legendaryPecent = (System.Math.Round(100f * ((Legendary * 1f) / (simpleCount * 32f + usualCount * 16 + unusualCount * 8 + magicCount * 4f + Epic * 2 + Legendary * 1f))));
        }
        // Shows the full shares at once, as at 100 percent progress.
        ShowPercentegeValue(100);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // _bonusList is created only here, so StartUpdate and UpdateValues need CreateControls to
        // have run first; the three Add calls below fix the order of the children.
        _bonusList = new List<CraftPercentageBonusItem>();

        AddChildOffset();
        AddBonuses();
        AddBottomLine();
    }

    /// <summary>
    /// Empty hook for subclasses that want a line after the bonus rows.
    /// </summary>
    protected virtual void AddBottomLine()
    {

    }

    protected virtual void AddChildOffset()
    {
        // Default top spacer of 134 before the bonus rows; subclasses may change it.
        AddChild(new VBorderSpacingControl(134));
    }

    protected virtual void AddBonuses()
    {
        // One row for each boost entry, resolved through IoCSetup with the entry's boost list and
        // a count of 1, so at full progress each row shows its boost values unscaled.
        foreach (var materialBoost in _armor.MaterialBoosts)
        {
            var craftPercentageItem = IoCSetup.Resolve<CraftPercentageBonusItem>(materialBoost.Value, 1, string.Empty);
            _bonusList.Add(craftPercentageItem);
            AddChild(craftPercentageItem);
        }
    }

    /// <summary>
    /// Advances the elapsed time by one interval per wait while started, until it reaches duration
    /// plus one interval. With both at zero the loop condition is false from the start and it ends
    /// at once.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (_currentUdateTime < _updateDuration + _updateInterval)
        {
            if (_updateStarted)
            {
                UpdateValues();
                _currentUdateTime += _updateInterval;
            }
            CheckUpdateTime();
            yield return new UnityEngine.WaitForSeconds(_updateInterval);
        }
    }

    private void CheckUpdateTime()
    {
        if (_currentUdateTime >= _updateDuration)
            PanelManager.Instance.StopCoroutine(UpdateCoroutine());
    }

    /// <summary>
    /// Restarts the elapsed time and shows the first frame right away; with a zero duration that
    /// frame is the full 100 percent.
    /// </summary>
    public void StartUpdate()
    {
        _currentUdateTime = 0f;
        _updateStarted = true;
        UpdateValues();
    }

    /// <summary>
    /// Zeroes the timing and clears the started flag, so later UpdateValues calls do nothing until
    /// StartUpdate.
    /// </summary>
    public void StopUpdate()
    {
        _updateDuration = 0f;
        _updateInterval = 0f;
        _currentUdateTime = 0f;
        _updateStarted = false;
    }

    private void UpdateValues()
    {
        if (!_updateStarted)
            return;
        // The block's own labels are rewritten inside this loop, once per row, so with no bonus
        // rows they are not refreshed.
        for (int i = 0; i < _bonusList.Count; i++)
        {
            var prcnBl = _bonusList[i];
            // The duration is truncated to an int here, so any duration under one second counts as
            // zero and jumps straight to 100 percent.
            if ((int)_updateDuration == 0)
            {
                ShowPercentegeValue(100);
                prcnBl.ShowPercentegeValue(100);
                CheckUpdateTime();
            }
            else
            {
                // Progress is floored to whole percents and capped at 100. For example, 0.5 s
                // elapsed of a 2 s duration gives 25, and a Simple share of 89 then displays as
                // 22.25.
                double updatedPercent = System.Math.Floor(_currentUdateTime / _updateDuration * 100);
                if (updatedPercent > 100)
                    updatedPercent = 100;
                ShowPercentegeValue(updatedPercent);
                prcnBl.ShowPercentegeValue(updatedPercent);
            }
        }
    }

    private void ShowPercentegeValue(double percent)
    {
        // When not all materials are enabled, every class shows a formatted zero whatever the
        // percent.
        if (!_allMaterialsEnabled)
        {
            SimplePercent = Helper.FormatPercent("0");
            UnusualPercent = Helper.FormatPercent("0");
            UsualPercen = Helper.FormatPercent("0");
            Magic = Helper.FormatPercent("0");
            LegendaryPercent = Helper.FormatPercent("0");
            EpicPercent = Helper.FormatPercent("0");
        }
        else
        {
            // Each share is scaled by percent/100 and turned to text with ToString without
            // rounding, so fractional results reach Helper.FormatPercent as they are.
            SimplePercent = Helper.FormatPercent((_simplePecent / 100 * percent).ToString());
            UnusualPercent = Helper.FormatPercent((_unusualPecent / 100 * percent).ToString());
            UsualPercen = Helper.FormatPercent((_usualPecent / 100 * percent).ToString());
            Magic = Helper.FormatPercent((_magicPecent / 100 * percent).ToString());
            LegendaryPercent = Helper.FormatPercent((_legendaryPecent / 100 * percent).ToString());
            EpicPercent = Helper.FormatPercent((_epicPecent / 100 * percent).ToString());
        }
    }
}
