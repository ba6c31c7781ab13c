/*
 * Builds a foldable report block that lists the march party's bonuses and animates its height when
 * opened or closed. CreateControls adds spacing and a centred layout holding a grey background
 * with a vertical list, and fills that list with one ArmyBonusItem per bonus. It then measures the
 * content as the open height, and the block starts closed. Toggle flips the open state, and
 * FrameUpdate then moves the height a step per frame. Which bonuses appear depends on the march
 * being a foreign attack and on the watchtower level in the march's city.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers;
using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportArmyDetailsInformation : DynamicControl
{
    public ReportArmyDetailsInformation(Data.MarchBaseData marchData, string prefabName = "Mail/Report/Block/DetailsInformation") : base(prefabName)
    {
        this._marchData = marchData;
    }

    public override Transform ContentTransform
    {
        get
        {
            // Returns null instead of failing when the prefab instance or its "view" child is
            // missing; the content sits under view/content.
            if (!this.Instance)
            {
                return null;
            }
            Transform transform = this.Instance.transform.Find("view");
            if (!transform)
            {
                return null;
            }
            return transform.Find("content");
        }
    }

    /// <summary>
    /// Target state of the fold, true meaning open; CreateControls resets it to false and Toggle
    /// flips it.
    /// </summary>
    public bool Forward { get; private set; }

    /// <summary>
    /// Set in AddBlocks; false when the party is null or no bonus source qualified.
    /// </summary>
    public bool HasBonuses { get; private set; }

    public void Toggle()
    {
        // Visible follows the new state at once, while _collapsing hands the height change to
        // FrameUpdate.
        this.Forward = !this.Forward;
        this._collapsing = true;
        this.Visible = this.Forward;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        this._collapsing = false;
        this.Forward = false;
        this._targetSize = 0;
        this.AddSeparatorSpacing();
        this.AddBlocks();
        // Measured after the rows exist, so it is the full open height; since Forward is false
        // here, the block then starts hidden.
        this._targetSize = (int)NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform).size.y;
        this.Visible = this.Forward;
    }

    protected override void FrameUpdate()
    {
        if (!this._collapsing)
        {
            return;
        }
        // Each frame moves the height by a fifth of the target, so a full fold takes about five
        // frames. The step is at least 1, so the height always reaches the limit.
        int num = (int)this.UIWidget.height;
        if (!this.Forward)
        {
            // Once the height reaches zero it is clamped and the animation stops.
            num -= Mathf.Max(1, this._targetSize / 5);
            if (num <= 0)
            {
                num = 0;
                this._collapsing = false;
            }
        }
        else
        {
            // With _targetSize 130 the step is 26, so opening from 0 passes 26, 52, 78 and 104 and
            // stops at 130 on the fifth frame.
            num += Mathf.Max(1, this._targetSize / 5);
            if (num >= this._targetSize)
            {
                num = this._targetSize;
                this._collapsing = false;
            }
        }
        this.UIWidget.height = num;
        this.Parent.Update();
    }

    private void AddBlocks()
    {
        this.AddBlockSpacing();
        // The layout, the background and the empty list are added before the bonus check, so they
        // exist even when no bonus row follows.
        HorizontalLayout horizontalLayout = this.AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"), -1);
        this._background = horizontalLayout.AddChild<ArmyInformationBackground>();
        DynamicControl dynamicControl = this.AddVerticalLayout(this._background);
        List<ReportBonus> partyCommonBonuses = this.GetPartyCommonBonuses(this._marchData.Party);
        this.HasBonuses = !(partyCommonBonuses.Count == 0);
        if (!this.HasBonuses)
        {
            return;
        }
        for (int i = 0; i < partyCommonBonuses.Count; i++)
        {
            ReportBonus reportBonus = partyCommonBonuses[i];
            dynamicControl.AddChild(new ArmyBonusItem(reportBonus), -1);
        }
        // The final child is marked IsLast; if it is not an ArmyBonusItem, the cast gives null and
        // nothing is marked.
        ArmyBonusItem armyBonusItem = dynamicControl.GetChild(dynamicControl.ChildCount - 1) as ArmyBonusItem;
        if (armyBonusItem != null)
        {
            armyBonusItem.IsLast = true;
        }
        horizontalLayout.Update();
    }

    /// <summary>
    /// Gathers bonuses from party bonuses, hero skills, hero armor and wall defence into a
    /// dictionary keyed by ReportBonusType through ReportBonusHelper.AppendBonus. It then returns
    /// the values sorted by type. A null party yields an empty list.
    /// </summary>
    private List<ReportBonus> GetPartyCommonBonuses(Data.BattlePartyData party)
    {
        if (party == null)
        {
            return new List<ReportBonus>();
        }
        Data.BuildingData buildingByType = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, this._marchData.CityId);
        // Both gates need an attack by a foreign march and a watchtower in the march's city. At
        // level 17 or 18 only party bonuses are shown; at level 19 and up, hero skills and armor
        // are shown as well.
        bool flag = this._marchData.Type == MarchType.Attack && this._marchData is Data.ForeignMarchData && buildingByType != null && buildingByType.Level > 16;
        bool flag2 = this._marchData.Type == MarchType.Attack && this._marchData is Data.ForeignMarchData && buildingByType != null && buildingByType.Level > 18;
        Dictionary<ReportBonusType, ReportBonus> dictionary = new Dictionary<ReportBonusType, ReportBonus>();
        List<Data.BonusData> list = party.Bonuses.List;
        if (flag && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                Data.BonusData bonusData = list[i];
                ReportBonusHelper.AppendBonus(dictionary, ReportBonusHelper.GetBonusMailBonus(bonusData.Id), ReportBonusFilterType.BattleAttacker, bonusData.Value, ReportBonus.Side.Self);
            }
        }
        Data.HeroData hero = party.Hero;
        if (flag2 && hero != null)
        {
            // Each pair maps a skill id to its level; a skill or level missing from the game
            // dictionary is skipped.
            foreach (KeyValuePair<int, int> keyValuePair in hero.Skills)
            {
                HeroSkill heroSkill;
                if (CoreBase.Game.Dictionary.HeroSkills.TryGetValue(keyValuePair.Key, out heroSkill))
                {
                    HeroLevel heroLevel;
                    if (heroSkill.Levels.TryGetValue(keyValuePair.Value, out heroLevel))
                    {
                        ReportBonusHelper.AppendBonus(dictionary, ReportBonusHelper.GetHeroSkillMailAttackBonus(heroSkill.Id), ReportBonusFilterType.BattleAttacker, (float)heroLevel.Value, ReportBonus.Side.Self);
                    }
                }
            }
            // Sums armor material boosts per character type, counting only boosts whose ClassType
            // matches the worn piece's ClassType; two matching boosts of 5 for one type give 10.
            Dictionary<CharacterType, float> dictionary2 = new Dictionary<CharacterType, float>();
            for (int j = 0; j < hero.Armors.List.Count; j++)
            {
                Data.ArmorData armorData = hero.Armors.List[j];
                Armor armor;
                if (CoreBase.Game.Dictionary.Armors.TryGetValue(armorData.Id, out armor))
                {
                    foreach (KeyValuePair<CharacterType, List<MaterialBoost>> keyValuePair2 in armor.MaterialBoosts)
                    {
                        float num = 0f;
                        for (int k = 0; k < keyValuePair2.Value.Count; k++)
                        {
                            MaterialBoost materialBoost = keyValuePair2.Value[k];
                            if (materialBoost.ClassType != armorData.ClassType)
                            {
                                continue;
                            }
                            num += materialBoost.Value;
                        }
                        if (dictionary2.ContainsKey(keyValuePair2.Key))
                        {
                            dictionary2[keyValuePair2.Key] = dictionary2[keyValuePair2.Key] + num;
                        }
                        else
                        {
                            dictionary2[keyValuePair2.Key] = num;
                        }
                    }
                }
            }
            foreach (KeyValuePair<CharacterType, float> keyValuePair3 in dictionary2)
            {
                // Approximately absorbs float rounding, so sums that come out only nearly zero are
                // still dropped.
                if (!Mathf.Approximately(keyValuePair3.Value, 0f))
                {
                    ReportBonusHelper.AppendBonus(dictionary, ReportBonusHelper.GetHeroArmorAttackBonus(keyValuePair3.Key), ReportBonusFilterType.BattleAttacker, keyValuePair3.Value, ReportBonus.Side.Self);
                }
            }
        }
        // The wall bonus ignores the watchtower level and uses the All filter instead of
        // BattleAttacker.
        if (this._marchData.Type == MarchType.Attack && this._marchData is Data.ForeignMarchData && party.WallDefence > 0)
        {
            ReportBonusHelper.AppendBonus(dictionary, ReportBonusHelper.GetBuildingAttackBonus(DictionaryInfo.BuildingType.Wall), ReportBonusFilterType.All, (float)party.WallDefence, ReportBonus.Side.Self);
        }
        List<ReportBonus> list2 = new List<ReportBonus>(dictionary.Values);
        list2.Sort((ReportBonus it1, ReportBonus it2) => (int)(it1.Type - it2.Type));
        return list2;
    }

    /// <summary>
    /// Overridable hooks: subclasses can change the spacing heights, 4 and 7 here, and the list
    /// layout, which is resolved from IoCSetup and added inside the given control.
    /// </summary>
    protected virtual void AddBlockSpacing()
    {
        this.AddChild(new VBorderSpacingControl(4), -1);
    }

    protected virtual void AddSeparatorSpacing()
    {
        this.AddChild(new VBorderSpacingControl(7), -1);
    }

    protected virtual DynamicControl AddVerticalLayout(DynamicControl layout)
    {
        return layout.AddChild(IoCSetup.Resolve<VerticalLayout>(new object[0]), -1);
    }

    private const int StepCoefficient = 5;

    /// <summary>
    /// True while a fold animation runs in either direction; FrameUpdate does nothing otherwise.
    /// </summary>
    private bool _collapsing;

    /// <summary>
    /// Open height in whole units, truncated from the measured bounds; FrameUpdate uses it as the
    /// end point and as the base for its step.
    /// </summary>
    private int _targetSize;

    private ArmyInformationBackground _background;

    private readonly Data.MarchBaseData _marchData;
}
