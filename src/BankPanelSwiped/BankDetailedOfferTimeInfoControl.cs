/*
 * Shows a proposal's remaining time and its additional amount with percentage. The labels and the
 * amount are set once in CreateControls, while RemainingTime is recomputed from
 * ProposalData.RemainingTime on every frame, so the countdown stays current without any event.
 */
using UnityEngine;
using EZData;

namespace BankPanelSwiped
{
	public class BankDetailedOfferTimeInfoControl : DynamicControl
	{
		private readonly ProposalData _proposalData;

		private readonly EZData.Property<string> _privateRemainingTimeProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateRemainingTimeTextProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateAdditionalPercentageProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateAdditionalPercentageTextProperty = new EZData.Property<string>();

		public BankDetailedOfferTimeInfoControl(ProposalData proposalData) : base("BankPanelSwiped/BankDetailedOfferPanel/BankDetailedOfferTimeInfoControl")
		{
			_proposalData = proposalData;
		}

		public EZData.Property<string> RemainingTimeProperty
		{
			get
			{
				return _privateRemainingTimeProperty;
			}
		}

		public string RemainingTime
		{
			get
			{
				return RemainingTimeProperty.GetValue();
			}
			set
			{
				RemainingTimeProperty.SetValue(value);
			}
		}

		public EZData.Property<string> RemainingTimeTextProperty
		{
			get
			{
				return _privateRemainingTimeTextProperty;
			}
		}

		public string RemainingTimeText
		{
			get
			{
				return RemainingTimeTextProperty.GetValue();
			}
			set
			{
				RemainingTimeTextProperty.SetValue(value);
			}
		}

		public EZData.Property<string> AdditionalPercentageProperty
		{
			get
			{
				return _privateAdditionalPercentageProperty;
			}
		}

		public string AdditionalPercentage
		{
			get
			{
				return AdditionalPercentageProperty.GetValue();
			}
			set
			{
				AdditionalPercentageProperty.SetValue(value);
			}
		}

		public EZData.Property<string> AdditionalPercentageTextProperty
		{
			get
			{
				return _privateAdditionalPercentageTextProperty;
			}
		}

		public string AdditionalPercentageText
		{
			get
			{
				return AdditionalPercentageTextProperty.GetValue();
			}
			set
			{
				AdditionalPercentageTextProperty.SetValue(value);
			}
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			RemainingTimeText = Language.Bank_Dialog.Remained;
			// Both numbers are formatted with 0 as second argument and ',' as separator, giving
			// text of the form '<money> (<percentage>%)'.
			AdditionalPercentage = string.Format("{0} ({1}%)",
				Helper.FormatNumberWithSeparator(_proposalData.AdditionalPercentageMoney, 0, ","),
				Helper.FormatNumberWithSeparator(_proposalData.AdditionalPercentage, 0, ","));
		}

		protected override void FrameUpdate()
		{
			base.FrameUpdate();

			// For-sale proposals and a missing proposal skip the update, so RemainingTime keeps
			// whatever it held; the Remained caption is set regardless.
			if (_proposalData == null || _proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.ForSale)
			{
				return;
			}
			// Helper.SecondsToString gets ' ' as the separator between its parts.
			RemainingTime = Helper.SecondsToString(_proposalData.RemainingTime, " ");
		}
	}
}
