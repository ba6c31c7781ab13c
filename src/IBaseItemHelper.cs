/// <summary>
/// A skin's change of a BaseItem's rectangle; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IBaseItemHelper
{
    void RectChange(BaseItem item);
}
