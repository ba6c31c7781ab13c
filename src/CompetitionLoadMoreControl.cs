/*
 * A load-more row preset with the competition show-more text and the loading text.
 */
using Braredex.Vikings.Server.API;

public class CompetitionLoadMoreControl : LoadMoreControl
{
	public CompetitionLoadMoreControl()
		: base(Language.DailyCompetitions_Dialog.ShowMore, Language.Mail_Dialog.LoadingMessages)
	{
	}
}
