// Stand-in for NGUI: UIDragScrollView, which hands drags on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour { }
