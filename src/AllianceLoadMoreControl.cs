/// <summary>Load-more button under the list of alliances.</summary>
public class AllianceLoadMoreControl : LoadMoreControl
{
	public AllianceLoadMoreControl()
		: base(Language.Alliance_PlayerIn_Dialog.ShowMoreClans, Language.Common.Loading)
	{
	}
}
