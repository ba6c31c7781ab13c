/// <summary>
/// Class contains panel behaviour of bank and its offers.
/// </summary>
public class BankPanel : CaptionPanel
{
    #region Constructors

    #endregion

    #region Protected methods

    /// <summary>
    /// Method is called when control are created.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        SoundManager.Instance.PlaySoundByName("bank_click", string.Empty);
        Caption = Language.Common.Bank;
        // When the bank is opened without regular offers, the caption names the lucrative offer
        // instead of the generic bank title.
        if (Data.Get<bool>("withoutRegular"))
        {
            Caption = Language.Bank_Dialog.Connected_Win_Name_LucrativeOffer;
        }
        AddChild<BankPanelContent>(IoCSetup.Resolve<BankPanelContent>());
    }

    #endregion
}
