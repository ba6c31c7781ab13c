/*
 * A fixed-size dialog that hosts the second-builder content, at 566 by 615 by default or at a size
 * the caller gives. CreateControls resolves the content through the IoC container, keeps it in
 * _content for derived classes, then adds it as a child.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingIsInProgressWithSecondBuilder : FixedSizeDynamicContent
{
    protected BuildingIsInProgressWithSecondBuilderContent _content;

    public BuildingIsInProgressWithSecondBuilder()
        : base("EnemyPlayerPanel/Modal/DialogBack", new Point(566, 615))
    {
    }

    public BuildingIsInProgressWithSecondBuilder(Point size)
        : base("EnemyPlayerPanel/Modal/DialogBack", size)
    {
    }

    #region overrides

    protected override void CreateControls()
    {
        base.CreateControls();
        _content = IoCSetup.Resolve<BuildingIsInProgressWithSecondBuilderContent>();
        AddChild(_content);
    }

    #endregion
}
