using System;

using EZData;

using UnityEngine;

/// <summary>
/// Turns the item's BoxCollider on or off from a bound bool, which controls whether the item takes
/// clicks.
/// </summary>
[Serializable]
public class ReportMailUserUnitsItemColliderBinding : NguiBooleanBinding
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ReportMailUserUnitsItemColliderBinding"/> class.
	/// </summary>
	public ReportMailUserUnitsItemColliderBinding()
	{
	}

	/// <summary>
	/// Apply new control property value.
	/// </summary>
	/// <param name="newValue">
	/// New property value.
	/// </param>
	protected override void ApplyNewValue(bool newValue)
	{
		var collider = this.gameObject.GetComponent<BoxCollider>();

		// Objects without a BoxCollider are left as they are.
		if (collider == null)
		{
			return;
		}

		collider.enabled = newValue;
	}
}
