/*
 * Same boost row as VipCharacteristicItemTile, with a different default prefab and an extra
 * bindable IsDark flag. All text and icon logic is inherited.
 */
using EZData;

using Braredex.Vikings.Server.API.Dictionary;

public class VipDetailCharacteristicItemTile : VipCharacteristicItemTile
{
    public VipDetailCharacteristicItemTile(string prefab = "BuyVipAccount/CharacteristicItem", VipLevelBoostData data = null)
        :base(prefab)
    {
        // The base constructor receives only the prefab, so the boost data is assigned here
        // instead.
        VipLevelBoostData = data;
    }
    
    #region Bindable Properties
    
    public Property<bool> IsDarkProperty
    {
        get { return _privateIsDarkProperty; }
    }

    private readonly Property<bool> _privateIsDarkProperty = new Property<bool>();

    public bool IsDark
    {
        get { return IsDarkProperty.GetValue(); }
        set { IsDarkProperty.SetValue(value); }
    }

    #endregion
}
