/*
 * Layout constants and sizing for army blocks. The helper measures the block's content widgets and
 * returns a fixed 750-wide size. Its height adds a 64-unit margin, the hero block height and an
 * offset. The unit subclass swaps in round unit icons.
 */
using UnityEngine;

namespace Veltelix
{
	public class ArmyBaseBlockConst
	{
		public const int CollumnsCount = 5;
		public const int HeroHeight = 301;
		public const int NoHeroHeight = 154;
	}

	public class ArmyBaseBlockHelper : IArmyBaseBlockHelper
	{
		public Point GetPreferableSize(ArmyBaseBlock block)
		{
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(block.ContentTransform);

			var marchDetailsArmy = block as MarchDetailsArmy;
			var offset = 0;
			if (marchDetailsArmy != null)
				offset = marchDetailsArmy.NoInfo ? -15 : 0;

			// Example: content 200 tall, hero block 301, no offset gives 200 + 64 + 301 = 565.
			var size = new Point(Mathf.RoundToInt(750), Mathf.RoundToInt(bounds.size.y + 64f + block.HeroBlockHeight + offset));
			return size;
		}
	}

	public class ArmyUnit : global::ArmyUnit
	{
		public ArmyUnit(ArmyBaseBlock.UnitData unit, UnitCounterType counterType = UnitCounterType.Default, bool showDetails = false, bool isMyUnit = false, bool isDismissal = false)
			:base(unit, counterType, showDetails, isMyUnit, isDismissal)
		{
		}

		protected override void SetUnitImage(DictionaryInfo.Unit unit)
		{
			SetImage(TextureProperty, DataHelper.GetUnitRoundIcon(unit));
		}
	}
}
