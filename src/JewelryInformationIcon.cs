/*
 * Displays one jewel of a given material class: icon, name, class label, a tinted class frame and
 * an optional owned-count label. CreateControls fills these from the jewel and class given to the
 * constructor. It subscribes to both jewel change events of the craft manager, which refresh the
 * count from the user's jewel inventory, and Clean removes them.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryInformationIcon : DynamicControl
{
    protected MaterialClassType _classType;
    protected DictionaryInfo.Jewel _jewel;
    /// <summary>
    /// When false, the count block is hidden through HideCountBlock.
    /// </summary>
    protected bool _countEnabled;
    private int _count;
    private UISprite _classSprite;
    private readonly Property<bool> _privateHideCountBlockProperty = new Property<bool>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateStoneCountProperty = new Property<string>();
    private readonly Property<string> _privateStoneNameProperty = new Property<string>();
    private readonly Property<string> _privateStoneTypeProperty = new Property<string>();

    public JewelryInformationIcon(DictionaryInfo.Jewel jewel, MaterialClassType classType, bool countEnabled, int count = 0)
        : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsIconBlock")
    {
        _countEnabled = countEnabled;
        _classType = classType;
        _jewel = jewel;
        _count = count;
    }

    public Property<bool> HideCountBlockProperty
    {
        get { return _privateHideCountBlockProperty; }
    }

    public bool HideCountBlock
    {
        get { return HideCountBlockProperty.GetValue(); }
        set { HideCountBlockProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<string> StoneCountProperty
    {
        get { return _privateStoneCountProperty; }
    }

    public string StoneCount
    {
        get { return StoneCountProperty.GetValue(); }
        set { StoneCountProperty.SetValue(value); }
    }

    public Property<string> StoneNameProperty
    {
        get { return _privateStoneNameProperty; }
    }

    public string StoneName
    {
        get { return StoneNameProperty.GetValue(); }
        set { StoneNameProperty.SetValue(value); }
    }

    public Property<string> StoneTypeProperty
    {
        get { return _privateStoneTypeProperty; }
    }

    public string StoneType
    {
        get { return StoneTypeProperty.GetValue(); }
        set { StoneTypeProperty.SetValue(value); }
    }


    /// <summary>
    /// Passes HideCountBlock to the size controller before measuring, so the preferred size follows
    /// whether the count block is shown.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            _preferableSizeController.SetParameter("HideCountBlock", HideCountBlock);
            return base.PreferableSize;
        }
    }

    /// <summary>
    /// Picks one of two color tags for the count: the first for 4 or more or any Legendary jewel,
    /// the second otherwise. For example, 3 of a lower class gets the second tag and 4 gets the
    /// first. Four matches the fusion threshold used by JewleryCombineButtons.
    /// </summary>
    protected virtual void UpdateCount(int count)
    {
        if (count >= 4 || _classType == MaterialClassType.Legendary)
            StoneCount = "[FFE49C]x" + Helper.FormatNumberWithSeparator(count);
        else
            StoneCount = "[FF0000]x" + Helper.FormatNumberWithSeparator(count);
    }

    private void UpdateState()
    {
        // If the user holds no jewel of this id and class, the label keeps its previous text
        // instead of dropping to zero.
        if (CoreBase.Game.User.Jewels.ContainsKey(_jewel.Id))
            if (CoreBase.Game.User.Jewels[_jewel.Id].Classes.ContainsKey(_classType))
                UpdateCount(CoreBase.Game.User.Jewels[_jewel.Id].Classes[_classType]);
    }


    protected virtual string FormatMaterialClassType(MaterialClassType classType)
    {
        // The class enum value indexes the localized material type table.
        return (string) Language.Forge_Dialog.Material_Types[(int) classType];
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The icon varies with the class, which is passed as the level index.
        SetImage(ImageProperty, _jewel.GetIconByLevel((int) _classType));
        StoneName = _jewel.Name;
        StoneType = FormatMaterialClassType(_classType);
        UpdateCount(_count);
        HideCountBlock = !_countEnabled;
        // The class frame sprite is found by its path inside the prefab, so renaming that node in
        // the prefab breaks this lookup.
        _classSprite = Instance.transform.Find("BackUp/IconBack/MaterialClass").GetComponent<UISprite>();
        Color classColor;
        // The class color comes as a hex string and is converted before tinting.
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_classType), out classColor);
        _classSprite.color = classColor;

        CoreBase.Game.CraftManager.JewelCraftChanged += CraftManagerOnJewelCraftChanged;
        CoreBase.Game.CraftManager.JewelChanged += CraftManagerOnJewelChanged;
    }

    public override void Clean()
    {
        CoreBase.Game.CraftManager.JewelCraftChanged -= CraftManagerOnJewelCraftChanged;
        CoreBase.Game.CraftManager.JewelChanged -= CraftManagerOnJewelChanged;
        base.Clean();
    }

    private void CraftManagerOnJewelChanged()
    {
        UpdateState();
    }

    private void CraftManagerOnJewelCraftChanged(UpdateTypes type, string data)
    {
        UpdateState();
    }
}
