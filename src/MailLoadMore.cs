/// <summary>
/// Load-more row with mail-specific labels for idle and loading states.
/// </summary>
public class MailLoadMore : LoadMoreControl
{
	public MailLoadMore()
		: base(Language.Mail_Dialog.ShowFullList, Language.Mail_Dialog.LoadingMessages)
	{
	}
}
