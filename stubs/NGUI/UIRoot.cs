// Stand-in for NGUI: UIRoot, the top of an NGUI hierarchy that sets the UI's height in pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}
}
