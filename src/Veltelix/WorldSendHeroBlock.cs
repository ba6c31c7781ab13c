/*
 * Subclasses the global WorldSendHeroBlock without changes, under the Veltelix namespace.
 */
namespace Veltelix
{
	public class WorldSendHeroBlock : global::WorldSendHeroBlock
	{
	}
}
