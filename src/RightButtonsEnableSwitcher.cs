using UnityEngine;

/// <summary>
/// Switcher - enables right buttons UIPanel in UIRoot if no popup UI panels
/// </summary>
public class RightButtonsEnableSwitcher : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
		PanelManager.Instance.PanelOpened += Switch;
		PanelManager.Instance.PanelClosed += Switch;
	}

	private void OnDestroy()
	{
		if (PanelManager.Instance == null)
			return;
		PanelManager.Instance.PanelOpened -= Switch;
		PanelManager.Instance.PanelClosed -= Switch;
	}

	/// <summary>
	/// Called on every panel open or close, it shows this object only while the scene is visible.
	/// </summary>
	private void Switch(DynamicControl panel)
	{
		if (PanelManager.Instance.IsSceneVisible)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
