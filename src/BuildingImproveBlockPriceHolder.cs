using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Контрол вывода стоимости строения
/// </summary>
public class BuildingImproveBlockPriceHolder : DynamicControl
{
    public EmptyHandler OpenResource;
    /// <summary>
    /// Passed to every widget created; changing it later only affects widgets built after the next
    /// RebuildItems.
    /// </summary>
    public bool ForAllianceCity;
    /// <summary>
    /// Путь до префаба отображения строки стоимости
    /// </summary>
    protected string _prefab;
    /// <summary>
    /// Стоимость пищи
    /// </summary>
    protected long _food;
    /// <summary>
    /// Стоимость дерева
    /// </summary>
    protected long _wood;
    /// <summary>
    /// Стоимость металла
    /// </summary>
    protected long _metal;
    /// <summary>
    /// Стоимость камня
    /// </summary>
    protected long _stone;
    /// <summary>
    /// Стоимость серебра
    /// </summary>
    protected long _silver;
    /// <summary>
    /// Стоимость пищи
    /// </summary>
    protected long _foodExt;
    /// <summary>
    /// Стоимость дерева
    /// </summary>
    protected long _woodExt;
    /// <summary>
    /// Стоимость металла
    /// </summary>
    protected long _metalExt;
    /// <summary>
    /// Стоимость камня
    /// </summary>
    protected long _stoneExt;
    /// <summary>
    /// Стоимость серебра
    /// </summary>
    protected long _silverExt;

    /// <summary>
    /// Инициализация компонента
    /// </summary>
    public BuildingImproveBlockPriceHolder()
        : base("Blocks/ImprovePriceInfoHolder")
    {

        // Price widgets are laid out side by side.
        this._layoutType = LayoutType.Horizontal;
    }

    /// <summary>
    /// Установить цены на улучшение
    /// </summary>
    /// <param name="food">Стоимость пищи</param>
    /// <param name="wood">Стоимость дерева</param>
    /// <param name="metal">Стоимость металла</param>
    /// <param name="stone">Стоимость камня</param>
    /// <param name="silver">Стоимость серебра</param>
    /// <param name="prefab">Путь до префаба отображения строки стоимости</param>
    /// <param name="foodExt">Стоимость пищи</param>
    /// <param name="woodExt">Стоимость дерева</param>
    /// <param name="metalExt">Стоимость металла</param>
    /// <param name="stoneExt">Стоимость камня</param>
    /// <param name="silverExt">Стоимость серебра</param>
    public void SetPrices(long food, long wood, long metal, long stone, long silver, string prefab = null,
        long foodExt = 0L, long woodExt = 0L, long metalExt = 0L, long stoneExt = 0L, long silverExt = 0L)
    {
        // Null or empty prefab falls back to the default value-row prefab.
        if (string.IsNullOrEmpty(prefab))
        {
            prefab = "Blocks/ImprovePriceInfoValue";
        }

        this._prefab = prefab;
        this._food = food;
        this._wood = wood;
        this._metal = metal;
        this._stone = stone;
        this._silver = silver;
        this._foodExt = foodExt;
        this._woodExt = woodExt;
        this._metalExt = metalExt;
        this._stoneExt = stoneExt;
        this._silverExt = silverExt;

        // Each call replaces all widgets, so prices must be passed in full, not as a change.
        this.RebuildItems();
    }

    /// <summary>
    /// Перестроить контрол
    /// </summary>
    protected virtual void RebuildItems()
    {
        // Old widgets are removed first, so repeated calls do not stack rows.
        this.CleanChilds();
        if (this._food > 0)
        {
            this.AddPriceWidget(this._food, ResourceType.Food, this._prefab);
        }
        if (this._wood > 0)
            this.AddPriceWidget(this._wood, ResourceType.Wood, this._prefab);
        if (this._metal > 0)
            this.AddPriceWidget(this._metal, ResourceType.Metal, this._prefab);
        if (this._stone > 0)
            this.AddPriceWidget(this._stone, ResourceType.Stone, this._prefab);
        if (this._silver > 0)
            this.AddPriceWidget(this._silver, ResourceType.Silver, this._prefab);

        // Values ending in Ext are alliance resources and get widgets of the alliance-resource
        // type, after the personal ones.
        if (this._foodExt > 0L)
        {
            this.AddPriceWidget(this._foodExt, AllianceResourceType.Food, this._prefab);
        }
        if (this._woodExt > 0L)
            this.AddPriceWidget(this._woodExt, AllianceResourceType.Wood, this._prefab);
        if (this._metalExt > 0L)
            this.AddPriceWidget(this._metalExt, AllianceResourceType.Metal, this._prefab);
        if (this._stoneExt > 0L)
            this.AddPriceWidget(this._stoneExt, AllianceResourceType.Stone, this._prefab);
        if (this._silverExt > 0L)
            this.AddPriceWidget(this._silverExt, AllianceResourceType.Silver, this._prefab);

        this.Update();
    }

    /// <summary>
    /// Добавить строку стоимости
    /// </summary>
    /// <param name="value">Стоимость</param>
    /// <param name="resourceType">Тип ресурса</param>
    /// <param name="prefab">Путь до префаба отображения строки стоимости</param>
    protected void AddPriceWidget(long value, ResourceType resourceType, string prefab)
    {
        BuildingImproveBlockPriceWidget block = new BuildingImproveBlockPriceWidget(resourceType, value, prefab, this.ForAllianceCity);
        block.OpenResourceHandler += this.OpenResourceHandler;
        this.AddChild(block);
    }

    protected void AddPriceWidget(long value, AllianceResourceType resourceType, string prefab)
    {
        BuildingImproveBlockPriceWidget block = new BuildingImproveBlockPriceWidget(resourceType, value, prefab, this.ForAllianceCity);
        block.OpenResourceHandler += this.OpenResourceHandler;
        this.AddChild(block);
    }

    /// <summary>
    /// Обработчик открытия ресурсов
    /// </summary>
    public void OpenResourceHandler()
    {
        // Same guard as the improve buttons: no shop opens while a command is pending or a panel
        // is opening.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        if (this.OpenResource != null)
        {
            this.OpenResource();
        }
    }
}
