/*
 * A block that tells the player to upgrade the watchtower and offers a button to open it; its two
 * texts are bound properties set in CreateControls. GoToClick looks up the current city's
 * watchtowers and opens the first one's building panel. When none is built, it shows an alert
 * whose Back button closes it.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class GoToBuildingBlock : DynamicControl
{
    public GoToBuildingBlock() : base("BuildingsPanel/CommandCenter/Marches/GoToBuilding")
    {
    }
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();

    public EZData.Property<string> ButtonTextProperty
    {
        get { return _privateButtonTextProperty; }
    }

    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Description = Language.CommandCenter_MarchMoreDetailed_Screen.ToGetMoreInformationAboutEnemyGoToWatchtowerAndUpgradeIt;
        ButtonText = Language.Common.GoTo;
    }

    public void GoToClick()
    {
        // The search uses the user's current city; the block itself holds no city or march.
        var builds = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Watchtower, CoreBase.Game.User.CurrentCityId);
        if (builds.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание не построено.Х", () => PanelManager.Back(), Language.Common.Back, null);
            return;
        }
        var build = builds[0];
        PanelManager.OpenBuildingPanel(build);
    }
}
