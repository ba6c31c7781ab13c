/*
 * Shows a unit's characteristics in a barrack panel. It holds bindable text, icon and flag values,
 * sets the localized captions once, and recomputes the numeric values each time units are updated.
 * Both overridden hooks read the unit id from the block's Data and stop when it is UnitId.None;
 * otherwise they look the unit up in the game dictionary. UnitsUpdated formats maintenance, speed
 * and carrying capacity itself. It sums attack, defence and HP bonuses from research, hero, armor,
 * boost, city skin and dignity sources and hands each sum, as a fraction, to an abstract Fill
 * method that a subclass implements. The private static helpers choose the bonus key that matches
 * the unit type for each of those sums.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using Braredex.Vikings.Server.API.Dictionary;


/// <summary>
/// Subclasses supply only the three Fill methods, and this class sets the rest. Each displayed
/// value exists twice: a readonly EZData.Property that bindings reach through the ...Property
/// getter, and a plain property that reads and writes through that object's GetValue and SetValue.
/// Code that sets AttackValue and a view bound to AttackValueProperty therefore work on the same
/// stored value.
/// </summary>
public abstract class BarrackCharacteristicsBlock: BaseBlock
{
    /// <summary>
    /// The default prefab path is passed to BaseBlock. A subclass can pass its own path to use
    /// another layout, and it still gets the same set of bindable fields.
    /// </summary>
    public BarrackCharacteristicsBlock(string prefab = "BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsBlock"): base(prefab) { }


    /// <summary>
    /// Assigned only in CreateControls, to the localized Characteristics caption. If the unit id is
    /// UnitId.None, it is never assigned.
    /// </summary>
    private readonly EZData.Property<string> _privateCharacteristicsTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property CharacteristicsText
    /// </summary>
    public EZData.Property<string> CharacteristicsTextProperty
    {
        get { return _privateCharacteristicsTextProperty; }
    }
    /// <summary>
    /// Gets or sets property CharacteristicsText
    /// </summary>
    public string CharacteristicsText
    {
        get { return CharacteristicsTextProperty.GetValue (); }
        set { CharacteristicsTextProperty.SetValue (value); }
    }
    /// <summary>
    /// No method in this class assigns this property or any other Texture2D property here. They are
    /// exposed for bindings and derived classes to set.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateAttackIconProperty = new EZData.Property<Texture2D>();
    /// <summary>
    /// Manages property AttackIcon
    /// </summary>
    public EZData.Property<Texture2D> AttackIconProperty
    {
        get { return _privateAttackIconProperty; }
    }
    /// <summary>
    /// Gets or sets property AttackIcon
    /// </summary>
    public Texture2D AttackIcon
    {
        get { return AttackIconProperty.GetValue (); }
        set { AttackIconProperty.SetValue (value); }
    }
    /// <summary>
    /// Holds the caption for the attack row, set in CreateControls. The number for that row goes in
    /// AttackValue, which this class leaves to FillAttackValue.
    /// </summary>
    private readonly EZData.Property<string> _privateAttackTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property AttackText
    /// </summary>
    public EZData.Property<string> AttackTextProperty
    {
        get { return _privateAttackTextProperty; }
    }
    /// <summary>
    /// Gets or sets property AttackText
    /// </summary>
    public string AttackText
    {
        get { return AttackTextProperty.GetValue (); }
        set { AttackTextProperty.SetValue (value); }
    }
    private readonly EZData.Property<string> _privateAttackValueProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property AttackValue
    /// </summary>
    public EZData.Property<string> AttackValueProperty
    {
        get { return _privateAttackValueProperty; }
    }
    /// <summary>
    /// Gets or sets property AttackValue
    /// </summary>
    public string AttackValue
    {
        get { return AttackValueProperty.GetValue (); }
        set { AttackValueProperty.SetValue (value); }
    }
    private readonly EZData.Property<Texture2D> _privateHPIconProperty = new EZData.Property<Texture2D>();
    /// <summary>
    /// Manages property HPIcon
    /// </summary>
    public EZData.Property<Texture2D> HPIconProperty
    {
        get { return _privateHPIconProperty; }
    }
    /// <summary>
    /// Gets or sets property HPIcon
    /// </summary>
    public Texture2D HPIcon
    {
        get { return HPIconProperty.GetValue (); }
        set { HPIconProperty.SetValue (value); }
    }
    /// <summary>
    /// Gets the localized Health caption in CreateControls. It is the only HP string this class
    /// writes.
    /// </summary>
    private readonly EZData.Property<string> _privateHPTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property HPText
    /// </summary>
    public EZData.Property<string> HPTextProperty
    {
        get { return _privateHPTextProperty; }
    }
    /// <summary>
    /// Gets or sets property HPText
    /// </summary>
    public string HPText
    {
        get { return HPTextProperty.GetValue (); }
        set { HPTextProperty.SetValue (value); }
    }
    /// <summary>
    /// Left to FillHPValue, which receives the summed HP bonus fraction from UnitsUpdated.
    /// </summary>
    private readonly EZData.Property<string> _privateHPValueProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property HPValue
    /// </summary>
    public EZData.Property<string> HPValueProperty
    {
        get { return _privateHPValueProperty; }
    }
    /// <summary>
    /// Gets or sets property HPValue
    /// </summary>
    public string HPValue
    {
        get { return HPValueProperty.GetValue (); }
        set { HPValueProperty.SetValue (value); }
    }
    private readonly EZData.Property<Texture2D> _privateDefenceIconProperty = new EZData.Property<Texture2D>();
    /// <summary>
    /// Manages property DefenceIcon
    /// </summary>
    public EZData.Property<Texture2D> DefenceIconProperty
    {
        get { return _privateDefenceIconProperty; }
    }
    /// <summary>
    /// Gets or sets property DefenceIcon
    /// </summary>
    public Texture2D DefenceIcon
    {
        get { return DefenceIconProperty.GetValue (); }
        set { DefenceIconProperty.SetValue (value); }
    }
    private readonly EZData.Property<string> _privateDefenceTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property DefenceText
    /// </summary>
    public EZData.Property<string> DefenceTextProperty
    {
        get { return _privateDefenceTextProperty; }
    }
    /// <summary>
    /// Gets or sets property DefenceText
    /// </summary>
    public string DefenceText
    {
        get { return DefenceTextProperty.GetValue (); }
        set { DefenceTextProperty.SetValue (value); }
    }
    /// <summary>
    /// Left to FillDefenceValue, which receives the summed defence bonus fraction from
    /// UnitsUpdated.
    /// </summary>
    private readonly EZData.Property<string> _privateDefenceValueProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property DefenceValue
    /// </summary>
    public EZData.Property<string> DefenceValueProperty
    {
        get { return _privateDefenceValueProperty; }
    }
    /// <summary>
    /// Gets or sets property DefenceValue
    /// </summary>
    public string DefenceValue
    {
        get { return DefenceValueProperty.GetValue (); }
        set { DefenceValueProperty.SetValue (value); }
    }
    private readonly EZData.Property<Texture2D> _privateMaintenanceCostIconProperty = new EZData.Property<Texture2D>();
    /// <summary>
    /// Manages property MaintenanceCostIcon
    /// </summary>
    public EZData.Property<Texture2D> MaintenanceCostIconProperty
    {
        get { return _privateMaintenanceCostIconProperty; }
    }
    /// <summary>
    /// Gets or sets property MaintenanceCostIcon
    /// </summary>
    public Texture2D MaintenanceCostIcon
    {
        get { return MaintenanceCostIconProperty.GetValue (); }
        set { MaintenanceCostIconProperty.SetValue (value); }
    }
    private readonly EZData.Property<Texture2D> _privateMaintenanceCostPriceIconProperty = new EZData.Property<Texture2D>();
    /// <summary>
    /// Manages property MaintenanceCostPriceIcon
    /// </summary>
    public EZData.Property<Texture2D> MaintenanceCostPriceIconProperty
    {
        get { return _privateMaintenanceCostPriceIconProperty; }
    }
    /// <summary>
    /// Gets or sets property MaintenanceCostPriceIcon
    /// </summary>
    public Texture2D MaintenanceCostPriceIcon
    {
        get { return MaintenanceCostPriceIconProperty.GetValue (); }
        set { MaintenanceCostPriceIconProperty.SetValue (value); }
    }
    private readonly EZData.Property<string> _privateMaintenanceCostTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property MaintenanceCostText
    /// </summary>
    public EZData.Property<string> MaintenanceCostTextProperty
    {
        get { return _privateMaintenanceCostTextProperty; }
    }
    /// <summary>
    /// Gets or sets property MaintenanceCostText
    /// </summary>
    public string MaintenanceCostText
    {
        get { return MaintenanceCostTextProperty.GetValue (); }
        set { MaintenanceCostTextProperty.SetValue (value); }
    }
    /// <summary>
    /// Rebuilt on every UnitsUpdated as the formatted food cost followed by a space and the
    /// localized FoodPerHour suffix.
    /// </summary>
    private readonly EZData.Property<string> _privateMaintenanceCostValueProperty = new EZData.Property<string>();
    /// <summary>
    /// Manages property MaintenanceCostValue
    /// </summary>
    public EZData.Property<string> MaintenanceCostValueProperty
    {
        get { return _privateMaintenanceCostValueProperty; }
    }
    /// <summary>
    /// Gets or sets property MaintenanceCostValue
    /// </summary>
    public string MaintenanceCostValue
    {
        get { return MaintenanceCostValueProperty.GetValue (); }
        set { MaintenanceCostValueProperty.SetValue (value); }
    }


    private readonly EZData.Property<Texture2D> _privateSpeedIconProperty = new EZData.Property<Texture2D> ();
    /// <summary>
    /// Manages property SpeedIcon
    /// </summary>
    public EZData.Property<Texture2D> SpeedIconProperty
    {
        get{ return _privateSpeedIconProperty; }
    }
    /// <summary>
    /// Gets or sets property SpeedIcon
    /// </summary>
    public Texture2D SpeedIcon
    {
        get{ return SpeedIconProperty.GetValue(); }
        set{ SpeedIconProperty.SetValue( value ); }
    }

    private readonly EZData.Property<string> _privateSpeedTextProperty = new EZData.Property<string> ();
    /// <summary>
    /// Manages property SpeedText
    /// </summary>
    public EZData.Property<string> SpeedTextProperty
    {
        get{ return _privateSpeedTextProperty; }
    }
    /// <summary>
    /// Gets or sets property SpeedText
    /// </summary>
    public string SpeedText
    {
        get{ return SpeedTextProperty.GetValue(); }
        set{ SpeedTextProperty.SetValue( value ); }
    }

    /// <summary>
    /// Rebuilt on every UnitsUpdated from unit.SpeedClient, scaled up by the summed speed bonus.
    /// </summary>
    private readonly EZData.Property<string> _privateSpeedValueProperty = new EZData.Property<string> ();
    /// <summary>
    /// Manages property SpeedValue
    /// </summary>
    public EZData.Property<string> SpeedValueProperty
    {
        get{ return _privateSpeedValueProperty; }
    }
    /// <summary>
    /// Gets or sets property SpeedValue
    /// </summary>
    public string SpeedValue
    {
        get{ return SpeedValueProperty.GetValue(); }
        set{ SpeedValueProperty.SetValue( value ); }
    }


    /// <summary>
    /// A texture bound under the name MyProperty. Like the other icons, it is not assigned in this
    /// class.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateMyPropertyProperty = new EZData.Property<Texture2D> ();
    /// <summary>
    /// Manages property MyProperty
    /// </summary>
    public EZData.Property<Texture2D> MyPropertyProperty
    {
        get{ return _privateMyPropertyProperty; }
    }
    /// <summary>
    /// Gets or sets property MyProperty
    /// </summary>
    public Texture2D MyProperty
    {
        get{ return MyPropertyProperty.GetValue(); }
        set{ MyPropertyProperty.SetValue( value ); }
    }

    private readonly EZData.Property<string> _privateCarryingCapacityTextProperty = new EZData.Property<string> ();
    /// <summary>
    /// Manages property CarryingCapacityText
    /// </summary>
    public EZData.Property<string> CarryingCapacityTextProperty
    {
        get{ return _privateCarryingCapacityTextProperty; }
    }
    /// <summary>
    /// Gets or sets property CarryingCapacityText
    /// </summary>
    public string CarryingCapacityText
    {
        get{ return CarryingCapacityTextProperty.GetValue(); }
        set{ CarryingCapacityTextProperty.SetValue( value ); }
    }

    /// <summary>
    /// Rebuilt on every UnitsUpdated from unit.Capacity, scaled up by the capacity bonus.
    /// </summary>
    private readonly EZData.Property<string> _privateCarryingCapacityValueProperty = new EZData.Property<string> ();
    /// <summary>
    /// Manages property CarryingCapacityValue
    /// </summary>
    public EZData.Property<string> CarryingCapacityValueProperty
    {
        get{ return _privateCarryingCapacityValueProperty; }
    }
    /// <summary>
    /// Gets or sets property CarryingCapacityValue
    /// </summary>
    public string CarryingCapacityValue
    {
        get{ return CarryingCapacityValueProperty.GetValue(); }
        set{ CarryingCapacityValueProperty.SetValue( value ); }
    }

    /// <summary>
    /// IsAttack1 to IsAttack4, and the matching defence and HP flags below, are bindable booleans.
    /// Nothing in this class writes them.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsAttack1Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsAttack1
    /// </summary>
    public EZData.Property<bool> IsAttack1Property
    {
        get{ return _privateIsAttack1Property; }
    }
    /// <summary>
    /// Gets or sets property IsAttack1
    /// </summary>
    public bool IsAttack1
    {
        get{ return IsAttack1Property.GetValue(); }
        set{ IsAttack1Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsAttack2Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsAttack2
    /// </summary>
    public EZData.Property<bool> IsAttack2Property
    {
        get{ return _privateIsAttack2Property; }
    }
    /// <summary>
    /// Gets or sets property IsAttack2
    /// </summary>
    public bool IsAttack2
    {
        get{ return IsAttack2Property.GetValue(); }
        set{ IsAttack2Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsAttack3Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsAttack3
    /// </summary>
    public EZData.Property<bool> IsAttack3Property
    {
        get{ return _privateIsAttack3Property; }
    }
    /// <summary>
    /// Gets or sets property IsAttack3
    /// </summary>
    public bool IsAttack3
    {
        get{ return IsAttack3Property.GetValue(); }
        set{ IsAttack3Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsAttack4Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsAttack4
    /// </summary>
    public EZData.Property<bool> IsAttack4Property
    {
        get{ return _privateIsAttack4Property; }
    }
    /// <summary>
    /// Gets or sets property IsAttack4
    /// </summary>
    public bool IsAttack4
    {
        get{ return IsAttack4Property.GetValue(); }
        set{ IsAttack4Property.SetValue( value ); }
    }

    /// <summary>
    /// Nothing in this class writes this flag or IsDefence2 to IsDefence4. They are exposed for the
    /// prefab's bindings.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsDefence1Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsDefence1
    /// </summary>
    public EZData.Property<bool> IsDefence1Property
    {
        get{ return _privateIsDefence1Property; }
    }
    /// <summary>
    /// Gets or sets property IsDefence1
    /// </summary>
    public bool IsDefence1
    {
        get{ return IsDefence1Property.GetValue(); }
        set{ IsDefence1Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsDefence2Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsDefence2
    /// </summary>
    public EZData.Property<bool> IsDefence2Property
    {
        get{ return _privateIsDefence2Property; }
    }
    /// <summary>
    /// Gets or sets property IsDefence2
    /// </summary>
    public bool IsDefence2
    {
        get{ return IsDefence2Property.GetValue(); }
        set{ IsDefence2Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsDefence3Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsDefence3
    /// </summary>
    public EZData.Property<bool> IsDefence3Property
    {
        get{ return _privateIsDefence3Property; }
    }
    /// <summary>
    /// Gets or sets property IsDefence3
    /// </summary>
    public bool IsDefence3
    {
        get{ return IsDefence3Property.GetValue(); }
        set{ IsDefence3Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsDefence4Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsDefence4
    /// </summary>
    public EZData.Property<bool> IsDefence4Property
    {
        get{ return _privateIsDefence4Property; }
    }
    /// <summary>
    /// Gets or sets property IsDefence4
    /// </summary>
    public bool IsDefence4
    {
        get{ return IsDefence4Property.GetValue(); }
        set{ IsDefence4Property.SetValue( value ); }
    }

    /// <summary>
    /// Nothing in this class writes this flag or IsHP2 to IsHP4. They are exposed for the prefab's
    /// bindings.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsHP1Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsHP1
    /// </summary>
    public EZData.Property<bool> IsHP1Property
    {
        get{ return _privateIsHP1Property; }
    }
    /// <summary>
    /// Gets or sets property IsHP1
    /// </summary>
    public bool IsHP1
    {
        get{ return IsHP1Property.GetValue(); }
        set{ IsHP1Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsHP2Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsHP2
    /// </summary>
    public EZData.Property<bool> IsHP2Property
    {
        get{ return _privateIsHP2Property; }
    }
    /// <summary>
    /// Gets or sets property IsHP2
    /// </summary>
    public bool IsHP2
    {
        get{ return IsHP2Property.GetValue(); }
        set{ IsHP2Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsHP3Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsHP3
    /// </summary>
    public EZData.Property<bool> IsHP3Property
    {
        get{ return _privateIsHP3Property; }
    }
    /// <summary>
    /// Gets or sets property IsHP3
    /// </summary>
    public bool IsHP3
    {
        get{ return IsHP3Property.GetValue(); }
        set{ IsHP3Property.SetValue( value ); }
    }
    private readonly EZData.Property<bool> _privateIsHP4Property = new EZData.Property<bool> ();
    /// <summary>
    /// Manages property IsHP4
    /// </summary>
    public EZData.Property<bool> IsHP4Property
    {
        get{ return _privateIsHP4Property; }
    }
    /// <summary>
    /// Gets or sets property IsHP4
    /// </summary>
    public bool IsHP4
    {
        get{ return IsHP4Property.GetValue(); }
        set{ IsHP4Property.SetValue( value ); }
    }


    /// <summary>
    /// UnitsUpdated calls these in the order attack, defence, HP. Each call gets the dictionary
    /// entry of the current unit and a bonus already divided by 100, so summed sources worth 15
    /// arrive as 0.15. An implementation is expected to write the matching Value property itself.
    /// </summary>
    protected abstract void FillAttackValue(DictionaryInfo.Unit unit, float bonus);
    protected abstract void FillDefenceValue(DictionaryInfo.Unit unit, float bonus);
    protected abstract void FillHPValue(DictionaryInfo.Unit unit, float bonus);


    /// <summary>
    /// Sets only the captions, which do not depend on bonuses. The base setup runs before unitId is
    /// read.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        var unitId = Data.Get<UnitId>("unitId");

        // With UnitId.None the method returns before the dictionary lookup, and every caption
        // keeps its previous value.
        if (unitId == UnitId.None)
        {
            return;
        }

        var unit = CoreBase.Game.Dictionary.Units[unitId];

        // The captions come from the Units_Dialog language table. They are set here and not in
        // UnitsUpdated, so they change only when the controls are created again.
        CharacteristicsText = Language.Units_Dialog.Characteristics;
        AttackText = Language.Units_Dialog.Attack;
        HPText = Language.Units_Dialog.Health;
        DefenceText = Language.Units_Dialog.Defence;
        MaintenanceCostText = Language.Units_Dialog.Maintenance;
        SpeedText = Language.Units_Dialog.Speed;
        CarryingCapacityText = Language.Units_Dialog.Capacity;

        if (!CoreBase.Game.Dictionary.AttackPriorities.ContainsKey(unit.Type))
        {            
            return;
        }

        if (unit.Type == UnitType.PersonalUnit)
        {            
            return;
        }
    }


    /// <summary>
    /// Recomputes every numeric value for the current unit. Each stat follows the same pattern: add
    /// bonus points from several DataHelper sources, divide by 100 to get a fraction, then either
    /// format base × (1 + bonus) here or pass the fraction to a Fill method.
    /// </summary>
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        
        var unitId = Data.Get<UnitId>("unitId");

        // Same guard as in CreateControls. With no unit id, none of the values below is touched.
        if (unitId == UnitId.None)
        {
            return;
        }
        
        var unit = CoreBase.Game.Dictionary.Units[unitId];

        // isMyUnit is 1 or 0 so it can multiply a sum. For a unit that is not the player's, the
        // food, speed and capacity bonuses become 0 and the base values are shown unchanged. The
        // attack, defence and HP sums further down are not multiplied by it.
        int isMyUnit = Data.Get<bool>("isMyUnit") ? 1 : 0;

        // Example: a food bonus of 20 for the player's own unit gives 20 * 1 / 100 = 0.2; for any
        // other unit it gives 0.
        float usageReduceFoodBonus = DataHelper.GetUsageReduceFoodBonus() * isMyUnit / 100f;

        // Maintenance is the only value formatted with mul false, so the bonus divides the cost.
        // An upkeep of 0.01 times 3600 is 36, and with a 0.2 bonus 36 / 1.2 = 30 is shown before
        // the suffix.
        MaintenanceCostValue = GetAdditionalCharacteristicValueFloat(3600f * unit.Upkeep, usageReduceFoodBonus, false) + " " + Language.Units_Dialog.FoodPerHour;

        // Adds speed points from boosts, dignity, research, armor and a hero skill, and subtracts
        // DignityReduceTransportationSpeed. The engineer research pair counts only when the unit
        // type is PersonalUnit. Example: 10 + 5 + 5 = 20 points gives 0.2, so a SpeedClient of 10
        // shows as 12.
        float speedBonus = 
            isMyUnit * ( 
                DataHelper.GetBoostBonus(BoostType.Speed1) +
                DataHelper.GetBoostBonus(BoostType.SpeedBonusAbsolute) +
                DataHelper.GetDignityBonus(BoostType.DignityTroopsSpeed) -
                DataHelper.GetDignityBonus(BoostType.DignityReduceTransportationSpeed) +
                DataHelper.GetUserResearchValue(ResearchType.Speed1) +
                DataHelper.GetUserResearchValue(ResearchType.Speed2) +
                ((unit.Type == UnitType.PersonalUnit) ? DataHelper.GetUserResearchValuesSum(ResearchType.ResearchEngineerUnitsSpeedBonus, ResearchType.EngineerUnitsSpeed) : 0) +
                DataHelper.GetArmorBonus(CharacterType.SpeedArmorBonus) +
                DataHelper.GetHeroBonusValue(HeroSkillsType.PegasusSpeedUpskill)
            ) / 100f;

        // Uses the default mul true, so the bonus raises speed. A negative sum, which dignity
        // penalties can produce, lowers it.
        SpeedValue = GetAdditionalCharacteristicValueFloat(unit.SpeedClient, speedBonus);

        // Example: research 10, hero skill 15 and armor 0 give (10 + 15) / 100 = 0.25 for the
        // player's unit, so a Capacity of 100 shows as 125.
        float capacityBonus =
            isMyUnit * (
                DataHelper.GetUserResearchValue(ResearchType.Capacity) +
                DataHelper.GetHeroBonusValue(HeroSkillsType.BagCapacityUpskill) +
                DataHelper.GetArmorBonus(CharacterType.BagCapacityArmorBonus)
            ) / 100f;
        
        CarryingCapacityValue = GetAdditionalCharacteristicValueFloat(unit.Capacity, capacityBonus);

        // atk
        
        var atkBonus = 
            (
                AttackResearchBonus(unit.Type) +
                AttackHeroBonus(unit.Type) +
                AttackArmorBonus(unit.Type) +
                DataHelper.GetHeroBonusValue(HeroSkillsType.AllTroopsAtk) +
                DataHelper.GetUserResearchValue(ResearchType.Attack) +
                DataHelper.GetBoostBonus(BoostType.DamageIncrease) +
                DataHelper.GetCitySkinBoost(BoostType.CitySkinAttackBonus) +
                DataHelper.GetBoostBonus(BoostType.AttackBonusAbsolute) +                
                DataHelper.GetDignityBonus(BoostType.DignityDamageIncrease) -
                DataHelper.GetDignityBonus(BoostType.DignityReduceDamage)
            ) / 100f;

        // The attack sum adds the type-specific research, hero and armor bonuses to all-troop hero
        // and research bonuses, boosts, the city skin boost and the damage dignity, then subtracts
        // DignityReduceDamage. Example: type research 10, all-troop research 5 and boost 10 give
        // 0.25.
        FillAttackValue(unit, atkBonus);

        // def

        var defBonus = 
            (
                DefenceResearchBonus(unit.Type) +
                DefenceArmorBonus(unit.Type) +
                DefenceSkillBonus(unit.Type) +
                DataHelper.GetUserResearchValue(ResearchType.DefenceBonus) +
                DataHelper.GetUserResearchValue(ResearchType.Defence) +
                DataHelper.GetHeroBonusValue(HeroSkillsType.AllTroopsDef) +
                DataHelper.GetArmorBonus(CharacterType.DamageReductionArmorBonus) +
                DataHelper.GetBoostBonus(BoostType.DamageReduction) +
                DataHelper.GetCitySkinBoost(BoostType.CitySkinDefenceBonus) +
                DataHelper.GetBoostBonus(BoostType.DefenseBonusAbsolute) +
                DataHelper.GetDignityBonus(BoostType.DignityDamageReduction) -
                DataHelper.GetDignityBonus(BoostType.DignityReduceDefence)
            ) / 100f;

        // The defence sum adds the type-specific research, armor and hero bonuses, two defence
        // research values, the DamageReductionArmorBonus armor value, the DamageReduction and
        // DefenseBonusAbsolute boosts and the city skin boost, then subtracts
        // DignityReduceDefence. Like attack, it is not scaled by isMyUnit.
        FillDefenceValue(unit, defBonus);

        // hp

        var hpBonus = 
            (
                HealthArmorBonus(unit.Type) +
                HealthSkillBonus(unit.Type) +
                DataHelper.GetUserResearchValue(ResearchType.HitPoints) +
                DataHelper.GetBoostBonus(BoostType.TileArmor) +
                DataHelper.GetArmorBonus(CharacterType.MaxHpArmorBonus) +
                DataHelper.GetHeroBonusValue(HeroSkillsType.TroopsHp)
            ) / 100f;

        // The HP sum has no dignity term. It adds the type-specific armor and hero HP bonuses to
        // HitPoints research, the TileArmor boost, the MaxHp armor bonus and the TroopsHp hero
        // skill.
        FillHPValue(unit, hpBonus);
    }

    
    /// <summary>
    /// Returns the hero HP skill that matches the unit type. Ranged reads the RangedCavalry key,
    /// and any type outside the six listed adds 0 to the HP sum.
    /// </summary>
    private static float HealthSkillBonus(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.Cavalry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CavalryHpBuff);
            case UnitType.Ranged:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.RangedCavalryHpBuff);
            case UnitType.Infantry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.InfantryHpBuff);
            case UnitType.Melee:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.MeleeHpBuff);
            case UnitType.Siege:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.SiegeHpBuff);
            case UnitType.PersonalUnit:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.PersonalTroopsHp);
            default:
                return 0;
        }
    }


    /// <summary>
    /// Returns the hero defence skill that matches the unit type, with the same mapping as
    /// HealthSkillBonus. Unlisted types add 0.
    /// </summary>
    private static float DefenceSkillBonus(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.Cavalry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CavalryDefBuff);
            case UnitType.Ranged:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.RangedCavalryDefBuff);
            case UnitType.Infantry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.InfantryDefBuff);
            case UnitType.Melee:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.MeleeDefBuff);
            case UnitType.Siege:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.SiegeDefBuff);
            case UnitType.PersonalUnit:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.PersonalTroopsDef);
            default:
                return 0;
        }               
    }


    /// <summary>
    /// Returns the research value for attack of the unit type. PersonalUnit reads
    /// PersonalUnitsAttackIncrease. Unlisted types add 0 to atkBonus.
    /// </summary>
    private static float AttackResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetUserResearchValue(ResearchType.CavalryAttack);
            case UnitType.Ranged:
                return DataHelper.GetUserResearchValue(ResearchType.RangedCavalryAttack);
            case UnitType.Infantry:
                return DataHelper.GetUserResearchValue(ResearchType.InfantryAttack);
            case UnitType.Melee:
                return DataHelper.GetUserResearchValue(ResearchType.MeleeAttack);
            case UnitType.Siege:
                return DataHelper.GetUserResearchValue(ResearchType.SiegeAttack);
            case UnitType.PersonalUnit:
                return DataHelper.GetUserResearchValue(ResearchType.PersonalUnitsAttackIncrease);
            default:
                return 0;
        }     
    }
    
    
    /// <summary>
    /// Returns the hero attack skill for the unit type. It is added together with
    /// AttackResearchBonus and AttackArmorBonus, so one unit type can collect all three.
    /// </summary>
    private static float AttackHeroBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CavalryAtkBuff);
            case UnitType.Ranged:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.RangedCavalryAtkBuff);
            case UnitType.Infantry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.InfantryAtkBuff);
            case UnitType.Melee:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.MeleeAtkBuff);
            case UnitType.Siege:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.SiegeAtkBuff);
            case UnitType.PersonalUnit:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.PersonalTroopsAtk);
            default:
                return 0;
        }
    }


    /// <summary>
    /// Returns the armor attack bonus for the unit type, read through DataHelper.GetArmorBonus.
    /// Unlisted types add 0.
    /// </summary>
    private static float AttackArmorBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetArmorBonus(CharacterType.CavalryAtkArmorBonus);
            case UnitType.Ranged:
                return DataHelper.GetArmorBonus(CharacterType.RangedCavalryAtkArmorBonus);
            case UnitType.Infantry:
                return DataHelper.GetArmorBonus(CharacterType.InfantryAtkArmorBonus);
            case UnitType.Melee:
                return DataHelper.GetArmorBonus(CharacterType.MeleeAtkArmorBonus);
            case UnitType.Siege:
                return DataHelper.GetArmorBonus(CharacterType.SiegeAtkArmorBonus);
            case UnitType.PersonalUnit:
                return DataHelper.GetArmorBonus(CharacterType.PersonalUnitAtkArmorBonus);
            default:
                return 0;
        }
    }


    /// <summary>
    /// Returns the armor defence bonus for the unit type. For PersonalUnit it reads
    /// CharacterType.PayweekUnitDefBonus, not a key named like the other rows.
    /// </summary>
    private static float DefenceArmorBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetArmorBonus(CharacterType.CavalryDefArmorBonus);
            case UnitType.Ranged:
                return DataHelper.GetArmorBonus(CharacterType.RangedCavalryDefArmorBonus);
            case UnitType.Infantry:
                return DataHelper.GetArmorBonus(CharacterType.InfantryDefArmorBonus);
            case UnitType.Melee:
                return DataHelper.GetArmorBonus(CharacterType.MeleeDefArmorBonus);
            case UnitType.Siege:
                return DataHelper.GetArmorBonus(CharacterType.SiegeDefArmorBonus);
            case UnitType.PersonalUnit:
                return DataHelper.GetArmorBonus(CharacterType.PayweekUnitDefBonus);
            default:
                return 0;
        }
    }


    /// <summary>
    /// Returns the armor HP bonus for the unit type. Unlisted types add 0 to hpBonus.
    /// </summary>
    private static float HealthArmorBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetArmorBonus(CharacterType.CavalryHpArmorBonus);
            case UnitType.Ranged:
                return DataHelper.GetArmorBonus(CharacterType.RangedCavalryHpArmorBonus);
            case UnitType.Infantry:
                return DataHelper.GetArmorBonus(CharacterType.InfantryHpArmorBonus);
            case UnitType.Melee:
                return DataHelper.GetArmorBonus(CharacterType.MeleeHpArmorBonus);
            case UnitType.Siege:
                return DataHelper.GetArmorBonus(CharacterType.SiegeHpArmorBonus);
            case UnitType.PersonalUnit:
                return DataHelper.GetArmorBonus(CharacterType.PersonalUnitHpArmorBonus);
            default:
                return 0;
        }
    }


    /// <summary>
    /// Returns the research defence value for the unit type. It is added alongside the general
    /// Defence and DefenceBonus research values, not in place of them.
    /// </summary>
    private static float DefenceResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetUserResearchValue(ResearchType.CavalryDefence);
            case UnitType.Ranged:
                return DataHelper.GetUserResearchValue(ResearchType.RangedCavalryDefence);
            case UnitType.Infantry:
                return DataHelper.GetUserResearchValue(ResearchType.InfantryDefence);
            case UnitType.Melee:
                return DataHelper.GetUserResearchValue(ResearchType.MeleeDefence);
            case UnitType.Siege:
                return DataHelper.GetUserResearchValue(ResearchType.SiegeDefence);
            case UnitType.PersonalUnit:
                return DataHelper.GetUserResearchValue(ResearchType.PersonalUnitsDefenceIncrease);
            default:
                return 0;
        }
    }

    
    /// <summary>
    /// With mul true the value is multiplied by (1 + bonus); with mul false it is divided by (1 +
    /// bonus). Because 1.0 is a double, the result is computed in double and passed, with "," and
    /// false, to Helper.FormatNumberWithSeparator. A bonus of 0 leaves the value unchanged. With
    /// mul false, a bonus of exactly -1 divides by zero, which in double arithmetic gives infinity
    /// instead of throwing.
    /// </summary>
    private static string GetAdditionalCharacteristicValueFloat(float value, float bonus, bool mul = true)
    {
        return mul ? Helper.FormatNumberWithSeparator(value * (1.0 + bonus), ",", false) : Helper.FormatNumberWithSeparator(value / (1.0 + bonus), ",", false);
    }
}
