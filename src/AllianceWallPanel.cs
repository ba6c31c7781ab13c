/*
 * Captioned panel for an alliance wall: it reads the AllianceData stored under "alliance" in its
 * panel data and places the content control resolved for that alliance inside a background
 * control.
 */
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// Alliance wall panel.
/// </summary>
public class AllianceWallPanel : CaptionPanel
{
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AllianceWallPanel" /> class.
    /// </summary>
    public AllianceWallPanel()
    {
    }
    #endregion

    #region Methods
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.AnotherAlliance_Information_Dialog.Tab_ClanWall;

        TopBorder();

        BackgroundControl backgroundControl = new BackgroundControl();
        AddChild(backgroundControl);

        AllianceData allianceData = Data.Get<AllianceData>("alliance");

        backgroundControl.AddChild<AllianceWallPanelContent>(
            IoCSetup.Resolve<AllianceWallPanelContent>(
                allianceData));
    }

    /// <summary>
    /// Empty hook called before the background is added; subclasses may add a border here.
    /// </summary>
    protected virtual void TopBorder()
    {
    }
    #endregion
}
