/*
 * Fills the craft hint with six material names and their chances and places it over its target.
 * Names come from localized material types once the controls exist, and percentages come from
 * PanelData on each UpdateData. UpdatePosition widens the background to the longest name, then
 * slides the panel sideways to stay inside the parent while the arrow still points at the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// controller for craft materials hint attachment
/// </summary>
public class CraftHintContent : BaseHintContent
{
	public CraftHintContent(int depth, HintTarget model) : base(depth, model, "Common/CraftHint") {}

	protected override void CreateControls()
	{
		base.CreateControls();
		_helper = Instance.GetComponent<CraftHintHelper>();
		// Indices 1 to 6 go, in order, to Simple, Usual, Unusual, Magic, Legendary and Epic.
		_helper.EpicName.text = (string)Language.Forge_Dialog.Material_Types[6];
		_helper.LegendaryName.text = (string)Language.Forge_Dialog.Material_Types[5];
		_helper.MagicName.text = (string)Language.Forge_Dialog.Material_Types[4];
		_helper.UnusualName.text = (string)Language.Forge_Dialog.Material_Types[3];
		_helper.UsualName.text = (string)Language.Forge_Dialog.Material_Types[2];
		_helper.SimpleName.text = (string)Language.Forge_Dialog.Material_Types[1];
	}

	public override void UpdateData(PanelData data)
	{
		_helper.EpicPercent.text = data.Get<string>("epicPercent");
		_helper.LegendaryPercent.text = data.Get<string>("legendaryPercent");
		_helper.MagicPercent.text = data.Get<string>("magicPercent");
		_helper.UnusualPercent.text = data.Get<string>("unusualPercent");
		_helper.UsualPercent.text = data.Get<string>("usualPercent");
		_helper.SimplePercent.text = data.Get<string>("simplePercent");
	}

	public override void UpdatePosition()
	{
		UnityEngine.Vector3 position = Model.Position;
		List<UILabel> source = new List<UILabel>
		{
			_helper.SimpleName,
			_helper.UnusualName,
			_helper.UsualName,
			_helper.MagicName,
			_helper.LegendaryName,
			_helper.EpicName
		};
		// Only the names are measured. The appended 0 keeps Max from throwing and floors the
		// result at 0.
		int num = source.Select((UILabel item) => item.width).Concat(new int[1]).Max();
		Background.width = num + GetBackgroundAdditionalWidth();
		int width = Background.width;
		int num2;
		if (Model.CustomParentWidth != -1)
		{
			num2 = Model.CustomParentWidth;
		}
		else
		{
			num2 = Parent.UIWidget.width;
		}
		int num3 = width / 2;
		int num4 = num2 / 2;
		// Example: a parent of 400 and a background of 158 give halves of 200 and 79, so x may
		// span -121 to 121. A target at -150 puts the hint at 2-200+79 = -119 and the arrow at
		// -150-(-119) = -31.
		if (Model.Position.x < -(num4 - num3))
		{
			SetHintPosition(new UnityEngine.Vector3((float)(2 - num4 + num3), position.y));
			SetArrowPosition(new UnityEngine.Vector3(position.x - HintPosition.x, (float)GetArrowYOffset()));
			return;
		}
		if (position.x > num4 - num3)
		{
			SetHintPosition(new UnityEngine.Vector3((float)(num4 - num3), position.y));
			SetArrowPosition(new UnityEngine.Vector3(position.x - HintPosition.x, (float)GetArrowYOffset()));
			return;
		}
		SetHintPosition(position);
		SetArrowPosition(new UnityEngine.Vector3(0f, (float)GetArrowYOffset()));
	}

	protected virtual int GetArrowYOffset()
	{
		return -29;
	}

	protected virtual int GetBackgroundAdditionalWidth()
	{
		return 58;
	}

	private CraftHintHelper _helper;
}
