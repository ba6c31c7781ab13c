/*
 * Hint control whose content is a BankHintContent built with its depth and active target.
 */
using EZData;
using UnityEngine;

namespace BankPanelSwiped
{
	public class BankHintControl : HintControl
	{
		public BankHintControl (GameObject hideTarget = null, int depth = 50) : base (hideTarget, depth) { }

		protected override void CreateContent()
		{
			Content = new BankHintContent(HintDepth, ActiveTarget);
		}
	}
}
