/*
 * UI controls for combining jewels: a scrollable grid of the user's jewels, slot tiles for the
 * combine area, and a panel that swaps status content. JewelryElementsBlock turns
 * CoreBase.Game.User.Jewels into JewelryElementModel entries, sorts them with MaterialsCompare and
 * lays them out as HorizontalLayout lines inside a Scroll, where each cell is a lightweight
 * JewelryElementContent. The heavier JewelryElement views exist only while their line is visible:
 * the scroll's visibility event calls Create or Remove on each placeholder, so identity and count
 * live on the placeholder and are forwarded when a view exists. Clicks travel from JewelryElement
 * to JewelryElementContent to the block's OnJewelClickEvent, and CraftManager.JewelChanged drives
 * an in-place refresh that reuses cells by index. JewelryCombinationInfoBlock holds one state
 * control at a time and cleans the previous one before adding the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// A slot in the combine area, placed through its bound Position; SetEnabled redraws it for a
/// jewel, an empty slot or a blocked slot.
/// </summary>
public class JewelryCombinationTile : DynamicControl
{
    /// <summary>
    /// Every UISprite under the TileContainer child, tinted together as one frame; null until
    /// CreateControls runs.
    /// </summary>
    private UISprite[] _tileContainer;
    private UISprite _classSprite;

    private readonly EZData.Property<Vector3> _privatePositionProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> PositionProperty
    {
      get { return _privatePositionProperty; }
    }
    public Vector3 Position
    {
      get { return PositionProperty.GetValue(); }
      set { PositionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateClassSpriteProperty = new EZData.Property<string>();
    public EZData.Property<string> ClassSpriteProperty
    {
      get { return _privateClassSpriteProperty; }
    }
    public string ClassSprite
    {
      get { return ClassSpriteProperty.GetValue(); }
      set { ClassSpriteProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateClassTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ClassTextureProperty
    {
      get { return _privateClassTextureProperty; }
    }
    public Texture2D ClassTexture
    {
      get { return ClassTextureProperty.GetValue(); }
      set { ClassTextureProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> TextureProperty
    {
      get { return _privateTextureProperty; }
    }
    public Texture2D Texture
    {
      get { return TextureProperty.GetValue(); }
      set { TextureProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> EnabledProperty
    {
      get { return _privateEnabledProperty; }
    }
    public bool Enabled
    {
      get { return EnabledProperty.GetValue(); }
      set { EnabledProperty.SetValue(value); }
    }

    public JewelryCombinationTile(Vector3 position)
        : base("BuildingsPanel/Jewelry/Combination/CombineElement")
    {
        Position = position;
        // ExcludeFromLayout is set because the tile is placed through the Position given to the
        // constructor.
        ExcludeFromLayout = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Collects every UISprite below TileContainer, nested ones included, so SetEnabled can
        // tint them all at once.
        _tileContainer = Instance.transform.Find("TileContainer").GetComponentsInChildren<UISprite>();
        _classSprite = Instance.transform.Find("MaterialClass").GetComponent<UISprite>();
    }

    /// <summary>
    /// Enabled with a nonzero type shows that jewel's icon, class background and class colour;
    /// enabled with type 0 shows a plain white frame; disabled paints the frame red and hides the
    /// class sprite. The property resets and SetJewelClass run first, so bound data changes even
    /// before CreateControls has filled the sprite fields.
    /// </summary>
    public void SetEnabled(bool enabled, int type, MaterialClassType classType)
    {
        CleanTextures();
        SetImage(ClassTextureProperty, null, false);
        SetImageFromResource(ClassTextureProperty, null, false);
        SetJewelClass(classType);

        // The sprite fields are only set by CreateControls; before that, only the bound properties
        // above are changed.
        if (_tileContainer == null || _classSprite == null)
        {
            return;
        }

        Enabled = enabled;

        if(enabled)
        {
            foreach (var sprite in _tileContainer)
            {
                sprite.color = new Color(1f, 1f, 1f);
            }

            // Type 0 gets no icon or class decoration; any other value is used as a key into
            // CoreBase.Game.Dictionary.Jewels.
            if (type != 0)
            {
                _classSprite.gameObject.SetActive(true);
                Color color;
                // The class colour arrives as a hex string from DataHelper and is parsed into a
                // Unity Color for the sprite tint.
                NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(classType),
                                        out color);
                _classSprite.color = color;

                SetImage(TextureProperty,
                          CoreBase.Game.Dictionary.Jewels[type].GetIconByLevel((int)classType),
                          false);
                // Background resource names end in the class's integer value, so each
                // MaterialClassType needs a matching material_background asset.
                SetImageFromResource(ClassTextureProperty,
                                     "materialClassBackground/material_background" + (int)classType, false);
            }
            else
            {
                _classSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (var sprite in _tileContainer)
            {
                sprite.color = new Color(1f, 0f, 0f);
            }

            _classSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the class to the sprite name bound through ClassSprite; classes without a case, such as
    /// Undefined, leave the previous name in place.
    /// </summary>
    private void SetJewelClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Simple: ClassSprite = "Simple"; break;
            case MaterialClassType.Usual: ClassSprite = "Usual"; break;
            case MaterialClassType.Unusual: ClassSprite = "Unusual"; break;
            case MaterialClassType.Magic: ClassSprite = "Magic"; break;
            case MaterialClassType.Epic: ClassSprite = "Legendary"; break;
            case MaterialClassType.Legendary: ClassSprite = "Epic"; break;
        }
    }
}

/// <summary>
/// Full jewel card for one type and class pair, built on demand by JewelryElementContent; it shows
/// name, count, icon, class background and class colour, and raises OnClickEvent with its stored
/// type, class and count.
/// </summary>
public class JewelryElement : DynamicControl
{
    private UISprite _classSprite;
    protected string _name;
    private int _type;
    private MaterialClassType _classType;
    private int _count;
		
    public delegate void OnClick(int type, MaterialClassType classType, int count);
    public event OnClick OnClickEvent;
		
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    public EZData.Property<string> CountProperty
    {
      get { return _privateCountProperty; }
    }
    public string Count
    {
      get { return CountProperty.GetValue(); }
      set { CountProperty.SetValue(value); }
    }
		
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    public EZData.Property<string> NameProperty
    {
      get { return _privateNameProperty; }
    }
    public string Name
    {
      get { return NameProperty.GetValue(); }
      set { NameProperty.SetValue(value); }
    }
		
    private readonly EZData.Property<int> _privateQualityProperty = new EZData.Property<int>();
    public EZData.Property<int> QualityProperty
    {
      get { return _privateQualityProperty; }
    }
    public int Quality
    {
      get { return QualityProperty.GetValue(); }
      set { QualityProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ImageProperty
    {
      get { return _privateImageProperty; }
    }
    public Texture2D Image
    {
      get { return ImageProperty.GetValue(); }
      set { ImageProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> MaterialClassProperty
    {
      get { return _privateMaterialClassProperty; }
    }
    public Texture2D MaterialClass
    {
      get { return MaterialClassProperty.GetValue(); }
      set { MaterialClassProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> SelectedProperty
    {
      get { return _privateSelectedProperty; }
    }
    public bool Selected
    {
      get { return SelectedProperty.GetValue(); }
      set { SelectedProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> EnableProperty
    {
      get { return _privateEnableProperty; }
    }
    public bool Enable
    {
      get { return EnableProperty.GetValue(); }
      set { EnableProperty.SetValue(value); }
    }

    /// <summary>
    /// Stores the data and loads the images; the count text, name text and class colour wait for
    /// CreateControls, which needs the instantiated prefab.
    /// </summary>
    public JewelryElement(MaterialClassType classType, int type, string name, int count) : 
        base("BuildingsPanel/Jewelry/Combination/JewelTile")
    {
        _type = type;
        _classType = classType;
        _name = name;
        _count = count;
        Enable = true;

        // Simple jewels get no class background texture.
        if (classType != MaterialClassType.Simple)
        {
            SetImageFromResource(MaterialClassProperty,
                                  "materialClassBackground/material_background" +
                                  (int) classType);
        }

        // Unknown types and empty icon names leave the image unset rather than reaching the
        // dictionary indexer.
        if (CoreBase.Game.Dictionary.Jewels.ContainsKey(type))
        {
            // The icon is picked by class level, using the class's integer value.
            var icon = CoreBase.Game.Dictionary.Jewels[type].GetIconByLevel((int) _classType);

            if (!string.IsNullOrEmpty(icon))
            {
                SetImage(ImageProperty, icon, false);
            }
        }
    }

    /// <summary>
    /// Rebinds the card in place when a refresh puts a different jewel at this grid position; it
    /// repeats the constructor's image loading and also redoes text and colour, which the
    /// constructor leaves to CreateControls.
    /// </summary>
    public void UpdateTile(MaterialClassType classType, int type, string name, int count)
    {
        _type = type;
        _classType = classType;
        _name = name;
        _count = count;

        Count = Helper.FormatNumberWithSeparator(_count, ",");
        SetNameText();

        if (classType != MaterialClassType.Simple)
        {
            SetImageFromResource(MaterialClassProperty,
                                  "materialClassBackground/material_background" +
                                  (int) classType);
        }

        if (CoreBase.Game.Dictionary.Jewels.ContainsKey(type))
        {
            var icon = CoreBase.Game.Dictionary.Jewels[type].GetIconByLevel((int) _classType);

            if (!string.IsNullOrEmpty(icon))
            {
                SetImage(ImageProperty, icon, false);
            }
        }

        Color color;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor((MaterialClassType)_classType),
                                    out color);

        // _classSprite is null before CreateControls; in that case the colour is applied there
        // later from _classType.
        if (_classSprite != null)
        {
            _classSprite.color = color;
        }
    }

    /// <summary>
    /// Plays the tap sound and reports the card's stored type, class and count to subscribers.
    /// </summary>
    public void MaterialClick()
    {
        SoundManager.Instance.PlaySoundByName("tap_material", string.Empty);

        OnClickEvent(_type, _classType, _count);
    }

    /// <summary>
    /// Changes only the count; the text is written with plain ToString, not the separator
    /// formatting used by UpdateTile and CreateControls.
    /// </summary>
    public void SetCount(int count)
    {
        _count = count;
        Count = count.ToString();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Points the prefab's UIForwardEvents at the parent control's game object so forwarded UI
        // events reach the parent.
        var events = Instance.GetComponent(typeof(UIForwardEvents)) as UIForwardEvents;
        if (events != null)
        {
            events.target = Parent.Instance.gameObject;
        }

        // The class sprite's tint comes from the class stored by the constructor or UpdateTile.
        _classSprite = Instance.transform.Find("MaterialClass").GetComponent<UISprite>();
        Color color;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor((MaterialClassType)_classType),
                                    out color);
        _classSprite.color = color;

        Count = Helper.FormatNumberWithSeparator(_count, ",");
        SetNameText();
    }

    /// <summary>
    /// Prefixes an NGUI colour tag: grey text while Enable is true, red otherwise. Subclasses can
    /// override this to change the label.
    /// </summary>
    protected virtual void SetNameText()
    {
        Name = (Enable ? "[7D7D7D]" : "[FF0000]") + _name;        
    }
}

/// <summary>
/// Placeholder cell of the jewel grid: it has no prefab, reserves a fixed 152 by 206 size in its
/// line, and keeps the jewel's data so the real JewelryElement can be created and dropped as its
/// line scrolls in and out of view.
/// </summary>
public class JewelryElementContent : DynamicControl
{
    public delegate void OnClick(int type, MaterialClassType classType, int count);
    
    /// <summary>
    /// Type and ClassType are public so the grid can match cells against models and highlight
    /// requests while no view exists.
    /// </summary>
    public int Type;
    public MaterialClassType ClassType;
    
    private string _name;
    private int _count;
            
    /// <summary>
    /// The live view, or null while the cell's line is hidden.
    /// </summary>
    private JewelryElement _item;

    public JewelryElementContent.OnClick OnClickEvent;

    public JewelryElementContent(MaterialClassType classType, int type, string name, int count) : 
        base(null)
    {
        Type = type;
        ClassType = classType;
        _name = name;
        _count = count;
    }

    public override Point PreferableSize
    {
        get { return new Point(152, 206); }
    }

    /// <summary>
    /// Stores the count first so a view created later starts with it, then forwards it to the view
    /// if one exists.
    /// </summary>
    public void SetCount(int count)
    {
        _count = count;
        if(_item != null)
        {
            _item.SetCount(count);
        }
    }

    public void UpdateTile(MaterialClassType classType, int type, string name, int count)
    {
        Type = type;
        ClassType = classType;
        _name = name;
        _count = count;

        if(_item != null)
        {
            _item.UpdateTile(classType, type, name, count);
        }
    }

    /// <summary>
    /// Builds the view through IoCSetup from the stored data; a call while a view already exists
    /// does nothing, so repeated visibility events never stack views.
    /// </summary>
    public void Create()
    {
        if (_item != null)
        {
            return;
        }

        _item = IoCSetup.Resolve<JewelryElement>(ClassType, Type, _name, _count);
        _item.OnClickEvent += OnClickHandler;
        AddChild(_item);
    }

    /// <summary>
    /// Only reaches a live view; the flag is not stored here, so a view created later does not
    /// receive it from this call.
    /// </summary>
    public void Highlight(bool highlight)
    {
        if (_item != null)
        {
            _item.Selected = highlight;
        }
    }

    /// <summary>
    /// Relays the view's click to OnClickEvent, which the grid subscribes in CreateJewelTile.
    /// </summary>
    private void OnClickHandler(int type, MaterialClassType classType, int count)
    {
        OnClickEvent(type, classType, count);
    }

    /// <summary>
    /// Unsubscribes before removing and cleaning the view so the dropped view keeps no link back to
    /// this cell; with no view it does nothing.
    /// </summary>
    public void Remove()
    {
        if(_item == null)
        {
            return;
        }

        _item.OnClickEvent -= OnClickHandler;
        RemoveChild(_item);
        _item.Clean();
        _item = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Centre pivot for the cell's widget, so its placement is measured from its middle.
        UIWidget.pivot = UIWidget.Pivot.Center;
    }
}

/// <summary>
/// Snapshot of one jewel stack (type, class and count) used for sorting and matching before any
/// control exists; the values are fixed after construction.
/// </summary>
public class JewelryElementModel
{
    public MaterialClassType Class { get; private set; }
    public int Type { get; private set; }
    public int Count { get; private set; }

    public JewelryElementModel(int type, MaterialClassType classType, int count)
    {
        Type = type;
        Class = classType;
        Count = count;
    }
}

/// <summary>
/// Vertical panel listing the user's jewels, four per line by default; subclasses can change
/// capacity, spacing and borders through the virtual hooks.
/// </summary>
public class JewelryElementsBlock : DynamicControl
{
    private Scroll _scroll;
    private DynamicControl _warning;
    private DynamicControl _topControl;
    private DynamicControl _bottomControl;
    private SpacingControl _container;

    /// <summary>
    /// Cells in display order across all lines; UpdateJewels reuses them by index.
    /// </summary>
    private List<JewelryElementContent> jewelTiles;
    /// <summary>
    /// The line that receives new cells; null when the last line was left empty and dropped.
    /// </summary>
    private HorizontalLayout currentLine;

    public JewelryElementsBlock() : base("BuildingsPanel/Jewelry/JewelBackgroundControl")
    {
        _layoutType = LayoutType.Vertical;
    }

    public event Parameter3Handler<int, MaterialClassType, int> OnJewelClickEvent;

    /// <summary>
    /// Full rebuild; if a type and class pair is given and the user holds it, that entry is moved
    /// to the front.
    /// </summary>
    public void ResetJewels(int selectedType = -1, MaterialClassType selectedClassType = MaterialClassType.Undefined)
    {
        RemoveJewels();
        CreateJewels(CreateJewelsWithFirstChosenElement(selectedType, selectedClassType));
    }

    /// <summary>
    /// Adds the top border, container and bottom border in that order so the grid sits between
    /// them, subscribes to JewelChanged, then fills the grid.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Game.CraftManager.JewelChanged += UpdateJewels;
        _container = new SpacingControl(0, 0);

        _topControl = AddTopBorder();
        AddChild(_container);
        _bottomControl = AddBottomBorder();
        ResetJewels();
    }

    /// <summary>
    /// Undoes the subscriptions made in CreateControls and CreateJewels and drops click listeners
    /// before the base cleanup.
    /// </summary>
    public override void Clean()
    {
        OnJewelClickEvent = null;
        CoreBase.Game.CraftManager.JewelChanged -= UpdateJewels;

        if (_scroll != null)
        {
            _scroll.ItemVisibleChanged -= ScrollOnItemVisibleChanged;
        }

        base.Clean();
    }

    /// <summary>
    /// Selects the cell matching both type and class and deselects every other cell on every line;
    /// it walks lines inside _scroll, so it relies on CreateJewels having built a scroll.
    /// </summary>
    public void HighlightChosenJewel(int type, MaterialClassType classType)
    {
        foreach (var line in _scroll.GetChilds<HorizontalLayout>())
        {
            foreach (var tile in line.GetChilds<JewelryElementContent>())
            {
                if (tile.Type == type && tile.ClassType == classType)
                {
                    tile.Highlight(true);   
                }
                else
                {
                    tile.Highlight(false);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes after a jewel change without a rebuild: the new sorted list is matched to existing
    /// cells by index, and cells are reused, added or trimmed as needed.
    /// </summary>
    private void UpdateJewels()
    {
        // No scroll means the last build showed the empty warning, so a full rebuild decides
        // between warning and grid again.
        if (_scroll == null)
        {
            ResetJewels();
            return;
        }

        // Built without a selection and sorted again, so a jewel pinned to the front by
        // ResetJewels returns to its sorted place.
        var s = CreateJewelsWithFirstChosenElement();
        var lineCapacity = GetLineCapacity();

        s.Sort(MaterialsCompare);

        int i = 0;
        // CreateJewels drops an empty trailing line, so a fresh line may be needed before
        // appending.
        if (currentLine == null)
        {
            currentLine = CreateLine();
            _scroll.AddChild(currentLine);
        }

        foreach (var jewel in s)
        {
            // An existing cell at this index either shows the same jewel and only needs its count,
            // or is rebound to the new jewel and its name.
            if (jewelTiles.Count > i)
            {
                if (jewelTiles[i].Type == jewel.Type && jewelTiles[i].ClassType == jewel.Class)
                {
                    jewelTiles[i].SetCount(jewel.Count);
                }
                else
                {
                    jewelTiles[i].UpdateTile(
                        jewel.Class,
                        jewel.Type,
                        (string)Language.Jewellery_Dialog.StoneName[jewel.Type],
                        jewel.Count);
                }

                // Highlights are cleared because cells may now show different jewels.
                jewelTiles[i].Highlight(false);
            }
            else
            {
                // Counts only content cells, not spacing controls, so a line is full at
                // lineCapacity jewels; the full line is laid out before a new one starts.
                if (currentLine.GetChildsCount<JewelryElementContent>() == lineCapacity)
                {
                    currentLine.Update();
                    currentLine = CreateLine();
                    _scroll.AddChild(currentLine);
                }

                CreateJewelTile(jewel);
            }

            i++;
        }

        // Surplus cells are cleaned from the end. Example: 9 cells and 6 jewels give removeCount
        // 3, which removes indices 8, 7 and 6 in that order.
        if (jewelTiles.Count > s.Count)
        {
            var removeCount = jewelTiles.Count - s.Count;
            for (int y = 0; y < removeCount; y++)
            {
                jewelTiles[jewelTiles.Count - 1].Clean();
                jewelTiles.RemoveAt(jewelTiles.Count - 1);
            }
        }

        // An empty current line is discarded and currentLine falls back to the scroll's last child
        // as a HorizontalLayout, or null if the scroll has no HorizontalLayout left.
        if (currentLine != null)
        {
            if (currentLine.GetChildsCount<JewelryElementContent>() == 0)
            {
                currentLine.Clean();
                currentLine = _scroll.GetChildsCount<HorizontalLayout>() > 0
                                  ? _scroll.GetChild(_scroll.ChildCount - 1) as HorizontalLayout
                                  : null;
            }
            else
            {
                currentLine.Update();
            }
        }

        _scroll.Update();
        // The container height follows the block's own preferred height, as in CreateJewels.
        _container.PreferableSize.Y = PreferableSize.Y;
        _container.Update();
    }

    /// <summary>
    /// Wraps the model in a placeholder cell, registers it in jewelTiles and in the click chain,
    /// and appends a spacing control and then the cell to currentLine.
    /// </summary>
    private void CreateJewelTile(JewelryElementModel mPair)
    {
        // Names come from the localized StoneName table indexed by jewel type.
        var stone = new JewelryElementContent(mPair.Class, mPair.Type, (string)Language.Jewellery_Dialog.StoneName[mPair.Type], mPair.Count);
        jewelTiles.Add(stone);
        stone.OnClickEvent += TileClickHandler;

        CreateHorizontalSpacing(currentLine);
        currentLine.AddChild(stone);
    }

    /// <summary>
    /// Jewels per line, used by both CreateJewels and UpdateJewels.
    /// </summary>
    protected virtual int GetLineCapacity()
    {
        return 4;
    }

    /// <summary>
    /// Gap placed before every cell.
    /// </summary>
    protected virtual void CreateHorizontalSpacing(HorizontalLayout layout)
    {
        layout.AddChild(new SpacingControl(15, 225));
    }

    /// <summary>
    /// Left inset that CreateLine puts at the start of every line.
    /// </summary>
    protected virtual SpacingControl CreateFirstSpacing()
    {
        return new SpacingControl(40, 10);
    }

    protected virtual DynamicControl AddTopBorder()
    {
        return AddChild(new VBorderSpacingControl(25));
    }

    protected virtual DynamicControl AddBottomBorder()
    {
        return AddChild(new VBorderSpacingControl(15));
    }

    /// <summary>
    /// Flattens the user's jewels into one model per type and class entry and sorts them, putting
    /// the entry matching selectedType and selectedClassType first when one is found.
    /// </summary>
    private List<JewelryElementModel> CreateJewelsWithFirstChosenElement(
        int selectedType = -1,
        MaterialClassType selectedClassType = MaterialClassType.Undefined)
    {
        List<JewelryElementModel> jewels = new List<JewelryElementModel>();
        JewelryElementModel chosenFirst = null;

        foreach (KeyValuePair<int, Data.JewelData> kvp in CoreBase.Game.User.Jewels)
        {
            foreach (var m in kvp.Value.Classes)
            {
                // The selected entry is held back from the sort so it can be prepended; a later
                // match would overwrite an earlier one.
                if (kvp.Key == selectedType && m.Key == selectedClassType)
                {
                    chosenFirst = new JewelryElementModel(kvp.Key, m.Key, m.Value);
                    continue;
                }

                jewels.Add(new JewelryElementModel(kvp.Key, m.Key, m.Value));
            }
        }

        jewels.Sort(MaterialsCompare);

        if (chosenFirst == null)
        {
            return jewels;
        }

        var r = new List<JewelryElementModel>();
        r.Add(chosenFirst);
        r.AddRange(jewels);
        return r;
    }

    /// <summary>
    /// Orders by count descending, then type ascending, then class ascending. Example: counts 5 and
    /// 3 give 3 - 5 = -2, so the stack of 5 comes first; equal counts with types 2 and 7 give -5,
    /// so type 2 comes first.
    /// </summary>
    protected int MaterialsCompare(JewelryElementModel it1, JewelryElementModel it2)
    {
        if (it2.Count - it1.Count != 0)
        {
            return it2.Count - it1.Count;
        }

        if (it1.Type - it2.Type != 0)
        {
            return it1.Type - it2.Type;
        }

        return (int) it1.Class - (int) it2.Class;
    }

    /// <summary>
    /// Builds either the empty warning or a fresh Scroll of lines; count tracks cells in the
    /// current line, and a new line opens as soon as one fills.
    /// </summary>
    private void CreateJewels(List<JewelryElementModel> inputJewels)
    {
        var lineCapacity = GetLineCapacity();
        int count = 0;

        var sequence = inputJewels;

        jewelTiles = new List<JewelryElementContent>();

        // With no jewels the warning is sized to the block's height and no scroll is created,
        // which later makes UpdateJewels fall back to ResetJewels.
        if (sequence.Count == 0)
        {
            if (_warning == null)
            {
                _warning = new DynamicControl("BuildingsPanel/Jewelry/NoJewelsWarning");
            }
            _container.AddChild(_warning);
            _warning.PreferableSize.Y = PreferableSize.Y;
        }
        else
        {
            _scroll = new Scroll();
            _scroll.DisableInvisibleItems = true;
            // This subscription lets visibility changes create and remove the cells' views.
            _scroll.ItemVisibleChanged += ScrollOnItemVisibleChanged;
            _container.AddChild(_scroll);

            currentLine = CreateLine();
            _scroll.AddChild(currentLine);

            foreach (var info in sequence)
            {
                CreateJewelTile(info);

                count++;
                if (count >= lineCapacity)
                {
                    currentLine = CreateLine();
                    _scroll.AddChild(currentLine);
                    count = 0;
                }
            }

            _scroll.Update();
            _container.PreferableSize.Y = PreferableSize.Y;
        }

        // A new line is opened right after each full one, so when the last line fills exactly,
        // that new line stays empty and is dropped. Example: 8 jewels with capacity 4 fill two
        // lines and open a third; count ends at 0, so the third is cleaned and currentLine becomes
        // null.
        if (count == 0 && currentLine != null)
        {
            currentLine.Clean();
            currentLine = null;
        }
        _container.Update();
    }

    /// <summary>
    /// Only HorizontalLayout lines carry cells; each cell on a line that becomes visible builds its
    /// view, and each cell on a line that becomes hidden drops it.
    /// </summary>
    private void ScrollOnItemVisibleChanged(DynamicControl target, bool isVisible)
    {
        var layout = target as HorizontalLayout;
        if (layout != null)
        {
            var childs = target.GetChilds<JewelryElementContent>();
            for (int i = 0; i < childs.Count; i++)
            {
                if (isVisible)
                {
                    childs[i].Create();
                }
                else
                {
                    childs[i].Remove();
                }
            }
        }
    }

    /// <summary>
    /// Forwards a cell's click to the block's listeners, if any.
    /// </summary>
    private void TileClickHandler(int type, MaterialClassType classtype, int count)
    {
        if (OnJewelClickEvent != null)
        {
            OnJewelClickEvent(type, classtype, count);
        }
    }

    /// <summary>
    /// Tears down the warning and the scroll with their contents, then cleans any remaining
    /// container children; the borders are siblings of the container and are not affected.
    /// </summary>
    private void RemoveJewels()
    {
        if (_warning != null)
        {
            _container.RemoveChild(_warning);
            _warning.Clean();
            _warning = null;
        }
        if (_scroll != null)
        {
            _container.RemoveChild(_scroll);
            _scroll.CleanChilds();
            _scroll.Clean();
            _scroll = null;
        }

        _container.CleanChilds();
    }

    /// <summary>
    /// Each line starts with the left inset, so a line holds one inset plus a spacing and cell pair
    /// per jewel.
    /// </summary>
    protected virtual HorizontalLayout CreateLine()
    {
        var layout = new HorizontalLayout(HorizontalAnchor.Left, "LayoutControl");
        layout.AddChild(CreateFirstSpacing());
        return layout;
    }
}

/// <summary>
/// Status area under the combine slots that shows one state control at a time.
/// </summary>
public class JewelryCombinationInfoBlock : DynamicControl
{
    private DynamicControl _currentStateContent;

    public enum InfoState
    {
        LevelError,
        MaxJewelError,
        NotEnoughtJewelError,
        ReadyToCombine,
        CombineInfoBlock,
        Result
    }

    public InfoState CurrentState;

    public JewelryCombinationInfoBlock() : base("BuildingsPanel/Jewelry/Combination/InfoControl/CombinationInfoControl")
    {}

    /// <summary>
    /// Sets CurrentState even for states without a case; the previous content is cleaned and the
    /// layout updated before the new control is built, and states without a case leave the area
    /// empty.
    /// </summary>
    public void SetState(InfoState state, PanelData data = null)
    {
        CurrentState = state;
        if (_currentStateContent != null)
        {
            _currentStateContent.Clean();
            _currentStateContent = null;
            Update();
        }

        switch (state)
        {
            case InfoState.CombineInfoBlock:
                _currentStateContent = new CombineInfoBlock();
                break;
            case InfoState.LevelError:
                // States that need extra information receive the PanelData through IoCSetup; the
                // others are built without it.
                _currentStateContent = IoCSetup.Resolve<LevelErrorBlock>(data);
                break;
            case InfoState.MaxJewelError:
                _currentStateContent = IoCSetup.Resolve<MaxJewelClassErrorBlock>();
                break;
            case InfoState.NotEnoughtJewelError:
                _currentStateContent = new NotEnoughtJewelsErrorBlock();
                break;
            case InfoState.ReadyToCombine:
                _currentStateContent = IoCSetup.Resolve<ReadyToCombineBlock>(data);
                break;
            case InfoState.Result:
                _currentStateContent = IoCSetup.Resolve<CombineResultBlock>(data);
                break;
            default:
                return;
        }

        AddChild(_currentStateContent);
    }
}
