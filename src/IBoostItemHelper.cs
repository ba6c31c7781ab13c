/// <summary>How a boost item shows its count.</summary>
public interface IBoostItemHelper
{
    string GetItemCount(int itemCount);
}
