/*
 * Feeds one reinforcement or defending army into the shared army-block layout by answering
 * ArmyBaseBlock's overrides from a ReinforceData. IsReinforce picks the source of the hero: the
 * current city's hero for one's own reinforcement, otherwise the hero carried on the data. On
 * creation the block subscribes to the matching MarchManager change event. It refreshes units and
 * hero on updates that name its key, and unsubscribes in Clean.
 */
using System.Collections.Generic;
using Data;

public class ReinforceArmyBlock : ArmyBaseBlock
{
    private bool _heroFantomExpired = false;
    readonly ReinforceData _reinforce;
    private bool _heroVisible = true;

    public ReinforceArmyBlock(ReinforceData reinforce, bool showHero = true, string prefab = "")
        :base(prefab)
    {
        _reinforce = reinforce;
        _heroVisible = showHero;
    }

    protected override bool CanShowHero { get { return _heroVisible; } }
    /// <summary>
    /// FantomId is 0 whenever there is no hero, so a positive value guarantees _reinforce.Hero is
    /// non-null in the check in FrameUpdate.
    /// </summary>
    protected override int FantomId { get { return _reinforce.IsReinforce ? (_reinforce.HasHero ? _reinforce.FantomId : 0) : (_reinforce.Hero == null ? 0 : _reinforce.Hero.FantomId); } }
    protected override HeroData Hero { get { return _heroFantomExpired ? null : (_reinforce.IsReinforce ? (_reinforce.HasHero ? CoreBase.Game.User.CurrentCity.Hero : null) : _reinforce.Hero); } }
    protected override BaseData ArmyData { get { return _reinforce; } }
    protected override int UnitsCount { get { return _reinforce.SurvivedUnitCount; } }
    /// <summary>
    /// Builds a fresh list on each read, copying every unit's Id together with its Survived count.
    /// </summary>
    protected override List<UnitData> Units { get { List<UnitData> list = new List<UnitData>(); _reinforce.Units.List.ForEach(unit => list.Add(new UnitData { Id = unit.Id, Count = unit.Survived })); return list; } }

    protected override bool IsMyMarch { get { return _reinforce.IsReinforce; } }
    protected override int UserId { get { return _reinforce.User.Id; } }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Once a foreign hero's phantom expiry time is earlier than server time, the flag makes
        // Hero return null and the hero display is rebuilt.
        if( !_reinforce.IsReinforce && FantomId > 0 && _reinforce.Hero.FantomExpiredTime < CoreBase.Game.ServerTime && HeroVisible)
        {
            _heroFantomExpired = true;
            UpdateHero();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        if(_reinforce.IsReinforce) CoreBase.Game.MarchManager.ReinforceChanged += ChangedHandler;
        else CoreBase.Game.MarchManager.DefenceChanged += ChangedHandler;
    }

    public override void Clean()
    {
        // _reinforce is readonly, so Clean takes the same branch as CreateControls and removes the
        // handler it added.
        if(_reinforce.IsReinforce)  CoreBase.Game.MarchManager.ReinforceChanged -= ChangedHandler;
        else CoreBase.Game.MarchManager.DefenceChanged -= ChangedHandler;
        base.Clean();
    }

    void ChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if( Data.CityId != cityId ) return;
        if( !list.Contains( _reinforce.Key) )
            return;
        if (type == UpdateTypes.Update)
        {
            UpdateUnits();
            UpdateHero();
        }
    } 
}
