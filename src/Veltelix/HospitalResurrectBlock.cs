/*
 * Subclasses the global HospitalResurrectBlock without changes, under the Veltelix namespace.
 */
namespace Veltelix
{
	public class HospitalResurrectBlock : global::HospitalResurrectBlock
	{
	}
}
