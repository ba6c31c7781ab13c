/*
 * Holds one recipe slot's state as bindable EZData properties for the CraftItemMaterial prefab:
 * name, enabled flag, icon texture, material id and class. The icon path is stored on
 * construction, and the texture is only set when CreateControls runs. UpdateMaterial reuses an
 * existing control for another slot, sets the texture at once and raises Updated so listeners can
 * refresh.
 */
using EZData;
using SimpleJson;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class CraftArmorItemMaterial : DynamicControl
{
	private JSONNode jSONNode;

	private MaterialClassType quality;

	private string _iconPath;

	public int MaterialId;

	public MaterialClassType ClassType;

	private readonly Property<int> _privateMaterialQualityProperty = new Property<int>();

	private readonly Property<bool> _privateEnabledProperty = new Property<bool>();

	private readonly Property<string> _privateMaterialNameProperty = new Property<string>();

	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();

	/// <summary>
	/// Raised only at the end of UpdateMaterial, after all fields and the icon are set.
	/// </summary>
	public EmptyHandler Updated;

	public Property<int> MaterialQualityProperty
	{
		get
		{
			return this._privateMaterialQualityProperty;
		}
	}

	public int MaterialQuality
	{
		get
		{
			return this.MaterialQualityProperty.GetValue();
		}
		set
		{
			this.MaterialQualityProperty.SetValue(value);
		}
	}

	public Property<bool> EnabledProperty
	{
		get
		{
			return this._privateEnabledProperty;
		}
	}

	public bool Enabled
	{
		get
		{
			return this.EnabledProperty.GetValue();
		}
		set
		{
			this.EnabledProperty.SetValue(value);
		}
	}

	public Property<string> MaterialNameProperty
	{
		get
		{
			return this._privateMaterialNameProperty;
		}
	}

	public string MaterialName
	{
		get
		{
			return this.MaterialNameProperty.GetValue();
		}
		set
		{
			this.MaterialNameProperty.SetValue(value);
		}
	}

	public Property<Texture2D> IconProperty
	{
		get
		{
			return this._privateIconProperty;
		}
	}

	public Texture2D Icon
	{
		get
		{
			return this.IconProperty.GetValue();
		}
		set
		{
			this.IconProperty.SetValue(value);
		}
	}

	public Property<Texture2D> MaterialClassProperty
	{
		get
		{
			return this._privateMaterialClassProperty;
		}
	}

	public Texture2D MaterialClass
	{
		get
		{
			return this.MaterialClassProperty.GetValue();
		}
		set
		{
			this.MaterialClassProperty.SetValue(value);
		}
	}

	public string IconPath
	{
		get
		{
			return this._iconPath;
		}
	}

	/// <summary>
	/// Only the path is kept here, and the icon texture waits for CreateControls.
	/// </summary>
	public CraftArmorItemMaterial(string materialName, bool enabled, string icon, int materialId, MaterialClassType classType) : base("BuildingsPanel/Blacksmith/Craft/CraftItemMaterial")
	{
		this.MaterialId = materialId;
		this.ClassType = classType;
		this.MaterialName = materialName;
		this.Enabled = enabled;
		this._iconPath = icon;
	}

	/// <summary>
	/// The type argument is stored as MaterialId.
	/// </summary>
	public void UpdateMaterial(string materialName, bool enabled, string icon, int type, MaterialClassType classType)
	{
		this.MaterialName = materialName;
		this.MaterialId = type;
		this.ClassType = classType;
		this.Enabled = enabled;
		this._iconPath = icon;
		// Unlike in the constructor, the icon is applied immediately here.
		base.SetImage(this.IconProperty, this._iconPath, false);
		if (this.Updated != null)
		{
			this.Updated();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Runs after the base builds the prefab controls, so the icon property can be filled from
		// the stored path.
		base.SetImage(this.IconProperty, this._iconPath, false);
	}
}
