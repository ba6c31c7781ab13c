/*
 * Lets the player pick the quality tier of the material assigned to one crafting slot. The
 * caller's slot-to-selection dictionary is shared, so a tier click writes straight into the entry
 * for this slot and then raises MaterialSelected. CreateControls shows the current choice,
 * positions the popup and calls UpdateTiles, which, for each tier the user owns of that material,
 * takes away the copies already chosen in other slots to decide whether the tile is enabled and
 * what count it shows. Each displayed value sits in an EZData Property for binding, and the plain
 * properties read and write through it.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class SelectMaterialDialog : DynamicControl
{
	/// <summary>
	/// Slot this dialog edits; it must be a key of _selected, or every _selected[_slot] lookup
	/// throws KeyNotFoundException.
	/// </summary>
	private readonly MaterialSlot _slot;
	/// <summary>
	/// The caller's own dictionary: tier clicks change its CraftSelectedMaterial entries directly,
	/// and other slots' entries are read to count copies in use.
	/// </summary>
	private readonly Dictionary<MaterialSlot, CraftSelectedMaterial> _selected;

	/// <summary>
	/// Popup position for binding; CreateControls fills it through the overridable SetPosition.
	/// </summary>
	private readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();
	/// <summary>
	/// Background for the chosen tier row, loaded from
	/// "materialClassBackground/material_background" followed by the row number.
	/// </summary>
	private readonly Property<Texture2D> _privateSelectedMaterialClassProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateSelectedImageProperty = new Property<Texture2D>();
	/// <summary>
	/// The click handlers number rows Simple 1, Usual 2, Unusual 3, Magic 4, Epic 5, Legendary 6,
	/// while CreateControls uses the integer value of the stored ClassType.
	/// </summary>
	private readonly Property<int> _privateLineSelectedProperty = new Property<int>();
	/// <summary>
	/// Integer value of the edited slot, exposed so bound widgets can tell slots apart.
	/// </summary>
	private readonly Property<int> _privateSlotNumberProperty = new Property<int>();
	/// <summary>
	/// Per-tier tile images; SetEnabledByClass loads the material icon into these only for enabled
	/// tiers.
	/// </summary>
	private readonly Property<Texture2D> _privateSimpleMaterialImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateUsualMaterialImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateUnusualMaterialImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateMagicMaterialImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateLegendaryMaterialImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateEpicMaterialImageProperty = new Property<Texture2D>();
	/// <summary>
	/// Per-tier flags set by UpdateTiles; each click handler does nothing while its tier's flag is
	/// false.
	/// </summary>
	private readonly Property<bool> _privateSimpleEnabledProperty = new Property<bool>();
	private readonly Property<bool> _privateUsualEnabledProperty = new Property<bool>();
	private readonly Property<bool> _privateUnusualEnabledProperty = new Property<bool>();
	private readonly Property<bool> _privateMagicEnabledProperty = new Property<bool>();
	private readonly Property<bool> _privateLegendaryEnabledProperty = new Property<bool>();
	private readonly Property<bool> _privateEpicEnabledProperty = new Property<bool>();
	/// <summary>
	/// Per-tier "xN" text showing how many copies of that tier remain for this slot once other
	/// slots' choices are taken away.
	/// </summary>
	private readonly Property<string> _privateSimpleCountProperty = new Property<string>();
	private readonly Property<string> _privateUsualCountProperty = new Property<string>();
	private readonly Property<string> _privateUnusualCountProperty = new Property<string>();
	private readonly Property<string> _privateMagicCountProperty = new Property<string>();
	private readonly Property<string> _privateLegendaryCountProperty = new Property<string>();
	private readonly Property<string> _privateEpicCountProperty = new Property<string>();
	/// <summary>
	/// Per-tier image visibility; SetEnabledByClass always sets it to the same value as the tier's
	/// Enabled flag.
	/// </summary>
	private readonly Property<bool> _privateSimpleMaterialImageVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateUsualMaterialImageVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateUnusualMaterialImageVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateMagicMaterialImageVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateEpicMaterialImageVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateLegendaryMaterialImageVisibleProperty = new Property<bool>();

	public SelectMaterialDialog(MaterialSlot slot, Dictionary<MaterialSlot, CraftSelectedMaterial> selected)
		: base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftSelectMaterial")
	{
		_slot = slot;
		_selected = selected;
	}

	/// <summary>
	/// Raised after a tier is picked or the background is clicked; it carries no arguments, so
	/// listeners read the result from the shared dictionary.
	/// </summary>
	public event EmptyHandler MaterialSelected;

	public Property<Vector3> PositionProperty
	{
		get
		{
			return _privatePositionProperty;
		}
	}

	public Vector3 Position
	{
		get
		{
			return PositionProperty.GetValue();
		}

		set
		{
			PositionProperty.SetValue(value);
		}
	}

	public Property<Texture2D> SelectedMaterialClassProperty
	{
		get
		{
			return _privateSelectedMaterialClassProperty;
		}
	}

	public Texture2D SelectedMaterialClass
	{
		get
		{
			return SelectedMaterialClassProperty.GetValue();
		}

		set
		{
			SelectedMaterialClassProperty.SetValue(value);
		}
	}

	public Property<Texture2D> SelectedImageProperty
	{
		get
		{
			return _privateSelectedImageProperty;
		}
	}

	public Texture2D SelectedImage
	{
		get
		{
			return SelectedImageProperty.GetValue();
		}

		set
		{
			SelectedImageProperty.SetValue(value);
		}
	}

	public Property<int> LineSelectedProperty
	{
		get
		{
			return _privateLineSelectedProperty;
		}
	}

	public int LineSelected
	{
		get
		{
			return LineSelectedProperty.GetValue();
		}

		set
		{
			LineSelectedProperty.SetValue(value);
		}
	}

	public Property<int> SlotNumberProperty
	{
		get
		{
			return _privateSlotNumberProperty;
		}
	}

	public int SlotNumber
	{
		get
		{
			return SlotNumberProperty.GetValue();
		}

		set
		{
			SlotNumberProperty.SetValue(value);
		}
	}

	public Property<Texture2D> SimpleMaterialImageProperty
	{
		get
		{
			return _privateSimpleMaterialImageProperty;
		}
	}

	public Texture2D SimpleMaterialImage
	{
		get
		{
			return SimpleMaterialImageProperty.GetValue();
		}

		set
		{
			SimpleMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> UsualMaterialImageProperty
	{
		get
		{
			return _privateUsualMaterialImageProperty;
		}
	}

	public Texture2D UsualMaterialImage
	{
		get
		{
			return UsualMaterialImageProperty.GetValue();
		}

		set
		{
			UsualMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> UnusualMaterialImageProperty
	{
		get
		{
			return _privateUnusualMaterialImageProperty;
		}
	}

	public Texture2D UnusualMaterialImage
	{
		get
		{
			return UnusualMaterialImageProperty.GetValue();
		}

		set
		{
			UnusualMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> MagicMaterialImageProperty
	{
		get
		{
			return _privateMagicMaterialImageProperty;
		}
	}

	public Texture2D MagicMaterialImage
	{
		get
		{
			return MagicMaterialImageProperty.GetValue();
		}

		set
		{
			MagicMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> LegendaryMaterialImageProperty
	{
		get
		{
			return _privateLegendaryMaterialImageProperty;
		}
	}

	public Texture2D LegendaryMaterialImage
	{
		get
		{
			return LegendaryMaterialImageProperty.GetValue();
		}

		set
		{
			LegendaryMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> EpicMaterialImageProperty
	{
		get
		{
			return _privateEpicMaterialImageProperty;
		}
	}

	public Texture2D EpicMaterialImage
	{
		get
		{
			return EpicMaterialImageProperty.GetValue();
		}

		set
		{
			EpicMaterialImageProperty.SetValue(value);
		}
	}

	public Property<bool> SimpleEnabledProperty
	{
		get
		{
			return _privateSimpleEnabledProperty;
		}
	}

	public bool SimpleEnabled
	{
		get
		{
			return SimpleEnabledProperty.GetValue();
		}

		set
		{
			SimpleEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> UsualEnabledProperty
	{
		get
		{
			return _privateUsualEnabledProperty;
		}
	}

	public bool UsualEnabled
	{
		get
		{
			return UsualEnabledProperty.GetValue();
		}

		set
		{
			UsualEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> UnusualEnabledProperty
	{
		get
		{
			return _privateUnusualEnabledProperty;
		}
	}

	public bool UnusualEnabled
	{
		get
		{
			return UnusualEnabledProperty.GetValue();
		}

		set
		{
			UnusualEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> MagicEnabledProperty
	{
		get
		{
			return _privateMagicEnabledProperty;
		}
	}

	public bool MagicEnabled
	{
		get
		{
			return MagicEnabledProperty.GetValue();
		}

		set
		{
			MagicEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> LegendaryEnabledProperty
	{
		get
		{
			return _privateLegendaryEnabledProperty;
		}
	}

	public bool LegendaryEnabled
	{
		get
		{
			return LegendaryEnabledProperty.GetValue();
		}

		set
		{
			LegendaryEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> EpicEnabledProperty
	{
		get
		{
			return _privateEpicEnabledProperty;
		}
	}

	public bool EpicEnabled
	{
		get
		{
			return EpicEnabledProperty.GetValue();
		}

		set
		{
			EpicEnabledProperty.SetValue(value);
		}
	}

	public Property<string> SimpleCountProperty
	{
		get
		{
			return _privateSimpleCountProperty;
		}
	}

	public string SimpleCount
	{
		get
		{
			return SimpleCountProperty.GetValue();
		}

		set
		{
			SimpleCountProperty.SetValue(value);
		}
	}

	public Property<string> UsualCountProperty
	{
		get
		{
			return _privateUsualCountProperty;
		}
	}

	public string UsualCount
	{
		get
		{
			return UsualCountProperty.GetValue();
		}

		set
		{
			UsualCountProperty.SetValue(value);
		}
	}

	public Property<string> UnusualCountProperty
	{
		get
		{
			return _privateUnusualCountProperty;
		}
	}

	public string UnusualCount
	{
		get
		{
			return UnusualCountProperty.GetValue();
		}

		set
		{
			UnusualCountProperty.SetValue(value);
		}
	}

	public Property<string> MagicCountProperty
	{
		get
		{
			return _privateMagicCountProperty;
		}
	}

	public string MagicCount
	{
		get
		{
			return MagicCountProperty.GetValue();
		}

		set
		{
			MagicCountProperty.SetValue(value);
		}
	}

	public Property<string> LegendaryCountProperty
	{
		get
		{
			return _privateLegendaryCountProperty;
		}
	}

	public string LegendaryCount
	{
		get
		{
			return LegendaryCountProperty.GetValue();
		}

		set
		{
			LegendaryCountProperty.SetValue(value);
		}
	}

	public Property<string> EpicCountProperty
	{
		get
		{
			return _privateEpicCountProperty;
		}
	}

	public string EpicCount
	{
		get
		{
			return EpicCountProperty.GetValue();
		}

		set
		{
			EpicCountProperty.SetValue(value);
		}
	}

	public Property<bool> SimpleMaterialImageVisibleProperty
	{
		get
		{
			return _privateSimpleMaterialImageVisibleProperty;
		}
	}

	public bool SimpleMaterialImageVisible
	{
		get
		{
			return SimpleMaterialImageVisibleProperty.GetValue();
		}

		set
		{
			SimpleMaterialImageVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> UsualMaterialImageVisibleProperty
	{
		get
		{
			return _privateUsualMaterialImageVisibleProperty;
		}
	}

	public bool UsualMaterialImageVisible
	{
		get
		{
			return UsualMaterialImageVisibleProperty.GetValue();
		}

		set
		{
			UsualMaterialImageVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> UnusualMaterialImageVisibleProperty
	{
		get
		{
			return _privateUnusualMaterialImageVisibleProperty;
		}
	}

	public bool UnusualMaterialImageVisible
	{
		get
		{
			return UnusualMaterialImageVisibleProperty.GetValue();
		}

		set
		{
			UnusualMaterialImageVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> MagicMaterialImageVisibleProperty
	{
		get
		{
			return _privateMagicMaterialImageVisibleProperty;
		}
	}

	public bool MagicMaterialImageVisible
	{
		get
		{
			return MagicMaterialImageVisibleProperty.GetValue();
		}

		set
		{
			MagicMaterialImageVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> EpicMaterialImageVisibleProperty
	{
		get
		{
			return _privateEpicMaterialImageVisibleProperty;
		}
	}

	public bool EpicMaterialImageVisible
	{
		get
		{
			return EpicMaterialImageVisibleProperty.GetValue();
		}

		set
		{
			EpicMaterialImageVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> LegendaryMaterialImageVisibleProperty
	{
		get
		{
			return _privateLegendaryMaterialImageVisibleProperty;
		}
	}

	public bool LegendaryMaterialImageVisible
	{
		get
		{
			return LegendaryMaterialImageVisibleProperty.GetValue();
		}

		set
		{
			LegendaryMaterialImageVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Ignored unless UpdateTiles enabled the tier. It highlights row 1, loads its background,
	/// stores Simple in this slot's shared entry and then notifies listeners; the tile counts are
	/// not recomputed here.
	/// </summary>
	public virtual void SimpleClick()
	{
		if (SimpleEnabled)
		{
			LineSelected = 1;
			SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 1);

			_selected[_slot].ClassType = MaterialClassType.Simple;

			if (MaterialSelected != null)
			{
				MaterialSelected();
			}
		}
	}

	/// <summary>
	/// Raises MaterialSelected without touching the selection, so listeners see this slot's entry
	/// unchanged.
	/// </summary>
	public void BackgroundClick()
	{
		if (MaterialSelected != null)
		{
			MaterialSelected();
		}
	}

	/// <summary>
	/// Same steps as SimpleClick, for row 2 and the Usual tier, and only when UsualEnabled is true.
	/// </summary>
	public virtual void UsualClick()
	{
		if (UsualEnabled)
		{
			LineSelected = 2;
			SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 2);

			_selected[_slot].ClassType = MaterialClassType.Usual;

			if (MaterialSelected != null)
			{
				MaterialSelected();
			}
		}
	}

	/// <summary>
	/// Same steps as SimpleClick, for row 3 and the Unusual tier.
	/// </summary>
	public virtual void UnusualClick()
	{
		if (UnusualEnabled)
		{
			LineSelected = 3;
			SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 3);

			_selected[_slot].ClassType = MaterialClassType.Unusual;

			if (MaterialSelected != null)
			{
				MaterialSelected();
			}
		}
	}

	/// <summary>
	/// Same steps as SimpleClick, for row 4 and the Magic tier.
	/// </summary>
	public virtual void MagicClick()
	{
		if (MagicEnabled)
		{
			LineSelected = 4;
			SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 4);

			_selected[_slot].ClassType = MaterialClassType.Magic;

			if (MaterialSelected != null)
			{
				MaterialSelected();
			}
		}
	}

	/// <summary>
	/// Same steps as SimpleClick, for row 5 and the Epic tier.
	/// </summary>
	public virtual void EpicClick()
	{
		if (EpicEnabled)
		{
			LineSelected = 5;
			SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 5);

			_selected[_slot].ClassType = MaterialClassType.Epic;

			if (MaterialSelected != null)
			{
				MaterialSelected();
			}
		}
	}

	/// <summary>
	/// Same steps as SimpleClick, for row 6 and the Legendary tier.
	/// </summary>
	public virtual void LegendaryClick()
	{
		if (LegendaryEnabled)
		{
			LineSelected = 6;
			SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 6);

			_selected[_slot].ClassType = MaterialClassType.Legendary;

			if (MaterialSelected != null)
			{
				MaterialSelected();
			}
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// The row highlight and the background path both use the stored tier's integer value, e.g.
		// a value of 3 loads material_background3.
		LineSelected = (int)_selected[_slot].ClassType;
		SlotNumber = (int)_slot;
		SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + (int)_selected[_slot].ClassType);
		// Icon of the slot's current material; its MaterialId must be a key of the game
		// dictionary's Materials, or the lookup fails.
		SetImage(SelectedImageProperty, CoreBase.Game.Dictionary.Materials[_selected[_slot].MaterialId].Icon);

		// The position is set before the parent is updated, and the tiles are filled last.
		SetPosition();
		Parent.Update();

		UpdateTiles();
	}

	/// <summary>
	/// Default popup position; subclasses override this to place the popup elsewhere.
	/// </summary>
	protected virtual void SetPosition()
	{
		Position = new Vector3(0, -439, 0);
	}

	private void UpdateTiles()
	{
		// The user's owned materials keyed by material id; the slot's MaterialId must be present
		// for the lookup in the loop below.
		Dictionary<int, Data.MaterialData> materials = CoreBase.Game.User.Materials;

		// All counts start at x0, because the loop only reaches tiers listed in the user's
		// Classes; unlisted tiers keep x0 and whatever Enabled and visible values they already
		// had.
		SimpleCount = "x" + 0;
		UsualCount = "x" + 0;
		UnusualCount = "x" + 0;
		MagicCount = "x" + 0;
		LegendaryCount = "x" + 0;
		EpicCount = "x" + 0;

		// Classes maps each tier to the number of copies the user owns; each listed tier is
		// checked against the other slots' choices.
		foreach (KeyValuePair<MaterialClassType, int> classAndCount in materials[_selected[_slot].MaterialId].Classes)
		{
			int selectedInMaterialSlotsCount = 0;

			foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> s in _selected)
			{
				// Counts other slots holding the same material at this tier. This slot's own use
				// of its chosen tier is never counted, because it returns to the pool.
				// Example: 3 owned, two other slots use it, gives x1.
				if (s.Value.MaterialId == _selected[_slot].MaterialId && s.Value.ClassType == classAndCount.Key && s.Key != _slot)
				{
					++selectedInMaterialSlotsCount;
				}
			}

			// A tier is disabled when none are owned or other slots already use every copy; e.g. 2
			// owned and 2 used elsewhere gives disabled with x0, while 2 owned and 1 used gives
			// enabled with x1.
			if (selectedInMaterialSlotsCount >= classAndCount.Value || classAndCount.Value == 0)
			{
				SetEnabledByClass(false, classAndCount.Key, 0);
			}
			else
			{
				SetEnabledByClass(true, classAndCount.Key, classAndCount.Value - selectedInMaterialSlotsCount);
			}
		}
	}

	/// <summary>
	/// Sets one tier's Enabled flag, "xN" text and image visibility together; the icon is loaded
	/// only when enabled, so a disabled tile keeps any earlier texture but is hidden. A tier
	/// outside the six cases changes nothing.
	/// </summary>
	private void SetEnabledByClass(bool enabled, MaterialClassType classType, int count)
	{
		switch (classType)
		{
			case MaterialClassType.Simple:
			{
				SimpleEnabled = enabled;
				SimpleCount = "x" + count;
				SimpleMaterialImageVisible = enabled;

				if (enabled)
				{
					SetImage(SimpleMaterialImageProperty, CoreBase.Game.Dictionary.Materials[_selected[_slot].MaterialId].Icon);
				}

				break;
			}
			case MaterialClassType.Usual:
			{
				UsualEnabled = enabled;
				UsualCount = "x" + count;
				UsualMaterialImageVisible = enabled;

				if (enabled)
				{
					SetImage(UsualMaterialImageProperty, CoreBase.Game.Dictionary.Materials[_selected[_slot].MaterialId].Icon);
				}

				break;
			}
			case MaterialClassType.Unusual:
			{
				UnusualEnabled = enabled;
				UnusualCount = "x" + count;
				UnusualMaterialImageVisible = enabled;

				if (enabled)
				{
					SetImage(UnusualMaterialImageProperty, CoreBase.Game.Dictionary.Materials[_selected[_slot].MaterialId].Icon);
				}

				break;
			}
			case MaterialClassType.Magic:
			{
				MagicEnabled = enabled;
				MagicCount = "x" + count;
				MagicMaterialImageVisible = enabled;

				if (enabled)
				{
					SetImage(MagicMaterialImageProperty, CoreBase.Game.Dictionary.Materials[_selected[_slot].MaterialId].Icon);
				}

				break;
			}
			case MaterialClassType.Legendary:
			{
				LegendaryEnabled = enabled;
				LegendaryCount = "x" + count;
				LegendaryMaterialImageVisible = enabled;

				if (enabled)
				{
					SetImage(LegendaryMaterialImageProperty, CoreBase.Game.Dictionary.Materials[_selected[_slot].MaterialId].Icon);
				}

				break;
			}
			case MaterialClassType.Epic:
			{
				EpicEnabled = enabled;
				EpicCount = "x" + count;
				EpicMaterialImageVisible = enabled;

				if (enabled)
				{
					SetImage(EpicMaterialImageProperty, CoreBase.Game.Dictionary.Materials[_selected[_slot].MaterialId].Icon);
				}

				break;
			}
		}
	}
}
