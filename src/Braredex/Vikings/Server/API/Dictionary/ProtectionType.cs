namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Kind of an armor piece; the names that the screens give one hero slot are one value
    /// (slot 1 Head, 2 Chains, 3 Boots, 4 Weapon, 5 and 6 Amulet).
    /// </summary>
    public enum ProtectionType
    {
        Chest = Chains,
        Legs = Boots,
        Head = 2,
        Weapon,
        Amulet,
        Torso = Chains,
        OneHandedWeapon = Weapon,
        Accessory = Amulet,
        Body = Chains,
        Feet = Boots,
        Hands = Weapon,
        Neck = Amulet,
        Armor = Chains,
        Perishable = 13,
        Perishable2,
        Perishable3,
        Secret,
        Helmet = Head,
        Chains = 18,
        Boots,
        Gloves,
        Helm = Head,
        Breastplate = Chains,
        Shield = Boots,
        Shoes = Weapon,
        Ring = Amulet
    }
}
