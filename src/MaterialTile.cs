/*
 * A clickable tile for one owned material of one class, bound to the Combination/Tile prefab
 * through EZData properties for count text, colored name, quality, icon, class background and
 * highlight. The constructor sets the images and leaves the count and name text to CreateControls,
 * which also forwards the prefab's UI events to the parent's GameObject. UpdateTile reassigns
 * everything at once. MaterialClick plays a tap sound and raises OnClickEvent with the tile's
 * material id, class and count.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class MaterialTile : DynamicControl
{
	/// <summary>
	/// The arguments are the material id, its class and the owned count.
	/// </summary>
	public delegate void OnClick(int type, MaterialClassType classType, int count);

	protected string _name;

	private int _materialId;

	protected MaterialClassType _classType;

	protected int _count;

	private readonly Property<string> _privateCountProperty = new Property<string>();

	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<int> _privateQualityProperty = new Property<int>();

	private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();

	private readonly Property<UnityEngine.Texture2D> _privateMaterialClassProperty = new Property<UnityEngine.Texture2D>();

	private readonly Property<bool> _privateHighlightProperty = new Property<bool>();

	public Property<string> CountProperty
	{
		get
		{
			return this._privateCountProperty;
		}
	}

	public string Count
	{
		get
		{
			return this.CountProperty.GetValue();
		}
		set
		{
			this.CountProperty.SetValue(value);
		}
	}

	public Property<string> NameProperty
	{
		get
		{
			return this._privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return this.NameProperty.GetValue();
		}
		set
		{
			this.NameProperty.SetValue(value);
		}
	}

	public Property<int> QualityProperty
	{
		get
		{
			return this._privateQualityProperty;
		}
	}

	public int Quality
	{
		get
		{
			return this.QualityProperty.GetValue();
		}
		set
		{
			this.QualityProperty.SetValue(value);
		}
	}

	public Property<UnityEngine.Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public UnityEngine.Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	public Property<UnityEngine.Texture2D> MaterialClassProperty
	{
		get
		{
			return this._privateMaterialClassProperty;
		}
	}

	public UnityEngine.Texture2D MaterialClass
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

	public Property<bool> HighlightProperty
	{
		get
		{
			return this._privateHighlightProperty;
		}
	}

	public bool Highlight
	{
		get
		{
			return this.HighlightProperty.GetValue();
		}
		set
		{
			this.HighlightProperty.SetValue(value);
		}
	}

	public event MaterialTile.OnClick OnClickEvent;

	public MaterialTile(MaterialClassType classType, int materialId, string name, int count) : base("BuildingsPanel/Blacksmith/Combination/Tile")
	{
		this._materialId = materialId;
		this._classType = classType;
		this._name = name;
		this._count = count;
		// The background resource name ends in the class's numeric value, and Undefined loads no
		// background.
		if (classType != MaterialClassType.Undefined)
		{
			base.SetImageFromResource(this.MaterialClassProperty, "materialClassBackground/material_background" + (int)classType, false, false);
		}
		// A material missing from the game dictionary gets no icon.
		if (CoreBase.Game.Dictionary.Materials.ContainsKey(materialId))
		{
			base.SetImage(this.ImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon, false);
		}
	}

	public void UpdateTile(MaterialClassType classType, int materialId, string name, int count)
	{
		this._materialId = materialId;
		this._classType = classType;
		this._name = name;
		this._count = count;
		// For Undefined, the background set earlier is left as it was.
		if (classType != MaterialClassType.Undefined)
		{
			base.SetImageFromResource(this.MaterialClassProperty, "materialClassBackground/material_background" + (int)classType, false, false);
		}
		if (CoreBase.Game.Dictionary.Materials.ContainsKey(materialId))
		{
			base.SetImage(this.ImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon, false);
		}
		// Text is set here as well, since CreateControls only sets it when the controls are built.
		this.SetCount(this._count);
		this.SetName();
	}

	public void MaterialClick()
	{
		SoundManager.Instance.PlaySoundByName("tap_material", string.Empty);
		this.OnClickEvent(this._materialId, this._classType, this._count);
	}

	/// <summary>
	/// Keeps the raw count for click events and shows it formatted with ',' passed as the
	/// separator. It is virtual so derived tiles can format it differently.
	/// </summary>
	public virtual void SetCount(int count)
	{
		this._count = count;
		this.Count = Helper.FormatNumberWithSeparator((double)count, ",", false);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Clicks and other UI events on the prefab are sent to the parent control's GameObject.
		UIForwardEvents forwardEvents = this.Instance.GetComponent(typeof(UIForwardEvents)) as UIForwardEvents;
		forwardEvents.target = this.Parent.Instance.gameObject;
		this.SetCount(this._count);
		this.SetName();
	}

	protected virtual void SetName()
	{
		// Wraps the name in an NGUI color tag chosen by class, in the form [color]name[-].
		this.Name = string.Format("[{0}]{1}[-]", DataHelper.GetMaterialClassTypeColor(this._classType), this._name);
	}
}
