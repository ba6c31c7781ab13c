/*
 * Layout hooks and value texts for bank offers: no child offset, a 7-unit gap at each spacing
 * point, and the extra percentage and extra gold each prefixed with a plus sign.
 */
namespace Veltelix
{
	/// <summary>Bank offer layout and its extra gold as text.</summary>
	public class BankOfferHelper : IBankOfferHelper
	{
		public float ChildPositionOffset
		{
			get { return 0f; }
		}

		public string GetAdditionalPercentageValue(ProposalData proposal)
		{
			// A percentage of 20 gives "+20%".
			return string.Format("+{0}%", proposal.AdditionalPercentage);
		}

		public string GetAdditionalGoldValue(ProposalData proposal)
		{
			return "+" + Helper.FormatNumberWithSeparator(proposal.AdditionalMoney, ",", false);
		}

		public void AddPreSpacing(DynamicControl layout)
		{
			layout.AddChild(new VBorderSpacingControl(7));
		}

		public void AddMidSpacing(DynamicControl layout)
		{
			layout.AddChild(new VBorderSpacingControl(7));
		}

		public void AddPostSpacing(DynamicControl layout)
		{
			layout.AddChild(new VBorderSpacingControl(7));
		}
	}
}
