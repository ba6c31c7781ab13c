using UnityEngine;

/// <summary>
/// helper for hint attachments
/// </summary>
public class BaseHintHelper : MonoBehaviour
{
	public UISprite Background;

	public UIPanel Panel;
}
