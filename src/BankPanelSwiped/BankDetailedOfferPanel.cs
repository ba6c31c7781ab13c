/*
 * Detailed view of one bank proposal taken from the panel data under 'proposal'. It stacks an
 * image on top, pinned time info, a price block and a spacer, then a scrolling item list, and
 * listens to BankManager.Changed; a change shows an alert whose close action steps back twice.
 */
using UnityEngine;
using EZData;

namespace BankPanelSwiped
{
	public class BankDetailedOfferPanel : CaptionPanel
	{
		private PinListBox _listBox;

        private bool _alertIsShown;

        /// <summary>
        /// Drops the subscription; removing a handler already removed by BankChangedHandler has no
        /// effect.
        /// </summary>
        public override void Clean()
        {
            base.Clean();

            CoreBase.Game.BankManager.Changed -= BankChangedHandler;
        }

		protected override void CreateControls()
		{
			base.CreateControls();

			Caption = Language.Common.Bank;

			ProposalData proposalData = Data.Get<ProposalData>("proposal");

			_listBox = AddChild<PinListBox>();
			_listBox.AddTopControl<BankDetailedOfferImageControl>(new BankDetailedOfferImageControl(proposalData));
			_listBox.AddPinnedControl<BankDetailedOfferTimeInfoControl>(new BankDetailedOfferTimeInfoControl(proposalData));
			BankOfferPriceBlock priceBlock = _listBox.AddPinnedControl<BankOfferPriceBlock>(new BankOfferPriceBlock());
			priceBlock.UpdateView(proposalData, 10);
			_listBox.AddPinnedControl<VBorderSpacingControl>(new VBorderSpacingControl(4));
			_listBox.AddListControl<BankDetailedOfferItemsListControl>(new BankDetailedOfferItemsListControl(proposalData));

            CoreBase.Game.BankManager.Changed += BankChangedHandler;
		}

        private void ShowAlert()
        {
            // Keeps the alert from opening a second time.
            if (_alertIsShown)
            {
                return;
            }

            _alertIsShown = true;
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ProposalBankHasBeenUpdatedNecessaryToReturnToMenuOfBank, delegate ()
                {
                    PanelManager.Back();
                    PanelManager.Back();
                }, Language.Common.Close);
        }

        private void BankChangedHandler()
        {
            // Unsubscribes on the first change, so later changes raise nothing more for this
            // panel.
            CoreBase.Game.BankManager.Changed -= BankChangedHandler;
            ShowAlert();
        }
	}
}
