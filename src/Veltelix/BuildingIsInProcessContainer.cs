/*
 * Sizes the in-progress building container from its instantiated widgets. After the base controls
 * are built, it adds a 10-unit spacer and re-applies every widget's anchors.
 */
using UnityEngine;

namespace Veltelix
{
	public class BuildingIsInProcessContainer : global::BuildingIsInProcessContainer
	{
		public override Point PreferableSize
		{
			get
			{
				// With no prefab instance there is nothing to measure, so the size is zero.
				if (!Instance)
					return new Point();

				var bounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform);
				return new Point(Mathf.RoundToInt(bounds.size.x), Mathf.RoundToInt(bounds.size.y));
			}
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			// While the panel is being cleaned, neither the spacer nor the anchor update runs.
			if (IsPanelCleaning)
				return;

			AddChild<VBorderSpacingControl>(new VBorderSpacingControl(10));

			var widgets = Instance.GetComponentsInChildren<UIWidget>(true);

			foreach (var w in widgets)
			{
				w.ResetAnchors();
				w.UpdateAnchors();
			}
		}
	}

	public class BuildingIsInProcessContainerConst
	{
		public const int Height = 550;
	}
}
