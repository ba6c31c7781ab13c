/*
 * Shows the opened kingdom competition as a head-to-head: the player's kingdom is side 1 and the
 * opponent is side 2, each with a wonder icon, a name with its id and rounded points, plus a share
 * value for the first bar. CreateControls reads CoreBase.Game.User.CompetitionOpened, decides
 * which half of the info pair belongs to the player, and fills the bindable properties in one
 * pass. The click handlers reuse the ids chosen there to open a kingdom location dialog. The press
 * handlers set a click-effect flag while a side is held.
 */
using System;

public class KingdomsCompetitionPointsBlock : DynamicControl
{
	private CompetitionData _competitionData;

	/// <summary>
	/// Both hold an id and points copied from the info pair. KingdomData is a struct, so
	/// CreateControls updates them by assigning fields on these stored values.
	/// </summary>
	private KingdomsCompetitionPointsBlock.KingdomData _myKingdom;

	private KingdomsCompetitionPointsBlock.KingdomData _enemyKingdom;

	/// <summary>
	/// Each EZData property backs two public members: one exposes the property object for binding,
	/// the other reads or writes its value.
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateKingdomIcon1Property = new EZData.Property<UnityEngine.Texture2D>();

	private readonly EZData.Property<UnityEngine.Texture2D> _privateKingdomIcon2Property = new EZData.Property<UnityEngine.Texture2D>();

	private readonly EZData.Property<string> _privateKingdomPoints1Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomPoints2Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomName1Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomName2Property = new EZData.Property<string>();

	private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();

	private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

	private readonly EZData.Property<bool> _privateClickEffectEnable1Property = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateClickEffectEnable2Property = new EZData.Property<bool>();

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

	public KingdomsCompetitionPointsBlock() : base("Competitions/Kingdom/KingdomsCompetitionPointsBlock")
	{
	}

	public void KingdomClick1()
	{
		// _competitionData is only set in CreateControls, so a click before that does nothing.
		if (this._competitionData == null)
		{
			return;
		}
		// Uses the id picked in CreateControls for the player's side.
		Data.KingdomData kingdomData = CoreBase.Game.KingdomManager.KingdomsById[this._myKingdom.Id];
		PanelManager.ShowKingdomLocationDialog(kingdomData);
	}

	/// <summary>
	/// The flag is true from press start to press end, so the bound click effect shows only while
	/// side 1 is held.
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
		// As with the icon and name in CreateControls, this lookup is guarded by ContainsKey.
		if (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(this._enemyKingdom.Id))
		{
			return;
		}
		Data.KingdomData kingdomData = CoreBase.Game.KingdomManager.KingdomsById[this._enemyKingdom.Id];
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
		this._competitionData = CoreBase.Game.User.CompetitionOpened;
		// The defaults assume the player belongs to KingdomId2, making KingdomId1 the enemy. The
		// check below swaps both when KingdomId1 is the player's.
		this._myKingdom = new KingdomsCompetitionPointsBlock.KingdomData
		{
			Id = this._competitionData.InfoPair.KingdomId2,
			Points = this._competitionData.InfoPair.KingdomPoints2
		};
		this._enemyKingdom = new KingdomsCompetitionPointsBlock.KingdomData
		{
			Id = this._competitionData.InfoPair.KingdomId1,
			Points = this._competitionData.InfoPair.KingdomPoints1
		};
		// The player's kingdom is the current city's KingdomId, or the Point.Z of its CityPhantom
		// when one exists. Example: with KingdomId1 7, KingdomId2 12 and the city in kingdom 7
		// with no phantom, side 1 shows kingdom 7.
		if ((CoreBase.Game.User.CurrentCity.CityPhantom == null && this._competitionData.InfoPair.KingdomId1 == CoreBase.Game.User.CurrentCity.KingdomId) || (CoreBase.Game.User.CurrentCity.CityPhantom != null && this._competitionData.InfoPair.KingdomId1 == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z))
		{
			this._myKingdom.Id = this._competitionData.InfoPair.KingdomId1;
			this._myKingdom.Points = this._competitionData.InfoPair.KingdomPoints1;
			this._enemyKingdom.Id = this._competitionData.InfoPair.KingdomId2;
			this._enemyKingdom.Points = this._competitionData.InfoPair.KingdomPoints2;
		}
		// The own kingdom's lookup has no ContainsKey check, so its id must be present in
		// KingdomsById. The enemy side below is skipped when its id is absent, which leaves its
		// icon and name unset.
		DictionaryInfo.Wonder wonderById = DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[this._myKingdom.Id].WonderType);
		this.SetImage(this.KingdomIcon1Property, wonderById.WonderMapIcon, false);
		// The name is the kingdom name, then " #", then the id; kingdom North with id 7 gives
		// "North #7".
		this.KingdomName1 = CoreBase.Game.KingdomManager.KingdomsById[this._myKingdom.Id].Name + " #" + this._myKingdom.Id;
		if (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(this._enemyKingdom.Id))
		{
			DictionaryInfo.Wonder wonderById2 = DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[this._enemyKingdom.Id].WonderType);
			this.SetImage(this.KingdomIcon2Property, wonderById2.WonderMapIcon, false);
			this.KingdomName2 = CoreBase.Game.KingdomManager.KingdomsById[this._enemyKingdom.Id].Name + " #" + this._enemyKingdom.Id;
		}
		// Points are rounded to whole numbers before formatting with "," as the separator, so
		// 12345.6 becomes 12346 first.
		this.KingdomPoints1 = Helper.FormatNumberWithSeparator(System.Math.Round(this._myKingdom.Points), ",", false);
		this.KingdomPoints2 = Helper.FormatNumberWithSeparator(System.Math.Round(this._enemyKingdom.Points), ",", false);
		// The first bar gets the player's share of the combined points, rounded to two places. For
		// example, 300 and 100 give 300 / 400 = 0.75, and 1 and 2 give 0.33. A total of zero or
		// less skips the division and sets an even 0.5.
		double num = this._myKingdom.Points + this._enemyKingdom.Points;
		// The second bar is set to 1 in both branches; only the first one follows the score.
		this.ScrollValueSecond = 1f;
		if (num > 0.0)
		{
			double num2 = System.Math.Round(this._myKingdom.Points / num, 2);
			this.SetScrollsValue((float)num2);
		}
		else
		{
			this.SetScrollsValue(0.5f);
		}
	}

	/// <summary>
	/// Derived blocks can override this to place the share differently; the base sets
	/// ScrollValueFirst only.
	/// </summary>
	protected virtual void SetScrollsValue(float value)
	{
		this.ScrollValueFirst = value;
	}

	private struct KingdomData
	{
		public int Id;

		public double Points;
	}
}
