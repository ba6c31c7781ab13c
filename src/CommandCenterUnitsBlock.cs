/*
 * Builds a panel of unit controls laid out in centred rows of up to five, and publishes the summed
 * count, its formatted text and a content offset through bound properties. SetUnits stores the
 * list and rebuilds at once only if the control already exists; otherwise CreateControls performs
 * the first rebuild. PreferableSize passes the last computed UnitCount to the size controller
 * before asking the base class, so the reported size follows the latest rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandCenterUnitsBlock : DynamicControl
{
	private List<ArmyBaseBlock.UnitData> _units;

	private readonly bool _showDetails;

	private readonly bool _isMyUnit;

	private readonly bool _isDismissal;

	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateUnitCountStringProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateUnitCountProperty = new EZData.Property<int>();

	private readonly EZData.Property<Vector3> _privateContentPositionProperty = new EZData.Property<Vector3>();

	public EZData.Property<string> CaptionProperty => _privateCaptionProperty;

	public string Caption
	{
		get
		{
			return CaptionProperty.GetValue();
		}
		set
		{
			CaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> UnitCountStringProperty => _privateUnitCountStringProperty;

	public string UnitCountString
	{
		get
		{
			return UnitCountStringProperty.GetValue();
		}
		set
		{
			UnitCountStringProperty.SetValue(value);
		}
	}

	public EZData.Property<int> UnitCountProperty => _privateUnitCountProperty;

	public int UnitCount
	{
		get
		{
			return UnitCountProperty.GetValue();
		}
		set
		{
			UnitCountProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> ContentPositionProperty => _privateContentPositionProperty;

	public Vector3 ContentPosition
	{
		get
		{
			return ContentPositionProperty.GetValue();
		}
		set
		{
			ContentPositionProperty.SetValue(value);
		}
	}

	protected bool IsMyUnit => _isMyUnit;

	public override Transform ContentTransform => Instance.transform.Find("units/content");

	public override Point PreferableSize
	{
		get
		{
			// The size controller reads "unitCount" here, so the size is based on the count from
			// the most recent UpdateUnits and not on the stored list.
			_preferableSizeController.SetParameter("unitCount", UnitCount);
			return base.PreferableSize;
		}
	}

	public CommandCenterUnitsBlock(string caption, bool showDetails = false, bool isMyUnit = false, bool isDismissal = false)
		: base("BuildingsPanel/CommandCenter/Units/Units")
	{
		Caption = caption;
		_showDetails = showDetails;
		_isMyUnit = isMyUnit;
		_isDismissal = isDismissal;
	}

	public void SetUnits(List<ArmyBaseBlock.UnitData> units)
	{
		_units = units;
		// Before creation the list is only stored; CreateControls calls UpdateUnits later, so
		// SetUnits may be called in either order.
		if (IsCreated)
		{
			UpdateUnits();
		}
	}

	protected virtual void UpdateUnits()
	{
		if (_units == null)
		{
			return;
		}
		LockUpdate(true);
		// Removes the previous rows so that each rebuild replaces the content instead of appending
		// to it.
		CleanChilds();
		int num = 0;
		DynamicControl dynamicControl = null;
		foreach (ArmyBaseBlock.UnitData unit in _units)
		{
			// A new row starts when none exists or the current one holds more than four ArmyUnit
			// children. For example, seven non-empty units give a row of five, a vertical spacer,
			// then a row of two.
			if (dynamicControl == null || dynamicControl.GetChildsCount<ArmyUnit>() > 4)
			{
				if (dynamicControl != null)
				{
					AddChild(new SpacingControl(1, 10));
				}
				dynamicControl = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
				AddChild(dynamicControl);
			}
			if (dynamicControl.ChildCount > 0)
			{
				dynamicControl.AddChild(new SpacingControl(2, 1));
			}
			// Zero-count entries get no unit control, but they still pass through the total as 0.
			if (unit.Count > 0)
			{
				dynamicControl.AddChild(IoCSetup.Resolve<ArmyUnit>(unit, ArmyUnit.UnitCounterType.Default, _showDetails, _isMyUnit, _isDismissal));
			}
			num += unit.Count;
		}
		UnitCount = num;
		UnitCountString = Helper.FormatNumberWithSeparator(UnitCount);
		// The content sits lower (-105) when the total is zero, where the NoForces text is added
		// below; otherwise it sits at -57.
		ContentPosition = new Vector3(0f, (num <= 0) ? -105f : -57f, 0f);
		if (num == 0)
		{
			AddChild(new SimpleTextBlock(Language.CommandCenter_Dialog.NoForces));
		}
		LockUpdate(false);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateUnits();
	}
}
