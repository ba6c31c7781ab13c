/*
 * Info tab for another alliance: a scroll holding the alliance info block, with a bottom control
 * outside the scroll, both built from the same alliance data.
 */
using Data;
using UnityEngine;

public class EnemyAllianceTabControl : DynamicControl
{
	private readonly AllianceData _allianceData;

	public EnemyAllianceTabControl(AllianceData allianceData)
		: base("EmptyControlWithBackground")
	{
		_allianceData = allianceData;
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		
		TopBorder();
		AddTopSpacing();

		var scroll = AddChild<Scroll>();
		scroll.AddChild<EnemyAllianceInfoBlockControl>(IoCSetup.Resolve<EnemyAllianceInfoBlockControl>(_allianceData));

		AddChild<EnemyAllianceBottomControl>(new EnemyAllianceBottomControl(_allianceData));
	}

	/// <summary>
	/// Empty hook that subclasses may fill with a border.
	/// </summary>
	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}
}
