
/*
 * Offsets the hint arrow by -35 on y and widens the hint background by 35.
 */
namespace Veltelix
{
	public class HintContent : global::HintContent
	{
		public HintContent(int depth, HintTarget model) : base(depth, model)
		{
		}

		protected override int GetArrowYOffset()
		{
			return -35;
		}

		protected override int GetBackgroundAdditionalWidth()
		{
			return 35;
		}
	}
}
