/*
 * A tile for one watchtower bonus, exposing its texts and display state as EZData properties that
 * wrap private backing fields. Its state is derived from the watchtower level in the user's
 * current city. The state is computed in the constructor and again on each building change or
 * queue change. Clean removes both event subscriptions.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class SentinelBuildingInfoTile : DynamicControl
{

    // Левый уровень в открытом бонусе
    private readonly int _minLevel;
    // Правый уровень в открытом бонусе
    private readonly int _maxLevel;

    private readonly EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateBonusTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateInfoLayerVisibleProperty = new EZData.Property<bool>();

    public SentinelBuildingInfoTile(string bonus, string level, int minLevel, int maxLevel) : base("SentinelBuildingInfo/SentinelInfoTile")
    {
        _minLevel = minLevel;
        _maxLevel = maxLevel;

        BonusText = bonus;
        LevelText = level;

        UpdateItem();

        // Both subscriptions are removed in Clean.
        CoreBase.Game.BuildingManager.Changed += BuildingChanged;
        CoreBase.Game.BuildingManager.QueueChanged += BuildingChanged;
    }

	/// <summary>
	/// The property objects are exposed for binding, and each plain getter and setter reads and
	/// writes through them.
	/// </summary>
	public EZData.Property<bool> EnabledProperty {
		get {
			return _privateEnabledProperty;
		}
	}

	public bool Enabled {
		get {
			return EnabledProperty.GetValue ();
		}
		set {
			EnabledProperty.SetValue (value);
		}
	}

	public EZData.Property<bool> SelectedProperty {
		get {
			return _privateSelectedProperty;
		}
	}

	public bool Selected {
		get {
			return SelectedProperty.GetValue ();
		}
		set {
			SelectedProperty.SetValue (value);
		}
	}

	public EZData.Property<string> BonusTextProperty {
		get {
			return _privateBonusTextProperty;
		}
	}

	public string BonusText {
		get {
			return BonusTextProperty.GetValue ();
		}
		set {
			BonusTextProperty.SetValue (value);
		}
	}

	public EZData.Property<string> LevelTextProperty {
		get {
			return _privateLevelTextProperty;
		}
	}

	public string LevelText {
		get {
			return LevelTextProperty.GetValue ();
		}
		set {
			LevelTextProperty.SetValue (value);
		}
	}

	public EZData.Property<bool> InfoLayerVisibleProperty {
		get {
			return _privateInfoLayerVisibleProperty;
		}
	}

	public bool InfoLayerVisible {
		get {
			return InfoLayerVisibleProperty.GetValue ();
		}
		set {
			InfoLayerVisibleProperty.SetValue (value);
		}
	}

	public override void Clean ()
    {
        base.Clean();

        CoreBase.Game.BuildingManager.Changed -= BuildingChanged;
        CoreBase.Game.BuildingManager.QueueChanged -= BuildingChanged;
    }

    private void BuildingChanged(UpdateTypes updateType, int changeId, List<string> cityUpdateLog)
    {
        UpdateItem();
    }

    /// <summary>
    /// Example for range 5 to 6: level 7 gives Enabled and not Selected, level 5 or 6 gives both
    /// true, and level 4 gives both false. InfoLayerVisible always mirrors Enabled. The city is
    /// CurrentCityId, not one passed in.
    /// </summary>
    private void UpdateItem()
    {
        Data.BuildingData watchtowerData = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, CoreBase.Game.User.CurrentCityId);

        // Если уровень высокий (в открытом бонусе), то выделяем тайл при помощи вектора
        if (watchtowerData.Level > _maxLevel)
        {
            Enabled = true;
            Selected = false;
        }
        // Если уровень равен одному из левый/правый, то выделяем тайл
        else if (watchtowerData.Level >= _minLevel && watchtowerData.Level <= _maxLevel)
        {
            Enabled = true;
            Selected = true;
        }
        // Если уровень ниже, то оставляем тайл в таком же виде
        else
        {
            Enabled = false;
            Selected = false;
        }

        // Убираем черный слой
        InfoLayerVisible = Enabled;
    }
}
