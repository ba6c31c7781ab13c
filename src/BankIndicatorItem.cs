/*
 * Holds a fixed index and a bindable Selected flag for the prefab. Click passes that index to any
 * Clicked subscribers.
 */
using EZData;

public class BankIndicatorItem : DynamicControl
{
    public const int Width = 14;
    public event ParameterHandler<int> Clicked;
    private readonly int _index;

	private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();

    public BankIndicatorItem(int index) : base("BankPanelSwiped/BankIndicatorItem")
    {
        _index = index;
    }

	public EZData.Property<bool> SelectedProperty
	{
		get
		{
			return _privateSelectedProperty;
		}
	}

	public bool Selected
	{
		get
		{
			return SelectedProperty.GetValue();
		}
		set
		{
			SelectedProperty.SetValue(value);
		}
	}

	public void Click()
	{
        // With no subscribers Click does nothing; otherwise each handler receives the index given
        // at construction.
        if (Clicked!=null)
        {
            Clicked(_index);
        }        
    }
}
