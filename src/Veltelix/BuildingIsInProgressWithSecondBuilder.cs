/*
 * Sizes the second-builder container from its widget bounds and refreshes all widget anchors once
 * the base controls exist.
 */
using UnityEngine;

namespace Veltelix
{
	public class BuildingIsInProgressWithSecondBuilder : global::BuildingIsInProgressWithSecondBuilder
	{
		public override Point PreferableSize
		{
			get
			{
				if (!Instance)
					return new Point();

				var bounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform);
				return new Point(Mathf.RoundToInt(bounds.size.x), Mathf.RoundToInt(bounds.size.y));
			}
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			// Passing true includes inactive widgets, so hidden ones are re-anchored too.
			var widgets = Instance.GetComponentsInChildren<UIWidget>(true);

			foreach (var w in widgets)
			{
				w.ResetAnchors();
				w.UpdateAnchors();
			}
		}
	}
}
