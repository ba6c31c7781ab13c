// Stand-in for NGUI: UIWidgetContainer, the base of interactive NGUI components.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }
