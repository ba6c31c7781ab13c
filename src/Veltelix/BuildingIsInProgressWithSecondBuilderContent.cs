/*
 * Supplies the spacers that the base content places above, between and below its parts. Each
 * spacer is created on first use and then reused.
 */
using UnityEngine;

namespace Veltelix
{
	public class BuildingIsInProgressWithSecondBuilderContent : global::BuildingIsInProgressWithSecondBuilderContent
	{
		private DynamicControl _topBorder;
		private DynamicControl _descriptionSpacing;
		private DynamicControl _bottomBorder;

		protected override void AddTopBorder()
		{
			// The cached spacer is reused on later calls instead of building another one.
			if (_topBorder == null)
				_topBorder = new VBorderSpacingControl(24);
			AddChild(_topBorder);
		}

		protected override void AddDescriptionSpacing()
		{
			if (_descriptionSpacing == null)
				_descriptionSpacing = new VBorderSpacingControl(18);
			AddChild(_descriptionSpacing);
		}

		protected override void AddBottomBorder()
		{
			if (_bottomBorder == null)
				_bottomBorder = new VBorderSpacingControl(18);
			AddChild(_bottomBorder);
		}
	}
}
