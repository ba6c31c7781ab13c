/*
 * Builds one expandable row of a mail report: a bonus name with its self and enemy values, plus
 * one child row per bonus item that is created the first time the row expands. The constructor
 * formats the header values once. It also stores the bonus, the formatter and the visibility
 * flags, which AddItemBlocks reuses later for the children. ExpandClick drives the flow: it flips
 * IsExpanded, and UpdateItemsBlock then either builds the children or only shows or hides them
 * before asking the parent panel to update. PressStart and PressEnd keep UberEffectEnable on while
 * a press lasts.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;
using EZData;
public class ReportMailBonus : DynamicControl
{
    /// <summary>
    /// Kept after construction because the item rows are built from it later, on the first
    /// expansion.
    /// </summary>
    protected readonly ReportBonus Bonus;
    /// <summary>
    /// May be null; GetValue then falls back to its own sign and number formatting.
    /// </summary>
    protected IReportBonusValueFormater Formater;
    protected bool ShowQuestrionMark;
    protected bool SelfValueVisible;
    protected bool EnemyValueVisible;

    #region Properties

    /// <summary>
    /// Each Property field backs a bindable value for the prefab, and the plain property beside it
    /// reads or writes through that field.
    /// </summary>
    private readonly Property<string> _privateBonusLabelProperty = new Property<string>();
    public Property<string> BonusLabelProperty
    {
        get
        {
            return _privateBonusLabelProperty;
        }
    }
    public string BonusLabel
    {
        get
        {
            return BonusLabelProperty.GetValue();
        }
        set
        {
            BonusLabelProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateLeftValueProperty = new Property<string>();
    public Property<string> LeftValueProperty
    {
        get
        {
            return _privateLeftValueProperty;
        }
    }
    public string LeftValue
    {
        get
        {
            return LeftValueProperty.GetValue();
        }
        set
        {
            LeftValueProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateRightValueProperty = new Property<string>();
    public Property<string> RightValueProperty
    {
        get
        {
            return _privateRightValueProperty;
        }
    }
    public string RightValue
    {
        get
        {
            return RightValueProperty.GetValue();
        }
        set
        {
            RightValueProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateBonusValueProperty = new Property<string>();
    public Property<string> BonusValueProperty
    {
        get
        {
            return _privateBonusValueProperty;
        }
    }
    public string BonusValue
    {
        get
        {
            return BonusValueProperty.GetValue();
        }
        set
        {
            BonusValueProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();
    public Property<bool> IsExpandedProperty
    {
        get
        {
            return _privateIsExpandedProperty;
        }
    }
    public bool IsExpanded
    {
        get
        {
            return IsExpandedProperty.GetValue();
        }
        set
        {
            IsExpandedProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateUberEffectEnableProperty = new Property<bool>();
    public Property<bool> UberEffectEnableProperty
    {
        get
        {
            return _privateUberEffectEnableProperty;
        }
    }
    public bool UberEffectEnable
    {
        get
        {
            return UberEffectEnableProperty.GetValue();
        }
        set
        {
            UberEffectEnableProperty.SetValue(value);
        }
    }

    #endregion

    public ReportMailBonus(ReportBonus bonus, IReportBonusValueFormater formater, bool showQuestionMark, bool selfValueVisible, bool enemyValueVisible, ReportBonus.Side side = ReportBonus.Side.Enemy)
        : base("Mail/Report/Block/BonusItem")
    {
        Bonus = bonus;
        Formater = formater;
        ShowQuestrionMark = showQuestionMark;
        SelfValueVisible = selfValueVisible;
        EnemyValueVisible = enemyValueVisible;

        BonusLabel = bonus.Name;

        // Column rule: with both flags set, left shows Self and right shows Enemy; with only
        // enemyValueVisible, left is empty and right shows Enemy; with only selfValueVisible, left
        // is empty and Self moves to the right; with neither, both are empty.
        LeftValue = selfValueVisible && enemyValueVisible ? GetValue(bonus, ReportBonus.Side.Self, formater, showQuestionMark) : string.Empty;
        RightValue = enemyValueVisible ? GetValue(bonus, ReportBonus.Side.Enemy, formater, showQuestionMark) : selfValueVisible ? GetValue(bonus, ReportBonus.Side.Self, formater, showQuestionMark) : string.Empty;
    }

    /// <summary>
    /// Order matters: UpdateItemsBlock reads the new IsExpanded, and ExpandChanged runs only after
    /// the children have been built or have changed visibility.
    /// </summary>
    public void ExpandClick()
    {
        IsExpanded = !IsExpanded;
        UpdateItemsBlock();
        ExpandChanged(IsExpanded);
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    public void PressStart()
    {
        UberEffectEnable = true;
    }

    public void PressEnd()
    {
        UberEffectEnable = false;
    }

    private Transform _content;
    public override Transform ContentTransform
    {
        get
        {
            // Looks up the child named content once and caches it; returns null while no Instance
            // exists, and Clean drops the cache so the next read searches again.
            return Instance == null ? null : _content ?? (_content = Instance.transform.Find("content"));
        }
    }

    public override void Clean()
    {
        base.Clean();

        _content = null;
    }

    protected virtual void AddItemBlocks()
    {
        // Copies the items into a list so they can be sorted by key without touching Bonus.Items;
        // with no items, only the borders are added.
        var items = new List<KeyValuePair<ReportBonusItemKey, ReportBonusItemValues>>(Bonus.Items);
        items.Sort((a, b) => a.Key.CompareTo(b.Key));

        AddTopBorder();

        for (int i = 0; i < items.Count; i++)
            AddChild(IoCSetup.Resolve<ReportMailBonusItem>(Bonus, items[i], Formater, ShowQuestrionMark, SelfValueVisible, EnemyValueVisible));

        AddBottomBorder();
    }

    protected virtual void AddTopBorder()
    {
    }

    protected virtual void AddBottomBorder()
    {
        AddChild(new VBorderSpacingControl(6));
    }

    /// <summary>
    /// Walks every child, borders included, so the spacing hides together with the item rows.
    /// </summary>
    protected virtual void SetItemBocksVisible(bool visible)
    {
        for (int i = 0; i < ChildCount; i++)
            _childs[i].Visible = visible;
    }

    private void UpdateItemsBlock()
    {
        // A ChildCount of zero means the item rows have not been built yet, so building happens on
        // the first expansion and later toggles only change visibility.
        if (!IsExpanded)
            SetItemBocksVisible(false);
        else if (ChildCount == 0)
            AddItemBlocks();
        else
            SetItemBocksVisible(true);

        // Lets the parent panel recompute its layout after rows appear or disappear.
        if (ParentPanel != null)
            ParentPanel.Update();
    }


    #region Virtual members
    protected virtual void ExpandChanged(bool isExpanded)
    {
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// With a formatter, the formatter does all the formatting; without one, a missing value gives
    /// an empty string and showQuestionMark has no effect here.
    /// </summary>
    private static string GetValue(ReportBonus bonus, ReportBonus.Side side, IReportBonusValueFormater formater, bool showQuestionMark)
    {
        if (formater != null)
            return formater.FormatBonusValue(bonus, side, showQuestionMark);

        ReportBonusValue? val = bonus.GetValue(side);
        // A value above zero gets '+' and any other value gets '-', followed by its absolute value
        // formatted by Helper.FormatNumberWithSeparator with ',' as the separator.
        return val == null ? string.Empty : string.Format("{0}{1}", val.HasValue && (float)val.Value > 0f ? "+" : "-", Helper.FormatNumberWithSeparator((double)Mathf.Abs((float)val.Value), ",", true));
    }
    #endregion
}
