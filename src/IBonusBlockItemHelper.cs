/// <summary>
/// The skin's colours, signs and size of a BonusBlockItem (Veltelix.BonusBlockItemHelper).
/// </summary>
public interface IBonusBlockItemHelper
{
    string DefaultColor { get; }
    string ImproveColor { get; }
    string ImproveColorWithoutProgress { get; }
    string PlusSign { get; }
    string Distance { get; }
    Point PreferableSize(BonusBlockItem control, Point preferableSize);
}
