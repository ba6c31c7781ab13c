/// <summary>
/// Hook for rewriting caption text; the base version returns the text unchanged.
/// </summary>
public class DialogCaptionControlFormatter
{
	public DialogCaptionControlFormatter()
	{
	}

	public virtual string FormatText(string text)
	{
		return text;
	}
}
