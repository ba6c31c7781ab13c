/*
 * One labeled row of the stats block: binds a name and a value string into its prefab and forwards
 * Clicked to the optional Click delegate, which StatsMainBlock sets for the city row.
 */
using UnityEngine;

public class StatsMainBlockItem : DynamicControl
{
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

    public StatsMainBlockItem(string name, string value) : base("EnemyPlayerPanel/StatsMainBlockItem")
	{
		this.Name = name;
		this.Value = value;
	}
    
    public EZData.Property<string> NameProperty
    {
		get
		{
			return _privateNameProperty;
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
	
	public EZData.Property<string> ValueProperty
    {
		get
		{
			return this._privateValueProperty;
		}
	}

    public string Value
    {
		get
		{
			return this.ValueProperty.GetValue();
		}
		set
		{
			this.ValueProperty.SetValue(value);
		}
	}
	
    /// <summary>
    /// Left null for rows without an action, in which case Clicked does nothing.
    /// </summary>
    public EmptyHandler Click;
    
    public void Clicked()
    {
        if (this.Click != null)
        {
			this.Click();
		}
	}
}
