/*
 * An empty UILabelBase subclass, added to the NGUI component menu and also run in edit mode.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI LabelEx")]
[ExecuteInEditMode]
public class UILabelEx : UILabelBase
{
}
