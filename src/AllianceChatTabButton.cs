/// <summary>A tab of the clan's tab strip; its counter shows the unread clan chat.</summary>
public class AllianceChatTabButton : TabButton
{
	public AllianceChatTabButton(string prefabName, string caption, string spriteIcon)
		: base(prefabName, caption, spriteIcon)
	{
	}
}
