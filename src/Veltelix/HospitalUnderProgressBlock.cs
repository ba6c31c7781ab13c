/*
 * Gives the in-progress hospital block fixed six-digit hex color strings for its recovering
 * warriors and recovery queue texts.
 */
namespace Veltelix
{
	public class HospitalUnderProgressBlock : global::HospitalUnderProgressBlock
	{
		protected override string GetRecoveringWarriorsColor()
		{
			return "909bb0";
		}

		protected override string GetRecoveryQueueColor()
		{
			return "c6c2c2";
		}
	}
}
