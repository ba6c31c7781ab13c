/*
 * Empties the field's value whenever it gains selection, around the base selection handling, and
 * requires a UILabelBase component.
 */
using UnityEngine;

/// <summary>
/// http://stackoverflow.com/questions/1291445/any-native-way-to-validate-input-as-integer-in-unity3d
/// </summary>
[RequireComponent(typeof(UILabelBase))]
[AddComponentMenu("NGUI/UI/Input Field Integer")]
public class UIInputInteger : UIInputBase {
	protected override void OnSelect (bool select) {
		if (select) {
			value = string.Empty;
		}

		base.OnSelect (select);

		// Clearing again after base.OnSelect keeps the value empty whatever the base call sets.
		if (select) {
			value = string.Empty;
		}
	}
}
