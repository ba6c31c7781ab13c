/*
 * Renders one reinforcing party's card in a battle report: the owner's avatar, name, position and
 * power, the hero with an experience bar, and the party's units laid out three per row. A null
 * party picks the "UserReinforceDetailsEmpty" prefab, and ContentTransform, PreferableSize and
 * CreateControls then defer to the base. Otherwise CreateControls fills the bindable properties
 * and calls AddUnits. AddUnits sorts and filters the units by battle type, fills rows made by
 * CreateLine, and pads the last row through AddEmptyUnits. PreferableSize predicts the card height
 * using the same battle-type filter and GetItemHeight.
 */
using Assets.Core.Scripts.Helpers;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Core.Scripts.Helpers.ReportBonuses;

public class UserReinforceDetails : ReportMailBattlePartyBlock
{
    public UserReinforceDetails(bool attacker, bool victory, Data.BattlePartyData data) : base(attacker, (data != null) ? "UserReinforceDetails" : "UserReinforceDetailsEmpty")
    {
        this._data = data;
        // Only a defending party can show victory: attacker true always gives false, and attacker
        // false copies victory.
        this.Victory = (!attacker && victory);
    }

    public EZData.Property<int> LevelProperty
    {
        get
        {
            return this._privateLevelProperty;
        }
    }

    public int Level
    {
        get
        {
            return this.LevelProperty.GetValue();
        }
        set
        {
            this.LevelProperty.SetValue(value);
        }
    }

    public EZData.Property<string> XpLabelProperty
    {
        get
        {
            return this._privateXpLabelProperty;
        }
    }

    public string XpLabel
    {
        get
        {
            return this.XpLabelProperty.GetValue();
        }
        set
        {
            this.XpLabelProperty.SetValue(value);
        }
    }

    public EZData.Property<string> XpProperty
    {
        get
        {
            return this._privateXpProperty;
        }
    }

    public string Xp
    {
        get
        {
            return this.XpProperty.GetValue();
        }
        set
        {
            this.XpProperty.SetValue(value);
        }
    }

    public EZData.Property<string> XpDeltaProperty
    {
        get
        {
            return this._privateXpDeltaProperty;
        }
    }

    public string XpDelta
    {
        get
        {
            return this.XpDeltaProperty.GetValue();
        }
        set
        {
            this.XpDeltaProperty.SetValue(value);
        }
    }

    public EZData.Property<int> ReinforceCountProperty
    {
        get
        {
            return this._privateReinforceCountProperty;
        }
    }

    public int ReinforceCount
    {
        get
        {
            return this.ReinforceCountProperty.GetValue();
        }
        set
        {
            this.ReinforceCountProperty.SetValue(value);
        }
    }

    public EZData.Property<string> HeroCaptionTextProperty
    {
        get
        {
            return this._privateHeroCaptionTextProperty;
        }
    }

