// Stand-in for NGUI: NGUITools, the toolkit's GameObject helpers.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The first T on the transform or on one of its parents, or null.</summary>
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
