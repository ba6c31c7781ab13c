/// <summary>Colours, signs and size of a bonus line.</summary>
public interface IBonusBlockItemHelper
{
    string DefaultColor { get; }
    string ImproveColor { get; }
    string ImproveColorWithoutProgress { get; }
    string PlusSign { get; }
    string Distance { get; }
    Point PreferableSize(BonusBlockItem control, Point preferableSize);
}
