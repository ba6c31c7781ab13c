/*
 * Passes one TaskClass to the base. A filled panel starts with a TopBorderControl and uses a
 * VBorderSpacingControl of 7 for spacing, and the empty task case uses one of 7 too.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class TasksByClassContent : global::TasksByClassContent
	{
		public TasksByClassContent(TaskClass taskClass) : base(taskClass)
		{
		}

		protected override void FillPanelTopSpacing()
		{
			AddChild(new TopBorderControl(true));
		}

		protected override void FillPanelSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}

		protected override void EmptyTaskSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}
	}
}
