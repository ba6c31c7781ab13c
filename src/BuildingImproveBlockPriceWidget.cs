using EZData;
using Braredex.Vikings.Server.API.Dictionary;


/// <summary>
/// Виджет вывода стоимости
/// </summary>
public class BuildingImproveBlockPriceWidget : DynamicControl
{
    public EmptyHandler OpenResourceHandler;

    private readonly ResourceType _type;
	private readonly AllianceResourceType _allianceResourceType;
    private long _value;

    private bool _forAllianceCity;

    private bool _isResourceRequired;

    private readonly Property<string> _privatePriceResourceIconProperty = new Property<string>();
    private readonly Property<string> _privateValueProperty = new Property<string>();

    /// <summary>
    /// Конструктор компонента
    /// </summary>
    /// <param name="type">Тип ресурса</param>
    /// <param name="value">Количество ресурса</param>
    /// <param name="prefabPath">Путь до префаба</param>
    public BuildingImproveBlockPriceWidget(ResourceType type, long value, string prefabPath, bool forAllianceCity = false)
        : base(prefabPath)
    {
        this._type = type;
        this._value = value;
        this._forAllianceCity = forAllianceCity;
        switch (this._type)
        {
            case ResourceType.Food:
				this.PriceResourceIcon = "food_icon";
                break;
            case ResourceType.Wood:
				this.PriceResourceIcon = "wood_icon";
                break;
            case ResourceType.Metal:
				this.PriceResourceIcon = "metal_icon";
                break;
            case ResourceType.Stone:
				this.PriceResourceIcon = "stone_icon";
                break;
            case ResourceType.Silver:
				this.PriceResourceIcon = "silver_icon";
                break;
        }
    }

	/// <summary>
	/// Конструктор компонента
	/// </summary>
	/// <param name="type">Тип ресурса</param>
	/// <param name="value">Количество ресурса</param>
	/// <param name="prefabPath">Путь до префаба</param>
	public BuildingImproveBlockPriceWidget(AllianceResourceType type, long value, string prefabPath, bool forAllianceCity = false)
		: base(prefabPath)
	{
		// Built through this constructor, _type keeps its default value and no icon is set; the
		// count is read by the alliance resource's id.
		this._allianceResourceType = type;
		this._value = value;
		this._forAllianceCity = forAllianceCity;
	}

    public Property<string> PriceResourceIconProperty
    {
        get { return this._privatePriceResourceIconProperty; }
    }

    public string PriceResourceIcon
    {
        get { return this.PriceResourceIconProperty.GetValue(); }
        set { this.PriceResourceIconProperty.SetValue(value); }
    }

    public Property<string> ValueProperty
    {
        get { return this._privateValueProperty; }
    }

    public string Value
    {
        get { return this.ValueProperty.GetValue(); }
        set { this.ValueProperty.SetValue(value); }
    }

	/// <summary>
	/// Является ли ресурс ресурсом альянса
	/// </summary>
	private bool IsAllianceResource
	{
		get { return this._allianceResourceType != AllianceResourceType.None; }
	}

    /// <summary>
    /// Обработка клика на компонент
    /// </summary>
    public void OnClick()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        // Clicks do nothing when the city already has enough of this resource.
        if (!this._isResourceRequired)
        {
            return;
        }
        if (this.OpenResourceHandler != null)
        {
            this.OpenResourceHandler();
        }
    }

    /// <summary>
    /// Задать новое значение ресурса
    /// </summary>
    /// <param name="newValue">Новое значение ресурса</param>
    public void SetValue(string newValue)
    {
        this.Value = newValue;
    }

    /// <summary>
    /// Очистка ресурсов
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CityManager.ResourcesChanged -= this.ResourcesChangedHandler;
    }

    /// <summary>
    /// Создание визуальных компонентов
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // Subscribed here and removed in Clean, so the colour follows the city's resource changes
        // while the widget lives.
        CoreBase.Game.CityManager.ResourcesChanged += this.ResourcesChangedHandler;
        this.UpdateValue();
    }

    private void ResourcesChangedHandler()
    {
        this.UpdateValue();
    }

    /// <summary>
    /// Обновление значения ресурса
    /// </summary>
    private void UpdateValue()
    {
        // Negative costs are shown as 0.
        if (this._value < 0)
        {
            this._value = 0;
        }
        long resourceCount = DataHelper.GetResourceCount(this.IsAllianceResource ? (ResourceType)this._allianceResourceType : this._type, this.Data.CityId);


        // Needs Data with a CityId; an alliance resource is read by its own id, the way the
        // city's resources keep it ("rid", see CityResourceData.AllianceResourceId).
        this._isResourceRequired = this._value > resourceCount;

        this.Value = string.Format("[{1}]{0}[-]", Helper.ConvertIntNumberToString(this._value),
            this._isResourceRequired ? "960000" : "461E1A");
    }

}
