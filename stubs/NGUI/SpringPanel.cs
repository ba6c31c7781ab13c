// Stand-in for NGUI: SpringPanel, which moves a panel to a position. The stand-in moves it at once.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>Moves the panel on the object to the local position, keeping what it shows in line
	/// through its clip offset.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;

		Transform t = go.transform;
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 delta = pos - t.localPosition;
			panel.clipOffset = new Vector2(panel.clipOffset.x - delta.x, panel.clipOffset.y - delta.y);
		}
		t.localPosition = pos;
		return sp;
	}
}
