/// <summary>
/// Statistic panel.
/// </summary>
public class AllianceStatisticsPanel : CaptionPanel
{
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AllianceStatisticsPanel" /> class.
    /// </summary>
    public AllianceStatisticsPanel()
    {
    }
    #endregion

    #region Methods

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Alliance_PlayerIn_Dialog.Statistics;

        // The caller must put "allianceId" into the panel data before opening this panel.
        int allianceId = Data.Get<int>("allianceId");

        // True asks the content to build with its background prefab.
        AddChild<AllianceStatisticsPanelContent>(IoCSetup.Resolve<AllianceStatisticsPanelContent>(allianceId, true));
    }
    #endregion
}
