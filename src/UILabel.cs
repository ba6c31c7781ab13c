using UnityEngine;

/// <summary>
/// Label is a text-manipulating widget that's extremely powerful yet easy to use. Single-line, multi-lined, procedurally wrapped, or wrapped to font's NGUI symbols recognition, matching up colors, you can use it for any kind of in-game text.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Label")]
public class UILabel : UILabelBase {}
