/*
 * Progress block shown while a jewel combination runs, driven by a Data.JewelCraftData entry. The
 * constructor looks up the jewel in CoreBase.Game.Dictionary.Jewels by the craft's Id to set the
 * icon and name, and CreateControls fills the class name, size and class colour once the prefab
 * exists. Each UpdateProgressTime tick recomputes the time text, bar fill and free-boost
 * availability from the craft data, and cleans the block when at most one second remains. The
 * cancel, boost and free-boost buttons send the current city and the craft's Key to the server or
 * to the speed-up flow.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryCombinationLayer : ProgressBlock
{
    private readonly Data.JewelCraftData _craftData;
    private readonly Point _parentSize;
    /// <summary>
    /// Class of the result jewel; it selects the icon level, colour and class name, and is passed
    /// to the info dialog.
    /// </summary>
    protected readonly MaterialClassType _classType;

    private readonly EZData.Property<Texture2D> _privateJewelImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> JewelImageProperty
    {
      get { return _privateJewelImageProperty; }
    }
    public Texture2D JewelImage
    {
      get { return JewelImageProperty.GetValue(); }
      set { JewelImageProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateResultNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultNameProperty
    {
      get { return _privateResultNameProperty; }
    }
    public string ResultName
    {
      get { return ResultNameProperty.GetValue(); }
      set { ResultNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateResultClassNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultClassNameProperty
    {
      get { return _privateResultClassNameProperty; }
    }
    public string ResultClassName
    {
      get { return ResultClassNameProperty.GetValue(); }
      set { ResultClassNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateJewelClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> JewelClassProperty
    {
      get { return _privateJewelClassProperty; }
    }
    public Texture2D JewelClass
    {
      get { return JewelClassProperty.GetValue(); }
      set { JewelClassProperty.SetValue(value); }
    }

    private UISprite _classSprite;

    public JewelryCombinationLayer(Data.JewelCraftData craftData, Point parentSize, MaterialClassType classType)
        : base("BuildingsPanel/Jewelry/Combination/CombineProgress")
    {
        _craftData = craftData;
        _parentSize = parentSize;
        _classType = classType;

        // Sized and positioned over its parent by SetPositionAndRect rather than by layout.
        ExcludeFromLayout = true;

        var jewel = CoreBase.Game.Dictionary.Jewels[_craftData.Id];
        SetImage(JewelImageProperty, jewel.GetIconByLevel((int)classType), false);
        ResultName = jewel.Name;
    }

    /// <summary>
    /// Opens the information dialog in Information state for this result jewel and class.
    /// </summary>
    public void InfoClick()
    {
        var data = new PanelData();
        data.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
        data.Set("class", _classType);
        data.Set("jewel", CoreBase.Game.Dictionary.Jewels[_craftData.Id]);

        PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
    }

    /// <summary>
    /// Class name from the localized material type table, indexed by the class's integer value;
    /// subclasses may override.
    /// </summary>
    protected virtual void SetResultClassName()
    {
        ResultClassName = (string)Language.Forge_Dialog.Material_Types[(int)_classType];
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetResultClassName();

        // Spans the parent horizontally: x is minus half the width and the width equals the
        // parent's. For example, a parent width of 600 gives x -300 and width 600.
        SetPositionAndRect(
            -_parentSize.X / 2,
            0,
            _parentSize.X,
            _parentSize.Y);

        Title = Language.Jewellery_Dialog.ProcessCombineGems;
        // The class sprite may sit at either of two paths depending on the prefab layout; the
        // first path is tried first.
        _classSprite =
            ((Instance.transform.Find("Panel/Icon/MaterialClass"))
                ?? Instance.transform.Find("Panel/IconAnchor/Icon/MaterialClass")).GetComponent<UISprite>();
        Color color;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor((MaterialClassType)_classType),
                                    out color);
        _classSprite.color = color;
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();

        // Free boost is offered only once the remaining time drops below DataHelper's free-speedup
        // threshold.
        FreeBoostEnabled = _craftData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        TimeLeft = Helper.SecondsToString(_craftData.RemainingTime, " ");
        // The bar fill is the elapsed share of TotalTime.
        ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;

        // Near completion, the block removes itself.
        if (_craftData.RemainingTime <= 1f)
        {
            Clean();
        }
    }

    /// <summary>
    /// Resizes to the current parent widget, as CreateControls does with the constructor size;
    /// skipped while the block has no parent.
    /// </summary>
    protected override void CustomUpdateLayout()
    {
        if (Parent == null)
        {
            return;
        }
        SetPositionAndRect(
            -Parent.UIWidget.width / 2,
            0,
            Parent.UIWidget.width,
            Parent.UIWidget.height);
    }

    /// <summary>
    /// Asks for confirmation. Yes closes the dialog, sends the cancel to the server and plays the
    /// close sound; No plays the sound and closes.
    /// </summary>
    public override void CancelClick()
    {
        string btn = Language.Common.Yes;
        PanelManager.OpenAlertDialog(Language.Message.Attention,
                                     Language.Message.CombineGemsAbortProcess,
                                     () =>
                                     {
                                         PanelManager.Back();
                                         CoreBase.Server.Craft.CancelJewelCraft(CoreBase.Game.User.CurrentCityId,
                                                                                _craftData.Key);
                                         SoundManager.Instance.PlaySoundByName("window_close", false, "gem_combine_finish");
                                     },
                                     btn,
                                     () =>
                                     {   SoundManager.Instance.PlaySoundByName("window_close", false);
                                         PanelManager.Back();
                                     },
                                     Language.Common.Noo);
    }

    public override void BoostClick()
    {
        PanelManager.JewelryCraftSpeedup(CoreBase.Game.User.CurrentCityId,
                                         _craftData.Key);
    }

    /// <summary>
    /// Runs the base handling first, then asks the server to complete the craft unless there is no
    /// craft data or its free acceleration is disabled.
    /// </summary>
    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        
        if ((_craftData == null) || _craftData.FreeAccelerateDisabled())
        {
            return;
        }

        CoreBase.Server.Craft.CompleteJewelCraft(CoreBase.Game.User.CurrentCityId,
                                                 _craftData.Key);
    }
}
