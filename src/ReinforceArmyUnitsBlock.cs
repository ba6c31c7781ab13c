/// <summary>
/// Unit-only reinforce block with the hero hidden, a fixed units prefab, and a preferred size
/// computed from the unit count.
/// </summary>
internal class ReinforceArmyUnitsBlock : ReinforceArmyBlock
{
    public ReinforceArmyUnitsBlock(Data.ReinforceData reinforce) : base(reinforce, false, "Common/ArmyUnitsBlock")
    {
    }

    public override Point PreferableSize
    {
        get
        {
            _preferableSizeController.SetParameter("unitCount", UnitCount);
            return _preferableSizeController.GetSize(this);
        }
    }
}
