/// <summary>
/// The skin's count text of a boost item (Veltelix.BoostItemHelper).
/// </summary>
public interface IBoostItemHelper
{
    string GetItemCount(int itemCount);
}
