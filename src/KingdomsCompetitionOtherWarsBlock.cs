/*
 * Shows one pair of competing kingdoms: wonder icons, rounded point totals, names with ids and a
 * two-part bar. The constructor picks the prefab from which kingdom leads. CreateControls then
 * fills the bound properties from the stored pair and from the kingdom manager's entries, looked
 * up by each kingdom's id.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Control containing body for other pair of opponents
/// </summary>
public class KingdomsCompetitionOtherWarsBlock : DynamicControl
{
	/// <summary>
	/// The pair given at construction; every displayed value is derived from it.
	/// </summary>
	private readonly CompetitionKingdomsPair _pair;
	private readonly Property<Texture2D> _privateKingdomIcon1Property = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateKingdomIcon2Property = new Property<Texture2D>();
	private readonly Property<string> _privateKingdomPoints1Property = new Property<string>();
	private readonly Property<string> _privateKingdomPoints2Property = new Property<string>();
	private readonly Property<string> _privateKingdomName1Property = new Property<string>();
	private readonly Property<string> _privateKingdomDescription1Property = new Property<string>();
	private readonly Property<string> _privateKingdomName2Property = new Property<string>();
	private readonly Property<string> _privateKingdomDescription2Property = new Property<string>();
	private readonly Property<float> _privateScrollValueFirstProperty = new Property<float>();
	private readonly Property<float> _privateScrollValueSecondProperty = new Property<float>();

	/// <summary>
	/// Kingdom 1 leading or tied, for example 100 to 100, picks the Type1 prefab; only kingdom 2
	/// strictly ahead picks Type2.
	/// </summary>
	public KingdomsCompetitionOtherWarsBlock(CompetitionKingdomsPair pair) : base(pair.KingdomPoints1 >= pair.KingdomPoints2 ? "Competitions/Kingdom/KingdomsCompetitionOtherWarsBlockType1" : "Competitions/Kingdom/KingdomsCompetitionOtherWarsBlockType2")
	{
		_pair = pair;
	}

	public Property<Texture2D> KingdomIcon1Property
	{
		get { return _privateKingdomIcon1Property; }
	}

	public Texture2D KingdomIcon1
	{
		get { return KingdomIcon1Property.GetValue(); }
		set { KingdomIcon1Property.SetValue(value); }
	}

	public Property<Texture2D> KingdomIcon2Property
	{
		get { return _privateKingdomIcon2Property; }
	}

	public Texture2D KingdomIcon2
	{
		get { return KingdomIcon2Property.GetValue(); }
		set { KingdomIcon2Property.SetValue(value); }
	}

	public Property<string> KingdomPoints1Property
	{
		get { return _privateKingdomPoints1Property; }
	}

	public string KingdomPoints1
	{
		get { return KingdomPoints1Property.GetValue(); }
		set { KingdomPoints1Property.SetValue(value); }
	}

	public Property<string> KingdomPoints2Property
	{
		get { return _privateKingdomPoints2Property; }
	}

	public string KingdomPoints2
	{
		get { return KingdomPoints2Property.GetValue(); }
		set { KingdomPoints2Property.SetValue(value); }
	}

	public Property<string> KingdomName1Property
	{
		get { return _privateKingdomName1Property; }
	}

	public string KingdomName1
	{
		get { return KingdomName1Property.GetValue(); }
		set { KingdomName1Property.SetValue(value); }
	}

	public Property<string> KingdomDescription1Property
	{
		get { return _privateKingdomDescription1Property; }
	}

	public string KingdomDescription1
	{
		get { return KingdomDescription1Property.GetValue(); }
		set { KingdomDescription1Property.SetValue(value); }
	}

	public Property<string> KingdomName2Property
	{
		get { return _privateKingdomName2Property; }
	}

	public string KingdomName2
	{
		get { return KingdomName2Property.GetValue(); }
		set { KingdomName2Property.SetValue(value); }
	}

	public Property<string> KingdomDescription2Property
	{
		get { return _privateKingdomDescription2Property; }
	}

	public string KingdomDescription2
	{
		get { return KingdomDescription2Property.GetValue(); }
		set { KingdomDescription2Property.SetValue(value); }
	}

	public Property<float> ScrollValueFirstProperty
	{
		get { return _privateScrollValueFirstProperty; }
	}

	public float ScrollValueFirst
	{
		get { return ScrollValueFirstProperty.GetValue(); }
		set { ScrollValueFirstProperty.SetValue(value); }
	}

	public Property<float> ScrollValueSecondProperty
	{
		get { return _privateScrollValueSecondProperty; }
	}

	public float ScrollValueSecond
	{
		get { return ScrollValueSecondProperty.GetValue(); }
		set { ScrollValueSecondProperty.SetValue(value); }
	}

	#region Overrides of DynamicControl

	protected override void CreateControls()
	{
		base.CreateControls();
		// Each icon is the map icon of the wonder type of that kingdom.
		SetImage(KingdomIcon1Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId1].WonderType).WonderMapIcon);
		SetImage(KingdomIcon2Property, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId2].WonderType).WonderMapIcon);
		// Math.Round without a mode rounds midpoints to even, so 2.5 shows as 2 and 3.5 as 4; the
		// result is then formatted with "," as the separator.
		KingdomPoints1 = Helper.FormatNumberWithSeparator(System.Math.Round(_pair.KingdomPoints1), ",", false);
		KingdomPoints2 = Helper.FormatNumberWithSeparator(System.Math.Round(_pair.KingdomPoints2), ",", false);
		var sum = _pair.KingdomPoints1 + _pair.KingdomPoints2;
		// The second bar value is always 1; only the first value carries kingdom 1's share.
		ScrollValueSecond = 1f;
		if (sum > 0)
		{
			// Kingdom 1's share, rounded to two decimals: 300 and 100 give 300 / 400 = 0.75. A sum
			// of zero or less takes the else branch and shows 0.5, which avoids dividing by zero.
			var coef = System.Math.Round(_pair.KingdomPoints1 / sum, 2);
			ScrollValueFirst = (float)coef;
		}
		else
		{
			ScrollValueFirst = 0.5f;
		}
		// Each name is the kingdom's name followed by " #" and its id, so id 12 gives "Name #12".
		KingdomName1 = CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId1].Name + " #" + _pair.KingdomId1;
		KingdomName2 = CoreBase.Game.KingdomManager.KingdomsById[_pair.KingdomId2].Name + " #" + _pair.KingdomId2;
	}
	#endregion
}
