/*
 * Publishes this object's UIPanel statically on Awake so location labels can convert positions
 * into it.
 */
using UnityEngine;

public class LocationUIController : MonoBehaviour
{
	public static UIPanel Panel = null;

	private void Awake()
	{
		Panel = GetComponent<UIPanel>();
	}
}
