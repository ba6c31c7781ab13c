/*
 * Holds prefab references for the craft hint: a name label and a percentage label for each
 * material tier, filled by CraftHintContent.
 */
using UnityEngine;

/// <summary>
/// helper for craft materials hint attachment
/// </summary>
public class CraftHintHelper : BaseHintHelper
{
	public UILabel SimpleName;

	public UILabel UsualName;

	public UILabel UnusualName;

	public UILabel MagicName;

	public UILabel LegendaryName;

	public UILabel EpicName;

	public UILabel SimplePercent;

	public UILabel UsualPercent;

	public UILabel UnusualPercent;

	public UILabel MagicPercent;

	public UILabel LegendaryPercent;

	public UILabel EpicPercent;
}
