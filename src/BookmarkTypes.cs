/// <summary>
/// Bookmark colour ids; type n is tested against filter bit 1 &lt;&lt; n.
/// </summary>
public class BookmarkTypes
{
	public const int TYPE_ALL = 0;
	public const int TYPE_RED = 1;
	public const int TYPE_GREEN = 2;
	public const int TYPE_PURPLE = 3;
	public const int TYPE_ORANGE = 4;
	public const int TYPE_BROWN = 5;
}
