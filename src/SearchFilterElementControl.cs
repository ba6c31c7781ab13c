using UnityEngine;

/// <summary>
/// SelectedBuildingTab item
/// </summary>
public class SearchFilterElementControl : DynamicControl
{
    public delegate void OnSearchFilterChangeDel(SearchModel model);
    public OnSearchFilterChangeDel OnSearchFilterChange;

    private readonly SearchModel _model;

    #region Constructor
    /// <summary>
    /// Both on and off captions use the model title, so the tile text does not change with its
    /// state.
    /// </summary>
    public SearchFilterElementControl(SearchModel model, bool isTileActive)
        : base("BuildingsPanel/Sentinel/SearchTab/Filter/SelectTile")
    {
        _model = model;
        OnText = model.Title;
        OffText = model.Title;
        Text = model.Title;
        IsActive = isTileActive;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Текст, который отображается, если кнопка неактивна
    /// </summary>
    private readonly EZData.Property<string> _privateOffTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Текст, который отображается, если кнопка неактивна
    /// </summary>
    public EZData.Property<string> OffTextProperty
    {
        get { return _privateOffTextProperty; }
    }
    /// <summary>
    /// Текст, который отображается, если кнопка неактивна
    /// </summary>
    public string OffText
    {
        get { return OffTextProperty.GetValue(); }
        set { OffTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Текст, который отображается, если кнопка активна
    /// </summary>
    private readonly EZData.Property<string> _privateOnTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Текст, который отображается, если кнопка активна
    /// </summary>
    public EZData.Property<string> OnTextProperty
    {
        get { return _privateOnTextProperty; }
    }
    /// <summary>
    /// Текст, который отображается, если кнопка активна
    /// </summary>
    public string OnText
    {
        get { return OnTextProperty.GetValue(); }
        set { OnTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }
    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Adding custom text for changeable elements (string variables)
    /// </summary>
    public EZData.Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }
    /// <summary>
    /// Adding custom text for changeable elements (string variables)
    /// </summary>
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
    #endregion


    /// <summary>
    /// Marks this tile active and raises OnSearchFilterChange with its model; with no subscriber
    /// only the flag and click sound change.
    /// </summary>
    public void Activate()
    {
        IsActive = true;
        SoundManager.Instance.PlaySoundByName("click_base");
        if (OnSearchFilterChange != null)
        {
            OnSearchFilterChange(_model);
        }
    }

    /// <summary>
    /// Only clears the flag; no event is raised, so callers use this to switch off the previous
    /// tile.
    /// </summary>
    public void Deactivate()
    {
        IsActive = false;
    }
}
