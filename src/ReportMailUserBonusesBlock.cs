/*
 * A report block for battle bonuses whose column headers depend on which sides' values are
 * visible; spy reports use the "UserBonusesSpy" template. Each field is an EZData property exposed
 * in a pair: a Property object for binding and a plain accessor that reads or writes it.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailUserBonusesBlock : ReportMailBattleBlock
{
	#region Properties

	private readonly EZData.Property<string> _privateLeftHeadProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateRightHeadProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateVictoryProperty = new EZData.Property<bool>();


	public ReportMailUserBonusesBlock(bool selfValueVisible, bool enemyValueVisible, bool isSpy)
		: base(isSpy ? "UserBonusesSpy" : "UserBonuses")
	{
		// Headers by case: both sides visible gives "Yours" on the left and "Opponent" on the
		// right; only the enemy visible gives an empty left and "Opponent" on the right; only self
		// visible gives an empty left and "Yours" on the right; neither visible leaves both empty.
		LeftHead = selfValueVisible && enemyValueVisible
			           ? Language.ReportsStatisticsDialog.Yours
			           : String.Empty;
		RightHead = enemyValueVisible
			            ? Language.ReportsStatisticsDialog.Opponent
			            : selfValueVisible ? Language.ReportsStatisticsDialog.Yours : String.Empty;
	}

	public EZData.Property<string> LeftHeadProperty
	{
		get
		{
			return _privateLeftHeadProperty;
		}
	}
	
	public string LeftHead
	{
		get
		{
			return LeftHeadProperty.GetValue();
		}
		set
		{
			LeftHeadProperty.SetValue(value);
		}
	}
	
	public EZData.Property<string> RightHeadProperty
	{
		get
		{
			return _privateRightHeadProperty;
		}
	}
	
	public string RightHead
	{
		get
		{
			return RightHeadProperty.GetValue();
		}
		set
		{
			RightHeadProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> VictoryProperty
	{
		get
		{
			return _privateVictoryProperty;
		}
	}
	
	public bool Victory
	{
		get
		{
			return VictoryProperty.GetValue();
		}
		set
		{
			VictoryProperty.SetValue(value);
		}
	}
	
	public override UnityEngine.Transform ContentTransform {
		get {
			// Looks up the child by name; Find yields null when the instance has no child called
			// "content".
			var res = Instance.transform.Find("content");
			return res;
		}
	}
	
	#endregion

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = true;
		ActionText = Language.ReportsMoreDetailed_Dialogs.Bonuses;
	}

	public override Point PreferableSize {
		get {
		return	base.PreferableSize;
		}
	}
}
