/*
 * Shows the rating competition from CoreBase.Game.User.CompetitionRating as two sides: the
 * player's kingdom and the opposing kingdom. OwnKingdomsPair must have entries at index 0 and 1.
 * CreateControls picks index _myId as the player's pair and reads KingdomId1 and KingdomPoints1
 * from it. It reads KingdomId2 and KingdomPoints2 from the other pair at 1 - _myId. The click
 * handlers repeat that indexing to open a kingdom location dialog, and the press handlers set a
 * click-effect flag while a side is held.
 */
using Data;
using System;
using UnityEngine;

public class KingdomsCompetitionRatingInfoBlock : DynamicControl
{
	private CompetitionData _competitionData;

	/// <summary>
	/// Always 0 or 1. It selects the player's entry in OwnKingdomsPair, while 1 - _myId selects the
	/// opponent's.
	/// </summary>
	private int _myId;

	/// <summary>
	/// Each EZData property backs a getter that exposes it for binding and a value property that
	/// reads or writes through it.
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateKingdomIcon1Property = new EZData.Property<UnityEngine.Texture2D>();

	private readonly EZData.Property<UnityEngine.Texture2D> _privateKingdomIcon2Property = new EZData.Property<UnityEngine.Texture2D>();

	private readonly EZData.Property<string> _privateKingdomPoints1Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomPoints2Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomName1Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomDescription1Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomName2Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomDescription2Property = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateClickEffectEnable1Property = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateClickEffectEnable2Property = new EZData.Property<bool>();

	private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();

	private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

	public EZData.Property<UnityEngine.Texture2D> KingdomIcon1Property
	{
		get
		{
			return this._privateKingdomIcon1Property;
		}
	}

	public UnityEngine.Texture2D KingdomIcon1
	{
		get
		{
			return this.KingdomIcon1Property.GetValue();
		}
		set
		{
			this.KingdomIcon1Property.SetValue(value);
		}
	}

	public EZData.Property<UnityEngine.Texture2D> KingdomIcon2Property
	{
		get
		{
			return this._privateKingdomIcon2Property;
		}
	}

