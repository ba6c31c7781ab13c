/*
 * Shows one jewel slot of an armor item. UpdateView clears the slot and checks whether the slot
 * number is within the class's stone slot count. It then fills the name, quality, tint and icon
 * from the jewel whose SlotId matches this tile's id. InfoClick sends a click either to an owning
 * ArmorJewelBlock or to the jewelry information dialog, using the jewel and class that UpdateView
 * stored. CreateControls must run before UpdateView does anything, since UpdateView needs the
 * template instance and the class sprite.
 */
using EZData;

using UnityEngine;

public class EnemyArmorJewelTile : DynamicControl
{
    /// <summary>
    /// One-based slot number, compared with StoneSlotCount and with each jewel's SlotId.
    /// </summary>
    private readonly int _id;
    private readonly Property<bool> _privateIsEmptyProperty = new Property<bool>();
    private readonly Property<bool> _privateEmptyProperty = new Property<bool>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateQualityProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<string> _privateEnabledTextProperty = new Property<string>();
    private readonly Property<bool> _privateValueProperty = new Property<bool>();

    private UISprite _classSprite;

    /// <summary>
    /// Kept from the last UpdateView so InfoClick can pass the jewel and its class without
    /// searching again.
    /// </summary>
    private DictionaryInfo.Jewel _currentJewel;
    private Braredex.Vikings.Server.API.Dictionary.MaterialClassType _currentType;
    private Data.ArmorData _armorData;
	
	public EnemyArmorJewelTile(int id, Data.ArmorData armorData)
		: base("BuildingsPanel/Jewelry/Inlay/EnemyJewelTile")
	{
		_id = id;
		_armorData = armorData;
	}

    public Property<bool> IsEmptyProperty { get { return _privateIsEmptyProperty; } }
    public bool IsEmpty { get { return IsEmptyProperty.GetValue(); } set { IsEmptyProperty.SetValue(value); } }

    public Property<bool> EmptyProperty { get { return _privateEmptyProperty; } }
    public bool Empty { get { return EmptyProperty.GetValue(); } set { EmptyProperty.SetValue(value); } }

    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

    public Property<string> QualityProperty { get { return _privateQualityProperty; } }
    public string Quality { get { return QualityProperty.GetValue(); } set { QualityProperty.SetValue(value); } }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

    public Property<Texture2D> MaterialClassProperty { get { return _privateMaterialClassProperty; } }
    public Texture2D MaterialClass { get { return MaterialClassProperty.GetValue(); } set { MaterialClassProperty.SetValue(value); } }

    public Property<string> EnabledTextProperty { get { return _privateEnabledTextProperty; } }
    public string EnabledText { get { return EnabledTextProperty.GetValue(); } set { EnabledTextProperty.SetValue(value); } }
    
    public Property<bool> ValueProperty { get { return _privateValueProperty; } }
    public bool IsEnabled { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }	

    protected override void CreateControls()
    {
        base.CreateControls();
        // Looks up the child named "MaterialClass"; UpdateView tints this sprite directly rather
        // than through a bound property.
        _classSprite = Instance.transform.Find("MaterialClass").GetComponent<UISprite>();

		UpdateView(_armorData);
    }

    public void UpdateView(Data.ArmorData armorData)
    {
        // Calls made before the template instance exists are ignored; CreateControls calls
        // UpdateView again once the instance is built.
        if (Instance == null)
            return;

		_armorData = armorData;
        // Clears the previous stone's textures and tint first, so a slot that is now empty shows
        // nothing left over.
        CleanTextures();
        SetImage(ImageProperty, null);
        SetImageFromResource(MaterialClassProperty, null);

        _currentJewel = null;
        // A fully transparent color, which hides the class tint until a matching jewel is found.
        _classSprite.color = new Color(0, 0, 0, 0);

        IsEmpty = true;

		// получить информацию о колличестве слотов для камней
		var armorJewelAmount = Core.Game.Dictionary.JewelAmounts[_armorData.ClassType];

		// With a StoneSlotCount of 2, for example, tiles 1 and 2 are enabled and tiles 3 and 4 are
		// not.
		if (armorJewelAmount.StoneSlotCount >= _id)
        {
			IsEnabled = true;
		}
        else
        {
			IsEnabled = false;
		}

        var jewels = _armorData.GetJewels();
        // Matching does not check whether the slot is enabled, and if several jewels share this
        // SlotId, the last one in the list sets the fields.
        foreach (var jewel in jewels)
        {
			if (jewel.SlotId == _id)
            {
                var info = _currentJewel = Core.Game.Dictionary.Jewels[jewel.JewelryType];

                _currentType = jewel.ClassType;
                Name = Language.Jewellery_Dialog.StoneName[jewel.JewelryType];
                Quality = Language.Forge_Dialog.Material_Types[(int) jewel.ClassType];
				Color tempColor;
				
				// The class color arrives as a hex string and is converted into tempColor before
				// it is applied to the sprite.
				NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(jewel.ClassType), out tempColor);
				_classSprite.color = tempColor;
                
                // The icon is chosen by the jewel's class, cast to its integer level.
                SetImage(ImageProperty, info.GetIconByLevel((int)jewel.ClassType));
				
				IsEmpty = false;
				

            }
        }
		
		// A disabled slot reads as not available even when it is also empty.
		if (!IsEnabled)
		{
			EnabledText = Language.Jewellery_Dialog.NotAvailable;
		}
		else if (IsEmpty)
		{
			EnabledText = Language.Jewellery_Dialog.Empty;
		}
		
    }

    /// <summary>
    /// A slot of the player's own armour (ArmorJewelBlock) goes to its block to set or take out a
    /// jewel. Otherwise empty slots open nothing, and a filled one gives the dialog the slot's
    /// armor, stone, id and class in information mode.
    /// </summary>
    public void InfoClick()
    {
		var own = Parent as ArmorJewelBlock;
		if (own != null && IsEnabled)
			own.SlotClick(_id, IsEmpty ? null : _currentJewel, _currentType);
		// A disabled slot inside an ArmorJewelBlock gets no SlotClick but still returns here,
		// without opening the dialog.
		if (own != null || IsEmpty)
			return;
        var data = new PanelData();
        data.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
        data.Set("armorData", _armorData);
        data.Set("jewel", _currentJewel);
        data.Set("jewelSlot", _id);
        data.Set("class", _currentType);

        PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
    }
}