    public string HeroCaptionText
    {
        get
        {
            return this.HeroCaptionTextProperty.GetValue();
        }
        set
        {
            this.HeroCaptionTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> HeroNameProperty
    {
        get
        {
            return this._privateHeroNameProperty;
        }
    }

    public string HeroName
    {
        get
        {
            return this.HeroNameProperty.GetValue();
        }
        set
        {
            this.HeroNameProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> HeroExistsProperty
    {
        get
        {
            return this._privateHeroExistsProperty;
        }
    }

    public bool HeroExists
    {
        get
        {
            return this.HeroExistsProperty.GetValue();
        }
        set
        {
            this.HeroExistsProperty.SetValue(value);
        }
    }

    public EZData.Property<int> HeroLevelProperty
    {
        get
        {
            return this._privateHeroLevelProperty;
        }
    }

    public int HeroLevel
    {
        get
        {
            return this.HeroLevelProperty.GetValue();
        }
        set
        {
            this.HeroLevelProperty.SetValue(value);
        }
    }

    public EZData.Property<float> ScrollValueFirstProperty
    {
        get
        {
            return this._privateScrollValueFirstProperty;
        }
    }

    public float ScrollValueFirst
    {
        get
        {
            return this.ScrollValueFirstProperty.GetValue();
        }
        set
        {
            this.ScrollValueFirstProperty.SetValue(value);
        }
    }

    public EZData.Property<float> ScrollValueSecondProperty
    {
        get
        {
            return this._privateScrollValueSecondProperty;
        }
    }

    public float ScrollValueSecond
    {
        get
        {
            return this.ScrollValueSecondProperty.GetValue();
        }
        set
        {
            this.ScrollValueSecondProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelFirstProperty
    {
        get
        {
            return this._privateLevelFirstProperty;
        }
    }

    public string LevelFirst
    {
        get
        {
            return this.LevelFirstProperty.GetValue();
        }
        set
        {
            this.LevelFirstProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelSecondProperty
    {
        get
        {
            return this._privateLevelSecondProperty;
        }
    }

    public string LevelSecond
    {
        get
        {
            return this.LevelSecondProperty.GetValue();
        }
        set
        {
            this.LevelSecondProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelCenterProperty
    {
        get
        {
            return this._privateLevelCenterProperty;
        }
    }

    public string LevelCenter
    {
        get
        {
            return this.LevelCenterProperty.GetValue();
        }
        set
        {
            this.LevelCenterProperty.SetValue(value);
        }
    }

    public EZData.Property<string> UnitsCaptionProperty
    {
        get
        {
            return this._privateUnitsCaptionProperty;
        }
    }

    public string UnitsCaption
    {
        get
        {
            return this.UnitsCaptionProperty.GetValue();
        }
        set
        {
            this.UnitsCaptionProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> NoLossesProperty
    {
        get
        {
            return this._privateNoLossesProperty;
        }
    }

    public bool NoLosses
    {
        get
        {
            return this.NoLossesProperty.GetValue();
        }
        set
        {
            this.NoLossesProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LostTextProperty
    {
        get
        {
            return this._privateLostTextProperty;
        }
    }

    public string LostText
    {
        get
        {
            return this.LostTextProperty.GetValue();
        }
        set
        {
            this.LostTextProperty.SetValue(value);
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            // The full prefab takes child controls under "childs"; the empty one uses the base
            // container.
            if (this._data == null)
            {
                return base.ContentTransform;
            }
            return base.Instance.transform.Find("childs");
        }
    }

    /// <summary>
    /// Predicts the card size without building it: with data the width is 368, and the height adds
    /// 20 when the hero received XP, plus one GetItemHeight per row of three counted units.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            if (this._data == null)
            {
                return base.PreferableSize;
            }
            List<Data.UnitData> list = this._data.Units.List;
            int num = 0;
            if (this._data.Hero != null)
            {
                num = ((this._data.Hero.ReceiveXp > 0f) ? 20 : 0);
            }
            // A null unit list gives the base height with no rows.
            if (list == null)
            {
                return new Point(368, 492 + num, 0);
            }
            int num2 = 0;
            if (base.Battle != null)
            {
                // Same battle-type filter as AddUnits: hero battles count only hero units, attack,
                // defence and camp battles count only non-hero units, and any other type counts
                // every unit.
                foreach (Data.UnitData it in list)
                {
                    if ((base.Battle.Type == BattleMailType.HeroAttack || base.Battle.Type == BattleMailType.HeroDefence) && it.Unit.Type != UnitType.Hero)
                    {
                        continue;
                    }
                    if ((base.Battle.Type == BattleMailType.Attack || base.Battle.Type == BattleMailType.Defence) && it.Unit.Type == UnitType.Hero)
                    {
                        continue;
                    }
                    if (base.Battle.Type == BattleMailType.CampAttack && it.Unit.Type == UnitType.Hero)
                    {
                        continue;
                    }
                    if (base.Battle.Type == BattleMailType.CampDefence && it.Unit.Type == UnitType.Hero)
                    {
                        continue;
                    }
                    num2++;
                }
            }
            else
            {
                // Without a battle every unit is counted.
                num2 = list.Count;
            }
            // Rows round up: 7 units give 2 full rows and 1 partial, so 3 rows and a height of 3
            // times 166 plus 462, which is 960, or 980 with hero XP.
            int num3 = num2 / 3;
            if (num2 % 3 != 0)
            {
                num3++;
            }
            // With no counted units the row term is 0 and the base becomes 492 instead of 462.
            if (num2 == 0)
            {
                return new Point(368, num3 * this.GetItemHeight() + 492 + num, 0);
            }
            return new Point(368, num3 * this.GetItemHeight() + 462 + num, 0);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The empty variant stops after the base; nothing below runs without data.
        if (this._data == null)
        {
            return;
        }
        this._user = this._data.User;
        // The action and section captions are fixed texts here, with the party always shown as
        // having defended.
        this.ActionText = Language.ReportsMoreDetailed_Dialogs.Defended;
        this.UnitsCaption = Language.ReportsMoreDetailed_Dialogs.Losses;
        this.AddAvatar();
        this.HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
        // HeroExists mirrors whether a hero is present; the hero fields below are filled only in
        // that case.
        this.HeroExists = (this._data.Hero != null);
        if (this._data.Hero != null)
        {
            this._hero = this._data.Hero;
            this.AddHeroAvatar();
            this.HeroName = this._hero.Name;
            this.HeroLevel = this._hero.Level;
            this.XpLabel = Language.Common.Experience;
            string str = Helper.FormatNumberWithSeparator((double)this._hero.Xp, ",", false);
            string str2 = Helper.FormatNumberWithSeparator((double)this._hero.ReceiveXp, ",", false);
            // All three level labels are cleared first, so only the branch taken below fills any
            // of them.
            this.LevelFirst = string.Empty;
            this.LevelSecond = string.Empty;
            this.LevelCenter = string.Empty;
            Dictionary<int, HeroLevel> heroLevels = CoreBase.Game.Dictionary.HeroLevels;
            // XP needed for the next level: the entry for Level + 1, or else the entry keyed by
            // the dictionary's count, which is the highest level when levels are keyed 1 to Count.
            int num = (heroLevels.ContainsKey(this._hero.Level + 1)) ? heroLevels[this._hero.Level + 1].Xp : heroLevels[heroLevels.Count].Xp;
            // Max level: with 30 level entries, a level-30 hero gives 31 > 30, so both bars are
            // full and only the centre label is shown.
            if (this._hero.Level + 1 > heroLevels.Count)
            {
                this.Xp = this.GetFirstColor() + Language.Common.Maximum + "[-]";
                this.ScrollValueFirst = 1f;
                this.ScrollValueSecond = 1f;
                this.LevelCenter = Language.ReportsMoreDetailed_Dialogs.Level + this._hero.Level;
            }
            else
            {
                // The current XP is wrapped in the first colour and the gain, in brackets with a
                // plus sign, in the second; each is closed by the NGUI "[-]" tag.
                if (this._hero.ReceiveXp > 0f)
                {
                    object[] args = new object[]
                    {
                        this.GetFirstColor(),
                        Helper.FormatNumberWithSeparator((double)this._hero.Xp, ",", false),
                        this.GetSecondColor(),
                        Helper.FormatNumberWithSeparator((double)this._hero.ReceiveXp, ",", false)
                    };
                    this.Xp = string.Format("{0}{1}[-]{2} (+{3})[-]", args);
                }
                else
                {
                    // With no XP gained, only the current value is shown, in the first colour.
                    this.Xp = string.Format("{0}{1}[-]", this.GetFirstColor(), Helper.FormatNumberWithSeparator((double)this._hero.Xp, ",", false));
                }
                // The bar fill is the fraction of the next level's requirement: 1200 XP out of
                // 4000 needed gives 0.3. The second bar stays empty.
                this.ScrollValueFirst = (float)this._hero.Xp / (float)num;
                this.ScrollValueSecond = 0f;
                this.LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + this._hero.Level;
                // The side labels name the current and the next level, for example 7 and 8.
                this.LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + (this._hero.Level + 1);
            }
        }
        else
        {
            // Without a hero, the card shows a message in place of the hero details.
            this.Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
        }
        this.Nickname = DataHelper.GetUserName(this._user);
        // The name, map position and formatted total power all come from the party's user.
        this.Position = this._user.Location.Point;
        this.PowerLabel = Language.Stronghold_Dialog.Power;
        this.Power = Helper.FormatNumberWithSeparator(this._user.PowerTotal, ",", false);
        this.AddUnits();
        // Update runs last, after the unit rows are added.
        base.Update();
    }

    /// <summary>
    /// Overridable NGUI colour tags for the current XP and gained XP text.
    /// </summary>
    protected virtual string GetFirstColor()
    {
        return "[FFBD30]";
    }

    protected virtual string GetSecondColor()
    {
        return "[00D947]";
    }

    /// <summary>
    /// Row height for PreferableSize; overriding it changes the predicted card height.
    /// </summary>
    protected virtual int GetItemHeight()
    {
        return 166;
    }

    private void AddUnits()
    {
        // A null list is replaced by an empty one. A non-null list is sorted in place, so the
        // party data's own list is reordered by Lost, largest first: 20, 5, 0.
        List<Data.UnitData> list = this._data.Units.List ?? new List<Data.UnitData>();
        list.Sort((Data.UnitData it1, Data.UnitData it2) => it2.Lost - it1.Lost);
        int num = 0;
        // The first row exists before the loop, so AddEmptyUnits always gets a layout even when
        // nothing is shown.
        HorizontalLayout horizontalLayout = this.CreateLine();
        int num2 = 0;
        using (List<Data.UnitData>.Enumerator enumerator = list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Data.UnitData unit = enumerator.Current;
                // With no battle every unit passes the type filter.
                if (base.Battle != null)
                {
                    if ((base.Battle.Type == BattleMailType.HeroAttack || base.Battle.Type == BattleMailType.HeroDefence) && unit.Unit.Type != UnitType.Hero)
                    {
                        continue;
                    }
                    if ((base.Battle.Type == BattleMailType.Attack || base.Battle.Type == BattleMailType.Defence) && unit.Unit.Type == UnitType.Hero)
                    {
                        continue;
                    }
                    if (base.Battle.Type == BattleMailType.CampAttack && unit.Unit.Type == UnitType.Hero)
                    {
                        continue;
                    }
                    if (base.Battle.Type == BattleMailType.CampDefence && unit.Unit.Type == UnitType.Hero)
                    {
                        continue;
                    }
                }
                // A new row starts only when another unit is reached and the current row already
                // holds three.
                if (num >= 3)
                {
                    horizontalLayout = this.CreateLine();
                    num = 0;
                }
                // Units with nothing lost and nothing in total are left out of the card and out of
                // the padding count.
                if (unit == null || unit.Lost != 0 || unit.Total != 0)
                {
                    // Each shown unit gets its own item, resolved through IoCSetup with the unit,
                    // this side's attacker flag and fixed options.
                    ReportMailUserUnitsItem child = IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[]
                    {
                        unit,
                        this._attacker,
                        true,
                        -1,
                        -1,
                        true
                    });
                    horizontalLayout.AddChild(child, -1);
                    num++;
                    // num counts items in the current row; num2 counts items on the whole card.
                    num2++;
                }
            }
        }
        // NoLosses is true when no item was shown at all.
        this.NoLosses = (num2 == 0);
        this.LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;
        // Padding runs after the loop, using the final count of shown units and the count of items
        // in the last row.
        this.AddEmptyUnits(num2, num, horizontalLayout);
    }

    /// <summary>
    /// Pads the last row with blank items, built with null unit data, up to a multiple of three.
    /// With 4 shown units and 1 item in the current row, it rounds up to 6 and adds 2 blanks to
    /// that row; 0 or 3 shown units add none.
    /// </summary>
    protected virtual void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
    {
        int i = unitsCount;
        while (i % 3 != 0)
        {
            i++;
        }
        for (int j = 0; j < i - unitsCount; j++)
        {
            // With the counts AddUnits passes, the padding always fits in the current row, so this
            // branch adds no line in that case.
            if (added >= 3)
            {
                layout = this.CreateLine();
                added = 0;
            }
            // Blank items get null unit data but the same side flag and options as real ones.
            ReportMailUserUnitsItem child = IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[]
            {
                null,
                this._attacker,
                true,
                -1,
                -1,
                true
            });
            layout.AddChild(child, -1);
            added++;
        }
    }

    /// <summary>
    /// Each row is a centred horizontal layout appended to this control after any earlier rows.
    /// </summary>
    private HorizontalLayout CreateLine()
    {
        HorizontalLayout child = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
        this.AddChild(child, -1);
        return child;
    }

    /// <summary>
    /// Null for the empty variant; members that read it either check it first or run only after
    /// CreateControls has done so.
    /// </summary>
    protected readonly Data.BattlePartyData _data;

    /// <summary>
    /// Backing holders for the bindable properties above, one per property.
    /// </summary>
    private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();

    private readonly EZData.Property<string> _privateXpLabelProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateXpProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateXpDeltaProperty = new EZData.Property<string>();

    private readonly EZData.Property<int> _privateReinforceCountProperty = new EZData.Property<int>();

    private readonly EZData.Property<string> _privateHeroCaptionTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateHeroNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateHeroExistsProperty = new EZData.Property<bool>();

    private readonly EZData.Property<int> _privateHeroLevelProperty = new EZData.Property<int>();

    private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();

    private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

    private readonly EZData.Property<string> _privateLevelFirstProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLevelSecondProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLevelCenterProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateUnitsCaptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateNoLossesProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateLostTextProperty = new EZData.Property<string>();
}
