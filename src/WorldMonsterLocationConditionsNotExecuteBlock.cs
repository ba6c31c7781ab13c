/*
 * Lists the three conditions for attacking a monster (clan membership, upgraded research, hero in
 * town), each with a check state taken from a constructor flag. The flags are stored at
 * construction and copied into the bound check properties in CreateControls, and nothing here
 * changes them afterwards. The localized captions are set at the same time. DetailBtnClick opens
 * the mining info dialog, as the combo block's button does.
 */
using EZData;

public class WorldMonsterLocationConditionsNotExecuteBlock : DialogControl
{
    #region Fields

    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    private readonly Property<string> _privateClanTextProperty = new Property<string>();
    private readonly Property<string> _privateResearchTextProperty = new Property<string>();
    private readonly Property<string> _privateHeroTextProperty = new Property<string>();
    private readonly Property<bool> _privateClanCheckEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateResearchCheckEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateHeroCheckEnabledProperty = new Property<bool>();

    #endregion

    /// <summary>
    /// Condition results passed in by whoever creates the block; nothing in this class recomputes
    /// them.
    /// </summary>
    private bool _heroInTown;
    private bool _isResearch;
    private bool _isClan;

    /// <summary>
    /// The argument order is clan, hero, research, which differs from the field order; swapping two
    /// arguments would mark the wrong row.
    /// </summary>
    public WorldMonsterLocationConditionsNotExecuteBlock(bool isClan, bool heroInTown, bool isResearch)
        : base("World/Monsters/WorldMonsterLocationConditionsNotExecuteBlock")
    {
        _isClan = isClan;
        _heroInTown = heroInTown;
        _isResearch = isResearch;
    }

    /// <summary>
    /// Each text and flag is exposed as a bindable property plus a plain accessor that reads or
    /// writes its value.
    /// </summary>
    public Property<string> CaptionProperty
    {
        get
        {
            return _privateCaptionProperty;
        }
    }

    public string Caption
    {
        get
        {
            return CaptionProperty.GetValue();
        }
        set
        {
            CaptionProperty.SetValue(value);
        }
    }

    public Property<string> ClanTextProperty
    {
        get
        {
            return _privateClanTextProperty;
        }
    }

    public string ClanText
    {
        get
        {
            return ClanTextProperty.GetValue();
        }
        set
        {
            ClanTextProperty.SetValue(value);
        }
    }

    public Property<string> ResearchTextProperty
    {
        get
        {
            return _privateResearchTextProperty;
        }
    }

    public string ResearchText
    {
        get
        {
            return ResearchTextProperty.GetValue();
        }
        set
        {
            ResearchTextProperty.SetValue(value);
        }
    }

    public Property<string> HeroTextProperty
    {
        get
        {
            return _privateHeroTextProperty;
        }
    }

    public string HeroText
    {
        get
        {
            return HeroTextProperty.GetValue();
        }
        set
        {
            HeroTextProperty.SetValue(value);
        }
    }

    public Property<bool> ClanCheckEnabledProperty
    {
        get
        {
            return _privateClanCheckEnabledProperty;
        }
    }

    public bool ClanCheckEnabled
    {
        get
        {
            return ClanCheckEnabledProperty.GetValue();
        }
        set
        {
            ClanCheckEnabledProperty.SetValue(value);
        }
    }

    public Property<bool> ResearchCheckEnabledProperty
    {
        get
        {
            return _privateResearchCheckEnabledProperty;
        }
    }

    public bool ResearchCheckEnabled
    {
        get
        {
            return ResearchCheckEnabledProperty.GetValue();
        }
        set
        {
            ResearchCheckEnabledProperty.SetValue(value);
        }
    }

    public Property<bool> HeroCheckEnabledProperty
    {
        get
        {
            return _privateHeroCheckEnabledProperty;
        }
    }

    public bool HeroCheckEnabled
    {
        get
        {
            return HeroCheckEnabledProperty.GetValue();
        }
        set
        {
            HeroCheckEnabledProperty.SetValue(value);
        }
    }

    public void DetailBtnClick()
    {
        PanelManager.OpenMiningInfoDialog();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.InvadersReport_Dialog.AttackConditions;

       ResearchText = Language.InvadersReport_Dialog.KnowledgeUpgraded;

        HeroText = Language.InvadersReport_Dialog.HeroInTown;

        // Each check property mirrors the constructor flag for its row, and its caption is set
        // beside it.
        HeroCheckEnabled = _heroInTown;

        ResearchCheckEnabled = _isResearch;

        ClanText = Language.InvadersReport_Dialog.JarlConsistInClan;

        ClanCheckEnabled = _isClan;
    }
}
