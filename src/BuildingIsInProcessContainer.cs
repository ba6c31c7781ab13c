/*
 * A fixed-size dialog of 566 by 550 that adds a single content control, resolved through the IoC
 * container, once its controls are created.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingIsInProcessContainer : FixedSizeDynamicContent
{
    public BuildingIsInProcessContainer()
        : base("EnemyPlayerPanel/Modal/DialogBack", new Point(566, 550))
    {
    }

    #region overrides

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(IoCSetup.Resolve<BuildingIsInProcessContent>());
    }

    #endregion
}
