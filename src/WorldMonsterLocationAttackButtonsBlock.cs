/*
 * Drives the single-hit and multi-hit attack buttons for a monster location. It fills bound labels
 * with hit counts, hero energy costs and march time, and sends the attack request when the hero
 * has enough spell power. CreateControls reads the location, hero and competition data, subscribes
 * to CompetitionsManager.Changed and sets up a HintControl; Clean must run to remove that
 * subscription and release the hint. FrameUpdate recolours the energy costs every frame as spell
 * power changes. Competition bonuses turn two icon hints on or off, and clicking one shows the
 * energy cost without the bonus next to the bonus value.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Object = System.Object;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldMonsterLocationAttackButtonsBlock : DialogControl
{
    private CompetitionMonsterData _competitionMonsterData;
 
    /// <summary>
    /// The hero of the current city, captured in CreateControls; every energy and hit-count
    /// calculation reads its spell power.
    /// </summary>
    private HeroData _heroData;
    /// <summary>
    /// Created in CreateControls on this block's instance; it holds the bonus icon targets under
    /// the fixed ids 1 and 2.
    /// </summary>
    private HintControl _hint;

    #region Fields

    private readonly Property<string> _privateTimeCaptionProperty = new Property<string>();
    private readonly Property<string> _privateTimeTextProperty = new Property<string>();
    private readonly Property<string> _privateHitSimpleCountProperty = new Property<string>();
    private readonly Property<string> _privateHitMultiCountProperty = new Property<string>();
    private readonly Property<string> _privateHitSimpleEnergyProperty = new Property<string>();
    private readonly Property<string> _privateHitMultiEnergyProperty = new Property<string>();
    private readonly Property<string> _privateSImpleAttackButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateMultiAttackButtonButtonTextProperty = new Property<string>();
    /// <summary>
    /// Set to true in CreateControls only for locations outside the player's kingdom.
    /// </summary>
    private readonly Property<bool> _privateLockButtonsProperty = new Property<bool>();
    private readonly Property<bool> _privateLockMultiButtonProperty = new Property<bool>();
    /// <summary>
    /// Show flags for the bonus icons, updated whenever competitions change.
    /// </summary>
    private readonly Property<bool> _privateSimpleEnergyBonusProperty = new Property<bool>();
    private readonly Property<bool> _privateMultiEnergyBonusProperty = new Property<bool>();

    #endregion

    public WorldMonsterLocationAttackButtonsBlock()
        : base("World/Monsters/WorldMonsterLocationAttackButtonsBlock")
    {
    }

    public Property<string> TimeCaptionProperty
    {
        get
        {
            return _privateTimeCaptionProperty;
        }
    }

    public string TimeCaption
    {
        get
        {
            return TimeCaptionProperty.GetValue();
        }
        set
        {
            TimeCaptionProperty.SetValue(value);
        }
    }

    public Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }

    public string TimeText
    {
        get
        {
            return TimeTextProperty.GetValue();
        }
        set
        {
            TimeTextProperty.SetValue(value);
        }
    }

    public Property<string> HitSimpleCountProperty
    {
        get
        {
            return _privateHitSimpleCountProperty;
        }
    }

    public string HitSimpleCount
    {
        get
        {
            return HitSimpleCountProperty.GetValue();
        }
        set
        {
            HitSimpleCountProperty.SetValue(value);
        }
    }

    public Property<string> HitMultiCountProperty
    {
        get
        {
            return _privateHitMultiCountProperty;
        }
    }

    public string HitMultiCount
    {
        get
        {
            return HitMultiCountProperty.GetValue();
        }
        set
        {
            HitMultiCountProperty.SetValue(value);
        }
    }

    public Property<string> HitSimpleEnergyProperty
    {
        get
        {
            return _privateHitSimpleEnergyProperty;
        }
    }

    public string HitSimpleEnergy
    {
        get
        {
            return HitSimpleEnergyProperty.GetValue();
        }
        set
        {
            HitSimpleEnergyProperty.SetValue(value);
        }
    }

    public Property<string> HitMultiEnergyProperty
    {
        get
        {
            return _privateHitMultiEnergyProperty;
        }
    }

    public string HitMultiEnergy
    {
        get
        {
            return HitMultiEnergyProperty.GetValue();
        }
        set
        {
            HitMultiEnergyProperty.SetValue(value);
        }
    }

    public Property<string> SImpleAttackButtonTextProperty
    {
        get
        {
            return _privateSImpleAttackButtonTextProperty;
        }
    }

    public string SImpleAttackButtonText
    {
        get
        {
            return SImpleAttackButtonTextProperty.GetValue();
        }
        set
        {
            SImpleAttackButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> MultiAttackButtonButtonTextProperty
    {
        get
        {
            return _privateMultiAttackButtonButtonTextProperty;
        }
    }

    public string MultiAttackButtonButtonText
    {
        get
        {
            return MultiAttackButtonButtonTextProperty.GetValue();
        }
        set
        {
            MultiAttackButtonButtonTextProperty.SetValue(value);
        }
    }

    public Property<bool> LockButtonsProperty
    {
        get
        {
            return _privateLockButtonsProperty;
        }
    }

    public bool LockButtons
    {
        get
        {
            return LockButtonsProperty.GetValue();
        }
        set
        {
            LockButtonsProperty.SetValue(value);
        }
    }

    public Property<bool> LockMultiButtonProperty
    {
        get
        {
            return _privateLockMultiButtonProperty;
        }
    }

    public bool LockMultiButton
    {
        get
        {
            return LockMultiButtonProperty.GetValue();
        }
        set
        {
            LockMultiButtonProperty.SetValue(value);
        }
    }

    public Property<bool> SimpleEnergyBonusProperty
    {
        get
        {
            return _privateSimpleEnergyBonusProperty;
        }
    }

    public bool SimpleEnergyBonus
    {
        get
        {
            return SimpleEnergyBonusProperty.GetValue();
        }
        set
        {
            SimpleEnergyBonusProperty.SetValue(value);
        }
    }

    public Property<bool> MultiEnergyBonusProperty
    {
        get
        {
            return _privateMultiEnergyBonusProperty;
        }
    }

    public bool MultiEnergyBonus
    {
        get
        {
            return MultiEnergyBonusProperty.GetValue();
        }
        set
        {
            MultiEnergyBonusProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Sends a one-hit attack from the current city to this location, passing the hero's phantom id
    /// when FantomAvailable is true and 0 otherwise, then closes every panel. Nothing is sent when
    /// IsEnoughPower fails.
    /// </summary>
    public void SimpleAttack()
    {
        if (!IsEnoughPower())
        {
            return;
        }

        CoreBase.Server.March.SendAttackMonster(CoreBase.Game.User.CurrentCityId, Data.WorldLocationPoint, false, _heroData.FantomAvailable() 
            ? _heroData.FantomId 
            : 0);
        PanelManager.CloseAll();
    }

    /// <summary>
    /// Same request with the multi-hit flag set; here the power check compares the full cost of
    /// HitsCount hits.
    /// </summary>
    public void MultiAttack()
    {
        if (!IsEnoughPower(true))
        {
            return;
        }

        CoreBase.Server.March.SendAttackMonster(CoreBase.Game.User.CurrentCityId, Data.WorldLocationPoint, true, _heroData.FantomAvailable()
            ? _heroData.FantomId
            : 0);
        PanelManager.CloseAll();
    }

    public bool FantomActivated { get; set; }

    public override void Clean()
    {
        base.Clean();

        // Mirrors the subscription made in CreateControls, so the manager no longer calls back
        // into this cleaned block.
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;

        // Assumes CreateControls has run, since that is where _hint is created.
        _hint.Clean();
        _hint = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var location = Data.WorldLocation;

        // The hint must exist before UpdateCompetitionBonus runs at the end of this method,
        // because that method registers icon targets on it.
        _hint = new HintControl(Instance, 50);

        _competitionMonsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(location.Data.MonsterId, location.Data.MonsterTimeId);

        _heroData = CoreBase.Game.User.CurrentCity.Hero;

        // The multi-hit count is computed once here, while FrameUpdate refreshes only the energy
        // labels.
        HitSimpleCount = string.Format(Language.InvadersReport_Dialog.Hits, 1);
        HitMultiCount = string.Format(Language.InvadersReport_Dialog.Hits, HitsCount);

        FillEnergyText();

        TimeCaption = Language.InvadersReport_Dialog.MarchTime;
        SImpleAttackButtonText = Language.InvadersReport_Dialog.CommonAttack;
        MultiAttackButtonButtonText = Language.InvadersReport_Dialog.IncreaseAttack;

        TimeText = GetMarchTime();

        if (!location.IsMyKingdom)
        {
            LockButtons = true;
            LockMultiButton = true;
        }

        // Subscribed after the hint exists; removed again in Clean.
        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;

        UpdateCompetitionBonus();
    }

    protected override void FrameUpdate()
    {
        FillEnergyText();
    }

    protected virtual void FillEnergyText()
    {
        // Each cost gets one colour tag when spell power covers it and another when it does not.
        // With 150 power and 100 per hit, the single cost 100 uses the first tag and the multi
        // cost 200 uses the second.
        HitSimpleEnergy = string.Format((_heroData.SpellPower >= SingleHitEnergy ? "[C6C2C2]" : "[B1392A]") + "{0}" + "[-]", Helper.FormatNumberWithSeparator(SingleHitEnergy));
        HitMultiEnergy = string.Format((_heroData.SpellPower >= MultyHitEnergy ? "[C6C2C2]" : "[B1392A]") + "{0}" + "[-]", Helper.FormatNumberWithSeparator(MultyHitEnergy));
    }

    private string GetMarchTime()
    {
        // Uses the world size constant from the common dictionary and this hero; the seconds are
        // formatted with a space separator.
        return Helper.SecondsToString(
            DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, CoreBase.Game.Dictionary.Commons[CommonConstants.WoldSize].Value, MarchType.Monster, _heroData,
                LocationType.Monster, false), " ");
    }
 
    /// <summary>
    /// Returns true when the hero's spell power covers one hit, or HitsCount hits for a multi-hit.
    /// Otherwise it plays a click sound, opens NotEnoughPowerPanel with this location and the
    /// multi-hit flag, and returns false. With 250 power and 100 per hit, HitsCount is 2 and the
    /// cost of 200 fits; with 150 power HitsCount is still 2 and 200 does not fit.
    /// </summary>
    private bool IsEnoughPower(bool multiHit = false)
    {
        if (!multiHit || (multiHit && HitsCount >= 1))
        {
            if (SingleHitEnergy * (multiHit ? HitsCount : 1) <= _heroData.SpellPower)
            {
                return true;
            }
        }
        
        SoundManager.Instance.PlaySoundByName("click_base");  
        
        var panelData = new PanelData();
        panelData.Set("locationData", Data.WorldLocation);
        panelData.Set("multiHit", multiHit);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<NotEnoughPowerPanel>(), panelData);
        return false;
    }

    private bool IsEnoughMaxPower(bool multiHit = false)
    {
        if (SingleHitEnergy * (multiHit ? 2 : 1) <= _heroData.SpellPowerMax)
        {
            return true;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<NotStudiedResearchPanel>(), new PanelData() { CityId = Data.CityId });

        return false;
    }

    /// <summary>
    /// Each hint handler passes the cost without the competition bonus, single or multi, to
    /// ShowEnergyHint.
    /// </summary>
    public void SimpleEnergyBonusClick()
    { 
        ShowEnergyHint(SingleHitEnergyWithoutCompetitionBonus, true);
    }

    public void MultiEnergyBonusClick()
    {
        ShowEnergyHint(MultyHitEnergyWithoutCompetitionBonus, false);
    }

    /// <summary>
    /// Number of hits in a multi-hit: as many as spell power pays for at the single-hit cost, but
    /// never fewer than 2. A cost of 0 per hit gives 2; 100 per hit with 550 power gives 5 by
    /// integer division.
    /// </summary>
    private int HitsCount
    {
        get
        {
            return Math.Max(SingleHitEnergy == 0 ? 0 : _heroData.SpellPower / SingleHitEnergy, 2);
        }
    }

    /// <summary>
    /// Recomputed through DataHelper on every read.
    /// </summary>
    private int SingleHitEnergy
    {
        get
        {
            return DataHelper.GetHeroPowerPerHit(Data.WorldLocation);
        }
    }

    private int SingleHitEnergyWithoutCompetitionBonus
    {
        get
        {
            return DataHelper.GetHeroPowerPerHitWithoutCompetiotionBonus(Data.WorldLocation);
        }
    }

    /// <summary>
    /// Cost of the whole multi-hit, HitsCount times the single cost; 5 hits at 100 each gives 500.
    /// </summary>
    private int MultyHitEnergy
    {
        get
        {
            return HitsCount * SingleHitEnergy;
        }
    }

    private int MultyHitEnergyWithoutCompetitionBonus
    {
        get
        {
            return HitsCount * SingleHitEnergyWithoutCompetitionBonus;
        }
    }

    /// <summary>
    /// Runs on every CompetitionsManager.Changed, so the icons appear or vanish as bonuses start or
    /// end.
    /// </summary>
    private void CompetitionsChangedHandler()
    {
        UpdateCompetitionBonus();
    }

    private void UpdateCompetitionBonus()
    {
        // A flag is on when its bonus value is above zero.
        var multiValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.MultiHitBonus);
        MultiEnergyBonus = multiValue > 0;

        var singleValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.MultiHitBonus);
        SimpleEnergyBonus = singleValue > 0;

        var simpleBonus = SimpleBonusPath;
        var milti = MiltiBonusPath;
        var simpleIcon = SimpleBonusIcon;
        var multiIcon = MultiBonusIcon;

        // The fixed ids 1 and 2 tie each icon's registration to its UnregisterTarget call, so
        // turning a bonus on and off addresses the same target.
        if (SimpleEnergyBonus)
        {
            _hint.RegisterTarget(simpleIcon, simpleBonus, this, SimpleEnergyBonusClick, id: 1);
        }
        else
        {
            _hint.UnregisterTarget(1);
        }

        if (MultiEnergyBonus)
        {
            _hint.RegisterTarget(multiIcon, milti, this, MultiEnergyBonusClick, id: 2);
        }
        else
        {
            _hint.UnregisterTarget(2);
        }
    }

    private void ShowEnergyHint(int valueWithoutCompetitionBonus, bool single)
    {
        var biasAdvantage = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.MultiHitBonus);

        var panelData = new PanelData();
        // The text reads the cost without the bonus, a dash, then the bonus value, each in its own
        // colour tag; the extra formatter arguments are passed only for the bonus.
        panelData.Set("text", string.Format("{0}{1}[-]{2} - {3}[-]", "[C1C1BF]", Helper.FormatNumberWithSeparator(valueWithoutCompetitionBonus), "[909BB0]", Helper.FormatNumberWithSeparator(biasAdvantage, ",", true)));

        // Only the multi-hit hint goes through SetOffsetData.
        if (!single)
        {
            panelData = SetOffsetData(panelData);
        }

        _hint.SetData(panelData);
    }

    /// <summary>
    /// Hook for subclasses to change the multi-hit hint's panel data; the base returns it
    /// unchanged.
    /// </summary>
    protected virtual PanelData SetOffsetData(PanelData panelData)
    {
        return panelData;
    }

    /// <summary>
    /// These child lookups are used as hint targets. Find returning null makes .gameObject throw,
    /// so the prefab must have these children unless a subclass overrides the lookups.
    /// </summary>
    protected virtual GameObject SimpleBonusPath
    {
        get
        {
            return Instance.transform.Find("EnergySimple").gameObject;
        }
    }

    protected virtual GameObject MiltiBonusPath
    {
        get
        {
            return Instance.transform.Find("EnergyMilti").gameObject;
        }
    }

    protected virtual GameObject SimpleBonusIcon
    {
        get
        {
            return Instance.transform.Find("SimpleBonusIcon").gameObject;
        }
    }

    protected virtual GameObject MultiBonusIcon
    {
        get
        {
            return Instance.transform.Find("MultiBonusIcon").gameObject;
        }
    }
}
