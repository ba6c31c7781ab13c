// Stand-in for NGUI: UIButton. Enabling or disabling it switches its collider, so it takes or ignores taps.
using UnityEngine;

public class UIButton : UIButtonColor
{
	public virtual bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}
