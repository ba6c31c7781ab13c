/*
 * Tweener for a panel, giving subclasses typed access to the panel and its NGUI UIPanel.
 */
using System;
using UnityEngine;


public class PanelTweener : ControlTweener
{

	public PanelTweener(DynamicPanel panel, Action<DynamicControl> action) : base(panel, action)
	{}

	public DynamicPanel Panel
	{
		get { return (DynamicPanel) Control; }
	}

	public UIPanel UIPanel
	{
		get { return Panel.UIPanel; }
	}
}
