using UnityEngine;

/// <summary>
/// helper for text hint
/// </summary>
public class HintHelper : BaseHintHelper
{
	public UILabel Label;
}
