/// <summary>Lays out an item line again when its rect changes.</summary>
public interface IBaseItemHelper
{
    void RectChange(BaseItem item);
}
