/*
 * Holds one compile-time constant, MaxCharacters, equal to 120.
 */
using EZData;

namespace Veltelix
{
	public class BlacklisrUserCommentControlConst
	{
		public const int MaxCharacters = 120;
	}
}
