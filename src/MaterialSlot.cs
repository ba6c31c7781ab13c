/// <summary>
/// The four material slots of the forge's armour crafting.
/// </summary>
public enum MaterialSlot
{
    One,
    Two,
    There,
    Four
}
