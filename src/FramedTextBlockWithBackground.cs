/// <summary>
/// Text block drawn with the framed background prefab, with padding 20 by default.
/// </summary>
public class FramedTextBlockWithBackground : TextBlock
{
	public FramedTextBlockWithBackground(string text, int padding = 20) : base(text, padding, "Common/FramedTextBlockWithBackground") { }
}
