/*
 * Sets the sprite name to "tower" plus the bookmark type, for example 2 gives "tower2".
 */
using EZData;

namespace Veltelix
{
	public class LocationUIBookmark : global::LocationUIBookmark
	{
		public override void SetBookmark(int bookmarkType = 1)
		{
			Sprite.spriteName = "tower" + bookmarkType;
		}
	}
}
