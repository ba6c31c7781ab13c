/*
 * Captioned bank window that plays a sound, sets its caption and hosts an IoC-resolved
 * BankPanelContent.
 */
namespace BankPanelSwiped
{
	public class BankPanel : CaptionPanel
	{
		public BankPanel()
		{
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			SoundManager.Instance.PlaySoundByName("bank_click");
			Caption = Language.Common.Bank;
            AddChild(IoCSetup.Resolve<BankPanelContent>());
		}
	}
}
