/*
 * Binds a description string that the constructor sets once to a localized message. OnHireClick
 * builds PanelData with the current city's Id and opens the panel type that the IoC container
 * resolves for HireSecondBuilderPanel, passing that city along.
 */
using Data;
using EZData;
using static Language;

public class HireSecondBuilderBlock : DynamicControl
{
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public HireSecondBuilderBlock()
        : base("BuildingsStorePanel/HireSecondBuilder")
    {
        Description = Message.HireSecondConstructor;
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }


    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public void OnHireClick()
    {
        var data = new PanelData();
        var curCity = CoreBase.Game.User.CurrentCity;
        data.CityId = curCity.Id;
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HireSecondBuilderPanel>(), data);
    }
}
