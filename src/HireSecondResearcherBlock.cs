/*
 * Button block that offers hiring a second researcher. Its description is set from localized store
 * text in the constructor, and a click opens the hire panel for the user's current city.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class HireSecondResearcherBlock : DynamicControl
{
    public HireSecondResearcherBlock() : base("BuildingsStorePanel/HireSecondBuilder")
    {
        Description = Language.Items_Store_Dialog.Connected_Win_Name_Prophet;
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionProperty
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
        // The hire panel learns which city to act on only through this PanelData, which carries
        // the current city's Id.
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCity.Id
        };
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HireSecondResearcherPanel>(), data);
    }
}