	public UnityEngine.Texture2D KingdomIcon2
	{
		get
		{
			return this.KingdomIcon2Property.GetValue();
		}
		set
		{
			this.KingdomIcon2Property.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomPoints1Property
	{
		get
		{
			return this._privateKingdomPoints1Property;
		}
	}

	public string KingdomPoints1
	{
		get
		{
			return this.KingdomPoints1Property.GetValue();
		}
		set
		{
			this.KingdomPoints1Property.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomPoints2Property
	{
		get
		{
			return this._privateKingdomPoints2Property;
		}
	}

	public string KingdomPoints2
	{
		get
		{
			return this.KingdomPoints2Property.GetValue();
		}
		set
		{
			this.KingdomPoints2Property.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomName1Property
	{
		get
		{
			return this._privateKingdomName1Property;
		}
	}

	public string KingdomName1
	{
		get
		{
			return this.KingdomName1Property.GetValue();
		}
		set
		{
			this.KingdomName1Property.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomDescription1Property
	{
		get
		{
			return this._privateKingdomDescription1Property;
		}
	}

	public string KingdomDescription1
	{
		get
		{
			return this.KingdomDescription1Property.GetValue();
		}
		set
		{
			this.KingdomDescription1Property.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomName2Property
	{
		get
		{
			return this._privateKingdomName2Property;
		}
	}

	public string KingdomName2
	{
		get
		{
			return this.KingdomName2Property.GetValue();
		}
		set
		{
			this.KingdomName2Property.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomDescription2Property
	{
		get
		{
			return this._privateKingdomDescription2Property;
		}
	}

	public string KingdomDescription2
	{
		get
		{
			return this.KingdomDescription2Property.GetValue();
		}
		set
		{
			this.KingdomDescription2Property.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnable1Property
	{
		get
		{
			return this._privateClickEffectEnable1Property;
		}
	}

	public bool ClickEffectEnable1
	{
		get
		{
			return this.ClickEffectEnable1Property.GetValue();
		}
		set
		{
			this.ClickEffectEnable1Property.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnable2Property
	{
		get
		{
			return this._privateClickEffectEnable2Property;
		}
	}

	public bool ClickEffectEnable2
	{
		get
		{
			return this.ClickEffectEnable2Property.GetValue();
		}
		set
		{
			this.ClickEffectEnable2Property.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValueFirstProperty
	{
		get
		{
			return this._privateScrollValueFirstProperty;
		}
	}

	public float ScrollValueFirst
	{
		get
		{
			return this.ScrollValueFirstProperty.GetValue();
		}
		set
		{
			this.ScrollValueFirstProperty.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValueSecondProperty
	{
		get
		{
			return this._privateScrollValueSecondProperty;
		}
	}

	public float ScrollValueSecond
	{
		get
		{
			return this.ScrollValueSecondProperty.GetValue();
		}
		set
		{
			this.ScrollValueSecondProperty.SetValue(value);
		}
	}

	public KingdomsCompetitionRatingInfoBlock() : base("Competitions/Kingdom/KingdomsCompetitionRatingInfoBlock")
	{
	}

	public void KingdomClick1()
	{
		// Nothing happens before CreateControls has set _competitionData.
		if (this._competitionData == null)
		{
			return;
		}
		// Side 1 is KingdomId1 of the player's own pair, the same id CreateControls uses for the
		// icon and name.
		Data.KingdomData kingdomData = CoreBase.Game.KingdomManager.KingdomsById[this._competitionData.OwnKingdomsPair[this._myId].KingdomId1];
		PanelManager.ShowKingdomLocationDialog(kingdomData);
	}

	/// <summary>
	/// The flag is true only while side 1 is held, so the bound click effect follows the press.
	/// </summary>
	public void OnPressStart1()
	{
		this.ClickEffectEnable1 = true;
	}

	public void OnPressEnd1()
	{
		this.ClickEffectEnable1 = false;
	}

	public void KingdomClick2()
	{
		if (this._competitionData == null)
		{
			return;
		}
		// The opponent is KingdomId2 of the other pair. If KingdomsById lacks that id the click is
		// ignored, which matches the empty name and unset icon from CreateControls.
		if (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(this._competitionData.OwnKingdomsPair[1 - this._myId].KingdomId2))
		{
			return;
		}
		Data.KingdomData kingdomData = CoreBase.Game.KingdomManager.KingdomsById[this._competitionData.OwnKingdomsPair[1 - this._myId].KingdomId2];
		PanelManager.ShowKingdomLocationDialog(kingdomData);
	}

	public void OnPressStart2()
	{
		this.ClickEffectEnable2 = true;
	}

	public void OnPressEnd2()
	{
		this.ClickEffectEnable2 = false;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._competitionData = CoreBase.Game.User.CompetitionRating;
		// Starts at 1 and becomes 0 only when pair 0's KingdomId1 equals the player's kingdom. The
		// player's kingdom is the city's KingdomId without a phantom, or the phantom's Point.Z
		// with one. Example: pair 0 has KingdomId1 5 and the city is in kingdom 5, so _myId is 0
		// and side 2 reads pair 1.
		this._myId = 1;
		if ((CoreBase.Game.User.CurrentCity.CityPhantom == null && this._competitionData.OwnKingdomsPair[0].KingdomId1 == CoreBase.Game.User.CurrentCity.KingdomId) || (CoreBase.Game.User.CurrentCity.CityPhantom != null && this._competitionData.OwnKingdomsPair[0].KingdomId1 == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z))
		{
			this._myId = 0;
		}
		CompetitionKingdomsPair competitionKingdomsPair = this._competitionData.OwnKingdomsPair[this._myId];
		CompetitionKingdomsPair competitionKingdomsPair2 = this._competitionData.OwnKingdomsPair[1 - this._myId];
		// There is no ContainsKey check here, so the player's kingdom id must be in KingdomsById.
		// The opponent's icon is set only when its id is found.
		DictionaryInfo.Wonder wonderById = DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[competitionKingdomsPair.KingdomId1].WonderType);
		this.SetImage(this.KingdomIcon1Property, wonderById.WonderMapIcon, false);
		if (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(competitionKingdomsPair2.KingdomId2))
		{
			DictionaryInfo.Wonder wonderById2 = DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[competitionKingdomsPair2.KingdomId2].WonderType);
			this.SetImage(this.KingdomIcon2Property, wonderById2.WonderMapIcon, false);
		}
		// Points are rounded to whole numbers and formatted with "," as the separator.
		this.KingdomPoints1 = Helper.FormatNumberWithSeparator(System.Math.Round(competitionKingdomsPair.KingdomPoints1), ",", false);
		this.KingdomPoints2 = Helper.FormatNumberWithSeparator(System.Math.Round(competitionKingdomsPair2.KingdomPoints2), ",", false);
		// The first bar gets the player's share of the total, rounded to two places: 450 and 150
		// give 450 / 600 = 0.75. A total of zero or less gives 0.5 without dividing.
		double num = competitionKingdomsPair.KingdomPoints1 + competitionKingdomsPair2.KingdomPoints2;
		// The second bar is 1 in both branches; only the first bar follows the score.
		this.ScrollValueSecond = 1f;
		if (num > 0.0)
		{
			double num2 = System.Math.Round(competitionKingdomsPair.KingdomPoints1 / num, 2);
			this.SetScrollsValue((float)num2);
		}
		else
		{
			this.SetScrollsValue(0.5f);
		}
		this.KingdomName1 = CoreBase.Game.KingdomManager.KingdomsById[competitionKingdomsPair.KingdomId1].Name + " #" + competitionKingdomsPair.KingdomId1;
		// An opponent missing from KingdomsById gets an empty name instead of a failed lookup.
		this.KingdomName2 = (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(competitionKingdomsPair2.KingdomId2) ? (CoreBase.Game.KingdomManager.KingdomsById[competitionKingdomsPair2.KingdomId2].Name + " #" + competitionKingdomsPair2.KingdomId2) : string.Empty);
		// The descriptions are fixed labels from Language.KingdomsWar and do not depend on which
		// pair is the player's.
		this.KingdomDescription1 = Language.KingdomsWar.YourKingdom;
		this.KingdomDescription2 = Language.KingdomsWar.OpponentKingdom;
	}

	/// <summary>
	/// Derived blocks can override this to place the share differently; the base sets
	/// ScrollValueFirst only.
	/// </summary>
	protected virtual void SetScrollsValue(float value)
	{
		this.ScrollValueFirst = value;
	}
}
